/*
 * Captures the host's output in Shown, boots by loading scene index 0 after registering the game's
 * scenes, and offers helpers that press input actions, click or find named UI objects and count
 * played clips by name prefix. StartLevel boots first, sets the level number, loads Beach and sets
 * the level length between its two steps. Tests read UI text through TextMeshPro components found
 * by object name.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the example's scenes from the first one, as the game starts, and reads what the UI shows.
/// </summary>
public abstract class SceneTest : EngineTest
{
    protected readonly StringWriter Shown = new StringWriter();

    protected SceneTest()
    {
        EngineHost.Output = Shown;
    }

    protected static void Boot()
    {
        GameScenes.Register();
        SceneManager.LoadScene(0);
        // Two steps after the load let the first scene start up before tests inspect it.
        EngineHost.Step(2);
    }

    protected static void StartLevel(int level = 1, float length = 60f)
    {
        Boot();
        LevelDirector.CurrentLevel = level;
        SceneManager.LoadScene("Beach");
        EngineHost.Step();
        // LevelDirector.Instance is read after Beach's first frame, and the length is set before
        // the next one.
        EngineHost.Set(LevelDirector.Instance, "_levelLength", length);
        EngineHost.Step();
    }

    protected static void Submit()
    {
        // Both the input action and a submit event are sent, so handlers reading either one see
        // the press.
        EngineHost.Press("UISubmit");
        EngineHost.Submit();
        EngineHost.Step();
    }

    protected static void Press(string action)
    {
        EngineHost.Press(action);
        EngineHost.Step();
    }

    /// <summary>
    /// GameObject.Find sees only active objects and returns null for a hidden or missing one.
    /// </summary>
    protected static void Click(string name) => EngineHost.Click(GameObject.Find(name));

    protected static string Text(string name) => GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;

    protected static Slider Slider(string name) => GameObject.Find(name).GetComponent<Slider>();

    /// <summary>
    /// Played entries with no clip are skipped; the clip name is matched by prefix, so "chirp"
    /// counts every clip whose name starts with it.
    /// </summary>
    protected static int PlayedCount(string clipPrefix) => EngineHost.Played.Count(p => p.Clip != null && p.Clip.name.StartsWith(clipPrefix));

    protected static string ActiveScene => SceneManager.GetActiveScene().name;
}
