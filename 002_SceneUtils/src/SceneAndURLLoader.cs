using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class SceneAndURLLoader : MonoBehaviour
{
	PauseMenu m_PauseMenu;
	void Awake ()
	{
		// Searches this object and its children, so the PauseMenu can sit on either.
		m_PauseMenu = GetComponentInChildren<PauseMenu>();
	}
	public void SceneLoad(string sceneName)
	{
		m_PauseMenu.MenuOff();
		SceneManager.LoadScene(sceneName);
	}

	public void LoadURL(string url)
	{
        Application.OpenURL(url);
	}
}
