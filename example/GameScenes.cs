using UnityEngine;

/// <summary>
/// The scenes in build order, as the engine's build settings would list them.
/// </summary>
public static class GameScenes
{
    public static void Register()
    {
        EngineHost.AddScene("Boot", BootScene.Build);
        EngineHost.AddScene("MainMenu", MainMenuScene.Build);
        EngineHost.AddScene("Beach", BeachScene.Build);
    }
}
