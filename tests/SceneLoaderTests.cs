/*
 * Checks the scene helper components: SceneAndURLLoader's scene and URL loading, MenuSceneLoader's
 * single menu copy across re-enables, the object kept across scene loads, and LevelReset reloading
 * the first scene. Results come from the active scene name, the host log and Unity's bool check on
 * destroyed objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneLoaderTests : SceneTest
{
    [Fact]
    public void SceneLoadClosesThePauseMenuAndLoadsTheScene()
    {
        StartLevel();
        Press("Pause");
        var loader = Object.FindObjectOfType<BirdPauseMenu>().gameObject.AddComponent<SceneAndURLLoader>();

        // SceneLoad unpauses at once; the scene change itself lands on the next step.
        loader.SceneLoad("MainMenu");
        Assert.False(LevelDirector.Instance.IsPaused);
        EngineHost.Step();

        Assert.Equal("MainMenu", ActiveScene);
        Assert.Null(Object.FindObjectOfType<BirdPauseMenu>());
    }

    [Fact]
    public void LoadUrlHandsTheAddressOn()
    {
        // The host logs the URL it is given.
        Make<SceneAndURLLoader>().LoadURL("https://example.org/credits");

        Assert.Contains("Open URL: https://example.org/credits", EngineHost.Log);
    }

    [Fact]
    public void MenuSceneLoaderMakesOneCopyOfItsMenu()
    {
        var loader = new GameObject("Loader");
        loader.SetActive(false);
        loader.AddComponent<MenuSceneLoader>().menuUI = EngineHost.Prefab("Menu");
        loader.SetActive(true);
        // Disabling and enabling again must not make a second copy of the menu.
        loader.SetActive(false);
        loader.SetActive(true);

        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Menu(Clone)");
    }

    [Fact]
    public void TheDdolObjectOutlivesSceneLoads()
    {
        Boot();
        var persistent = GameObject.Find("Persistent");

        StartLevel();

        Assert.Equal("Beach", ActiveScene);
        Assert.True(persistent);
    }

    [Fact]
    public void LevelResetReloadsTheFirstLoadedScene()
    {
        Boot();
        var marker = new GameObject("Marker");
        var reset = Make<LevelReset>();

        // The click reloads the first scene, so the log holds two MainMenu loads, one from Boot
        // and one from the reset, and the Marker created before it is destroyed.
        EngineHost.Click(reset.gameObject);
        EngineHost.Step();

        Assert.Equal(2, EngineHost.Log.Count(l => l == "Scene loaded: MainMenu"));
        Assert.False(marker);
    }
}
