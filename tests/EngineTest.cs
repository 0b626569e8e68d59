/*
 * Base for every test class: the constructor resets the simulated engine host, fixes the frame
 * time at 0.02 s, points the data path at a fresh folder under the temp directory and seeds
 * Unity's random generator, and Dispose deletes that folder again. Parallel test runs are turned
 * off for the whole assembly because this host state is static and shared by all tests. Helpers
 * build single-component objects, short silent audio clips, and base64 strings in the tagged
 * binary JSON layout for code that reads that format.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SimpleJSON;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine, a fixed seed and its own data folder.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected EngineTest()
    {
        EngineHost.Reset();
        EngineHost.FrameTime = 0.02f;
        // A GUID in "N" format is 32 hex digits without dashes, giving each test its own folder so
        // saved settings or scores cannot carry over between tests.
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        UnityEngine.Random.InitState(1);
    }

    public void Dispose()
    {
        // Tests that save nothing never create the folder, and Directory.Delete would throw
        // DirectoryNotFoundException without this check.
        if (Directory.Exists(EngineHost.DataPath))
            Directory.Delete(EngineHost.DataPath, true);
    }

    protected static T Make<T>(string name = null) where T : Component =>
        new GameObject(name ?? typeof(T).Name).AddComponent<T>();

    /// <summary>
    /// Mono clip at 1000 samples per second, so the length in samples is seconds times 1000,
    /// truncated by the cast: 1.5 s gives 1500 samples.
    /// </summary>
    protected static AudioClip Clip(string name, float seconds = 1f) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);

    /// <summary>
    /// Writes a JSON object in the binary form that JSONBinaryTag tags, as base64.
    /// </summary>
    protected static string BinaryJson(Dictionary<string, object> node)
    {
        var stream = new MemoryStream();
        using (var writer = new BinaryWriter(stream))
            Write(writer, node);
        // MemoryStream.ToArray still returns the buffer after the writer has disposed the stream.
        return Convert.ToBase64String(stream.ToArray());
    }

    /// <summary>
    /// Writes one tag byte for each value, then its payload; the case order matters only in that
    /// int, float and bool are matched before the default, so a double such as 1.5 goes out as a
    /// text Value in invariant culture, not as a FloatValue.
    /// </summary>
    private static void Write(BinaryWriter writer, object value)
    {
        switch (value)
        {
            case Dictionary<string, object> node:
                writer.Write((byte)JSONBinaryTag.Class);
                // The member count is written as a 4-byte Int32 ahead of the pairs.
                writer.Write(node.Count);
                foreach (var pair in node)
                {
                    // BinaryWriter writes each key as a string prefixed with its 7-bit-encoded
                    // length.
                    writer.Write(pair.Key);
                    Write(writer, pair.Value);
                }
                break;
            case int number:
                writer.Write((byte)JSONBinaryTag.IntValue);
                writer.Write(number);
                break;
            case float number:
                writer.Write((byte)JSONBinaryTag.FloatValue);
                writer.Write(number);
                break;
            case bool flag:
                writer.Write((byte)JSONBinaryTag.BoolValue);
                writer.Write(flag);
                break;
            default:
                writer.Write((byte)JSONBinaryTag.Value);
                writer.Write(Convert.ToString(value, CultureInfo.InvariantCulture));
                break;
        }
    }
}
