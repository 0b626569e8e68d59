/*
 * Runs the pause menu panel. On enable it loads the current volumes into its sliders, selects the
 * first button for keyboard or gamepad navigation, and resets its confirm-prompt tween. Moving a
 * slider changes BirdGameAudio straight away. On disable the slider values are written to saved
 * settings and applied, and the ocean wave volume is refreshed. Both quit buttons share one
 * confirm prompt, whose confirm button is rewired to load the main menu or to quit.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BirdPauseMenu : MonoBehaviour
{
    [Header("PauseMenu")]
    [SerializeField] private GameObject _firstSelected;
    [SerializeField] private Slider _sfxSlider, _musicSlider;
    [SerializeField] private Button _quitMenuButton, _quitGameButton;

    [Header("Confirm Prompt")]
    [SerializeField] private TweenGroup _openTween;
    [SerializeField] private CanvasGroup _canvasGroup;
    [SerializeField] private Button _confirmCancelButton, _confirmConfirmButton;

    private Selectable _lastSelected;
    
    private void OnEnable()
    {
        _sfxSlider.value = BirdGameAudio.current.SFXVolume;
        _musicSlider.value = BirdGameAudio.current.MusicVolume;
        StartCoroutine(WankyButtonSelectionShite());
        _openTween.ForceToStart();
    }

    /// <summary>
    /// Selection is deferred one frame past OnEnable and then set again on the frame after that.
    /// </summary>
    private IEnumerator WankyButtonSelectionShite()
    {
        yield return null;
        EventSystem.current.SetSelectedGameObject(_firstSelected);
        yield return null;
        EventSystem.current.SetSelectedGameObject(_firstSelected);
    }
    
    public void SetSelected(Selectable selectable)
    {
        EventSystem.current.SetSelectedGameObject(selectable.gameObject);
    }

    public void SetLastSelected()
    {
        if (_lastSelected)
            EventSystem.current.SetSelectedGameObject(_lastSelected.gameObject);
    }

    public void ResumeGame()
    {
        LevelDirector.Instance.TogglePause(false);
        Destroy(gameObject);
    }

    public void QuitToMenu()
    {
        // Records the quit button that opened the prompt, so SetLastSelected can return focus to
        // it when the prompt is left.
        _lastSelected = _quitMenuButton;
        // Listeners are cleared first so that the confirm button runs only the most recent quit
        // choice, not both.
        _confirmConfirmButton.onClick.RemoveAllListeners();
        _confirmConfirmButton.onClick.AddListener(() =>
        {
            SceneManager.LoadScene("MainMenu");
        });
        _openTween.PlayGroup();
        _canvasGroup.interactable = false;
    }

    public void QuitToDesktop()
    {
        _lastSelected = _quitGameButton;
        _confirmConfirmButton.onClick.RemoveAllListeners();
        _confirmConfirmButton.onClick.AddListener(Application.Quit);
        _openTween.PlayGroup();
        _canvasGroup.interactable = false;
    }

    private void OnDisable()
    {
        // This also runs when ResumeGame destroys the menu, so the volumes are saved on every
        // close.
        GameCore.Settings.SetMusicVolume(_musicSlider.value);
        GameCore.Settings.SetSFXVolume(_sfxSlider.value);
        GameCore.Settings.ApplySettings(false);
        GameCore.Settings.SaveSettings();
        FindObjectOfType<OceanWave>().UpdateVolume();
        EventSystem.current.SetSelectedGameObject(null);
    }

    public void UpdateSFXLevel(float value)
    {
        BirdGameAudio.current.SFXVolume = value;
    } 
    
    public void UpdateMusicLevel(float value)
    {
        BirdGameAudio.current.MusicVolume = value;
    }
}
