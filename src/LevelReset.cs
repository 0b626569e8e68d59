/*
 * Clicking this object reloads the scene at index 0 among the loaded scenes, not necessarily the
 * first scene in the build.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class LevelReset : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData data)
    {
        SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
    }

    void Update()
    {

    }
}
