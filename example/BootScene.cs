using UnityEngine;
using static SceneParts;

/// <summary>
/// The first scene: LoadGame, and the object that outlives every load with the game's audio,
/// settings and leaderboard.
/// </summary>
internal static class BootScene
{
    public static void Build()
    {
        new GameObject("LoadGame").AddComponent<LoadGame>();

        var persistent = new GameObject("Persistent");
        persistent.AddComponent<DDOL>();
        var audio = persistent.AddComponent<BirdGameAudio>();
        var music = Add<AudioSource>("Music", persistent.transform);
        music.clip = Blank("beach_theme", 120f);
        music.loop = true;
        EngineHost.Set(audio, "_musicSource", music);
        foreach (var clip in new[] { "_uiMove", "_uiSelect", "_levelComplete", "_hitEmpty", "_pointsBanked", "_pointsLost", "_lowPop", "_medPop", "_highPop", "_waveHitPlayer", "_eatingSound" })
            EngineHost.Set(audio, clip, Blank(clip.TrimStart('_')));
        persistent.AddComponent<GameSettings>();
        persistent.AddComponent<BirdLeaderboard>();
    }
}
