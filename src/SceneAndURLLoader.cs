/*
 * Loads a named scene through the child pause menu, or opens a URL; the pause menu is looked up
 * once in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class SceneAndURLLoader : MonoBehaviour
{
	BirdPauseMenu m_PauseMenu;
	void Awake ()
	{
		m_PauseMenu = GetComponentInChildren<BirdPauseMenu>();
	}
	public void SceneLoad(string sceneName)
	{
		// Resuming first unpauses and destroys the menu, which saves the volume settings before
		// the scene changes.
		m_PauseMenu.ResumeGame();
		SceneManager.LoadScene(sceneName);
	}

	public void LoadURL(string url)
	{
        Application.OpenURL(url);
	}
}
