/*
 * Drives the audio manager from configurations built as dictionaries, encoded by BinaryJson and
 * loaded as a text asset, then checks what the host records as played. The tests cover clip,
 * volume and pitch of group variations, weighted picks, sounds that follow or stop with a
 * transform, playlist crossfades, sync and volume, and the editor preview sample. Every test but
 * the editor-sample one first builds its own manager through Manager or HitGroup, and time moves
 * only when EngineHost.Step is called.
 */
using System.Collections.Generic;
using System.Linq;
using _Toolkit.Audio;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class AudioTests : EngineTest
{
    /// <summary>
    /// Every random, delay and fade option is off and every range is zeroed, so the played volume
    /// and pitch equal the values given and can be asserted exactly.
    /// </summary>
    private static Dictionary<string, object> Variation(string clip, int weight, float volume, float pitch, bool loop = false)
    {
        var variation = new Dictionary<string, object> { ["VariationName"] = clip, ["WeightInstances"] = weight, ["Volume"] = volume, ["Pitch"] = pitch, ["LoopClip"] = loop };
        foreach (var flag in new[] { "UseRandomPitch", "UseRandomVolume", "UseRandomDelay", "UseCustomFading" })
            variation[flag] = false;
        foreach (var number in new[] { "RandomPitchMin", "RandomPitchMax", "RandomVolumeMin", "RandomVolumeMax", "IntroSilenceMin", "IntroSilenceMax", "FadeInTime", "FadeOutTime" })
            variation[number] = 0f;
        variation["PitchAddMode"] = (int)TKPitchAddMode.AddToClipPitch;
        variation["RandomVolumeMode"] = (int)TKRandomVolumeMode.AddToClipVolume;
        return variation;
    }

    /// <summary>
    /// Variations are stored under Var_0, Var_1 and so on, in the order given, with sequential
    /// variation mode and the other group options at zero or false.
    /// </summary>
    private static Dictionary<string, object> Group(float masterVolume, TKAudioVariationSequence sequence, params Dictionary<string, object>[] variations)
    {
        var group = new Dictionary<string, object>
        {
            ["MasterVolume"] = masterVolume, ["VariationSequence"] = (int)sequence, ["RetriggerPercentage"] = 0f,
            ["LimitPolyphany"] = false, ["ReplayLimitMode"] = 0, ["VariationMode"] = (int)TKAudioVariationMode.Sequential
        };
        for (var i = 0; i < variations.Length; i++)
            group["Var_" + i] = variations[i];
        return group;
    }

    /// <summary>
    /// The master volumes are set to full only after InitialiseAudioManager, so a test that wants
    /// another level must set it after this call.
    /// </summary>
    private void Manager(Dictionary<string, object> config, params AudioClip[] music)
    {
        var manager = Make<TKAudioManager>();
        manager.AudioConfigData = new TextAsset(BinaryJson(config));
        manager.SFXList = new[] { Clip("hit_01"), Clip("hit_02"), Clip("surf") };
        manager.MusicList = music;
        manager.InitialiseAudioManager();
        TKAudioManager.SFXMasterVolume = 1f;
        TKAudioManager.PlaylistMasterVolume = 1f;
    }

    /// <summary>
    /// The hit group has master volume 0.5 and two variations at volume 0.8 and pitch 1.1 with the
    /// given weights; the surf group has one looping variation at full volume.
    /// </summary>
    private void HitGroup(TKAudioVariationSequence sequence, int firstWeight = 2, int secondWeight = 2) =>
        Manager(new Dictionary<string, object>
        {
            ["hit"] = Group(0.5f, sequence, Variation("hit_01", firstWeight, 0.8f, 1.1f), Variation("hit_02", secondWeight, 0.8f, 1.1f)),
            ["surf"] = Group(1f, sequence, Variation("surf", 1, 1f, 1f, true))
        });

    [Fact]
    public void PlaySoundPlaysAVariationOfItsGroupAtTheCombinedVolumeAndLoopsItWhenSetTo()
    {
        HitGroup(TKAudioVariationSequence.Random);
        // This is set after HitGroup, since Manager resets both master volumes to 1.
        TKAudioManager.SFXMasterVolume = 0.5f;

        // A name with a leading space still reaches the hit group, while splash names no group, so
        // exactly one play is recorded.
        TKAudioManager.PlaySound(" hit");
        TKAudioManager.PlaySound("splash");

        var played = Assert.Single(EngineHost.Played);
        Assert.StartsWith("hit_0", played.Clip.name);
        // The expected volume is variation 0.8 times group 0.5 times SFX master 0.5, which is 0.2.
        Assert.Equal(0.8f * 0.5f * 0.5f, played.Volume, 3);
        Assert.Equal(1.1f, played.Pitch, 3);

        TKAudioManager.PlaySound("surf");
        var surf = EngineHost.Played.Last().Source;
        // The surf variation loops, so its source is still playing after 100 frames.
        EngineHost.Step(100);
        Assert.True(surf.isPlaying);
    }

    [Fact]
    public void TopToBottomPicksVariationsByTheirWeights()
    {
        // Weights 3 and 1 give hit_02 a quarter of the picks, about 100 of 400; the range 70 to
        // 130 leaves room for chance.
        HitGroup(TKAudioVariationSequence.TopToBottom, 3, 1);

        for (var i = 0; i < 400; i++)
            TKAudioManager.PlaySound("hit");

        var second = EngineHost.Played.Count(p => p.Clip.name == "hit_02");
        Assert.InRange(second, 70, 130);
    }

    [Fact]
    public void AGroupWhoseVariationsHaveNoWeightPlaysNothing()
    {
        foreach (var sequence in new[] { TKAudioVariationSequence.Random, TKAudioVariationSequence.TopToBottom })
        {
            // Each pass builds a fresh manager whose two variations both weigh 0, first for the
            // Random sequence and then for TopToBottom.
            HitGroup(sequence, 0, 0);
            TKAudioManager.PlaySound("hit");
        }

        Assert.Empty(EngineHost.Played);
    }

    [Fact]
    public void AFollowedSoundTracksItsTransformAndStopsByTransformOrName()
    {
        HitGroup(TKAudioVariationSequence.Random);
        var bird = new GameObject("Bird").transform;

        // The source follows the transform passed as the third argument, so moving the bird to x 3
        // moves the source there after one frame.
        TKAudioManager.PlaySound("hit", null, bird);
        var source = EngineHost.Played.Last().Source;
        bird.position = new Vector3(3f, 0f, 1f);
        EngineHost.Step();
        Assert.Equal(3f, source.transform.position.x);

        // Stopping by the wrong group name leaves the followed hit sound playing; only the
        // matching group name stops it.
        TKAudioManager.StopSoundGroupOfTransform(bird, "surf");
        Assert.True(source.isPlaying);
        TKAudioManager.StopSoundGroupOfTransform(bird, "hit");
        Assert.False(source.isPlaying);

        TKAudioManager.PlaySound3DFollowTransformAndForget("hit", bird);
        source = EngineHost.Played.Last().Source;
        TKAudioManager.StopAllSoundsOfTransform(bird);
        Assert.False(source.isPlaying);

        TKAudioManager.PlaySound3D("hit", Vector3.zero);
        source = EngineHost.Played.Last().Source;
        TKAudioManager.StopAllOfSound("hit");
        Assert.False(source.isPlaying);

        // A followed object is destroyed and two frames pass. A new sound that follows the bird
        // must still track it as the bird moves from x 3 to 0.
        var gull = new GameObject("Gull");
        TKAudioManager.PlaySound("surf", null, gull.transform);
        Object.Destroy(gull);
        EngineHost.Step(2);
        TKAudioManager.PlaySound("surf", null, bird);
        bird.position = Vector3.zero;
        EngineHost.Step();
        Assert.Equal(0f, EngineHost.Played.Last().Source.transform.position.x);
    }

    [Fact]
    public void PlaySound3DAtTransformPlaysThereAndSaysSo()
    {
        HitGroup(TKAudioVariationSequence.Random);
        var spot = new GameObject("Spot").transform;
        spot.position = new Vector3(2f, 0f, 5f);

        // SoundPlayed is true for the hit group and false for the unknown splash group. Splash
        // records nothing, so the single recorded play sits at the spot's z of 5.
        Assert.True(TKAudioManager.PlaySound3DAtTransform("hit", spot).SoundPlayed);
        Assert.False(TKAudioManager.PlaySound3DAtTransform("splash", spot).SoundPlayed);

        var played = Assert.Single(EngineHost.Played);
        Assert.Equal(5f, played.Source.transform.position.z);
    }

    [Fact]
    public void PlaylistsCrossfadeAndStartInStepWithTheirSyncGroup()
    {
        // There are no sound groups here. The three songs are 60 seconds long, so none ends during
        // the test.
        Manager(new Dictionary<string, object>(), Clip("song1", 60f), Clip("song2", 60f), Clip("song3", 60f));

        TKAudioManager.TriggerPlaylistClip("CommandoA", "song1");
        var first = GameObject.Find("Playlist: CommandoA").GetComponent<TKAudioPlaylist>();
        // The playlist object carries two audio sources. A new clip goes to the other source and
        // the two crossfade, as the checks on sources 0 and 1 show.
        var sources = first.GetComponents<AudioSource>();
        // Thirty frames are enough for a fade to finish, so volumes can be checked at their end
        // values.
        EngineHost.Step(30);
        Assert.Equal("song1", sources[0].clip.name);
        Assert.Equal(1f, sources[0].volume);

        TKAudioManager.TriggerPlaylistClip("CommandoA", "song2");
        EngineHost.Step(30);
        Assert.Equal("song2", sources[1].clip.name);
        Assert.False(sources[0].isPlaying);
        Assert.Equal(1f, sources[1].volume);

        // CommandoB starts song3 at the time CommandoA has reached. The check that this time
        // exceeds 1 keeps the test from passing with both at 0.
        TKAudioManager.TriggerPlaylistClip("CommandoB", "song3");
        var synced = GameObject.Find("Playlist: CommandoB").GetComponents<AudioSource>()[0];
        Assert.True(first.AudioTimestamp > 1f);
        Assert.Equal(first.AudioTimestamp, synced.time, 3);
    }

    [Fact]
    public void PlaylistVolumeFollowsMuteAndMasterVolumeThroughFadesUntilStopped()
    {
        Manager(new Dictionary<string, object>(), Clip("song1", 60f), Clip("song2", 60f));
        // This is set before the first trigger, so the playlist's volume settles at 0.4 rather
        // than full.
        TKAudioManager.PlaylistMasterVolume = 0.4f;
        TKAudioManager.TriggerPlaylistClip("CommandoA", "song1");
        var playlist = GameObject.Find("Playlist: CommandoA").GetComponent<TKAudioPlaylist>();
        var sources = playlist.GetComponents<AudioSource>();
        EngineHost.Step(30);
        Assert.Equal(0.4f, sources[0].volume, 3);

        TKAudioManager.MutePlaylist("CommandoA");
        // The mute outlasts the crossfade, so the new source ends at volume 0.
        TKAudioManager.TriggerPlaylistClip("CommandoA", "song2");
        EngineHost.Step(30);
        Assert.Equal(0f, sources[1].volume);
        // Unmuting and the master-volume change take effect without a frame step, since the
        // following checks read the volume straight away.
        TKAudioManager.UnmutePlaylist("CommandoA");
        Assert.Equal(0.4f, sources[1].volume, 3);
        TKAudioManager.PlaylistMasterVolume = 0.5f;
        Assert.Equal(0.5f, sources[1].volume);

        TKAudioManager.StopPlaylist("CommandoA");
        Assert.False(playlist.IsPlaying);
    }

    [Fact]
    public void PlayRandomPlaysASongOfThePlaylist()
    {
        // The music list holds a null between the two songs; PlayRandom must still play exactly
        // one of them.
        Manager(new Dictionary<string, object>(), Clip("song1", 60f), null, Clip("song2", 60f));
        var playlist = Make<TKAudioPlaylist>();
        playlist.Setup("Beach", "song1", "song2");

        playlist.PlayRandom();

        Assert.True(playlist.IsPlaying);
        Assert.Contains(EngineHost.Played.Single().Clip.name, new[] { "song1", "song2" });
    }

    [Fact]
    public void EditorSamplePlaysWithItsSettingsAndGoesWhenTheClipEnds()
    {
        var sample = Make<TKAudioEditorSample>();
        // The settings are encoded with BinaryJson and read back as a JSON object for PlaySample.
        // With both random ranges fixed, the pitch is the 1.2 added to the clip pitch and the
        // overridden volume is exactly 0.3.
        var settings = JSONNode.LoadFromBase64(BinaryJson(new Dictionary<string, object>
        {
            ["PitchMode"] = (int)TKPitchAddMode.AddToClipPitch, ["Pitch"] = 1.2f, ["RandomPitchMin"] = 0f, ["RandomPitchMax"] = 0f,
            ["VolumeMode"] = (int)TKRandomVolumeMode.OverrideBaseVolume, ["RandomVolumeMin"] = 0.3f, ["RandomVolumeMax"] = 0.3f
        })).AsObject;

        sample.PlaySample(Clip("preview", 0.5f), settings);

        var played = Assert.Single(EngineHost.Played);
        Assert.Equal(1.2f, played.Pitch, 3);
        Assert.Equal(0.3f, played.Volume, 3);
        // If each frame is the stub's default 0.02 s, 20 frames are 0.4 s, short of the 0.5 s
        // clip, and 10 more reach 0.6 s, past its end. A destroyed game object tests false.
        EngineHost.Step(20);
        Assert.True(sample.gameObject);
        EngineHost.Step(10);
        Assert.False(sample.gameObject);
    }
}
