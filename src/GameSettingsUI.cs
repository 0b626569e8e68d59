/*
 * Settings menu that mirrors GameSettings. Once settings are loaded, it fills the sliders, the
 * windowed toggle and the resolution label from the active values, then routes each control change
 * into the pending settings. The apply and revert buttons call through to GameSettings. While the
 * resolution entry is selected, horizontal input steps through the screen resolutions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Rewired;

public class GameSettingsUI : MonoBehaviour
{
    [SerializeField]
    private Slider _sfxSlider;
    [SerializeField]
    private Slider _musicSlider;

    [SerializeField]
    private TextMeshProUGUI _resolutionLabel;

    [SerializeField]
    private Toggle _windowedToggle;

    [SerializeField]
    private Button _applyButton;
    [SerializeField]
    private Button _revertButton;
    [SerializeField]
    private Button _cancelButton;

        private Player _playerInput;

    [SerializeField]
    private GameObject _resolutionMask;


    private void OnEnable()
    {
        _playerInput = ReInput.players.GetPlayer(0);
        // This coroutine adds the listeners on each enable and OnDisable removes them, so they do
        // not pile up across reopenings.
        StartCoroutine(WaitForSettings());
    }

    IEnumerator WaitForSettings()
    {
        // Polls once per frame until GameSettings has finished loading.
        while(!GameCore.Settings.IsLoaded)
        {
            yield return null;
        }

        GameSettings.SettingsConfig activeSettings = GameCore.Settings.ActiveSettings;

        //Load SFX Slider
        _sfxSlider.value = activeSettings.SFXVolume;
        // The values are set before the listeners are attached, so loading them does not write
        // back into the pending settings.
        _musicSlider.value = activeSettings.MusicVolume;

        _sfxSlider.onValueChanged.AddListener(OnSFXSliderChanged);
        _musicSlider.onValueChanged.AddListener(OnMusicSliderChanged);

        //Update Window Toggle
        _windowedToggle.onValueChanged.AddListener(OnWindowedToggleChanged);
        // The listener is already attached here, so if isOn changes it writes the active windowed
        // value into pending.
        _windowedToggle.isOn = activeSettings.WindowedMode;

        //Update Resolution Label
        _resolutionLabel.text = string.Format("{0}x{1}", activeSettings.SelectedResolution.width, activeSettings.SelectedResolution.height);
    }

    private void OnDisable()
    {
        _sfxSlider.onValueChanged.RemoveListener(OnSFXSliderChanged);
        _musicSlider.onValueChanged.RemoveListener(OnMusicSliderChanged);

        _windowedToggle.onValueChanged.RemoveListener(OnWindowedToggleChanged);
    }

    private void OnSFXSliderChanged(float newVal)
    {
        print(newVal);
        GameCore.Settings.SetSFXVolume(newVal);
    }

    private void OnMusicSliderChanged(float newVal)
    {
        GameCore.Settings.SetMusicVolume(newVal);
    }

    public void ApplySettings()
    {
        GameCore.Settings.ApplySettings();
    }

    public void RevertSettings()
    {
        // Pending is reset first. The slider and toggle assignments below then fire listeners that
        // write the same active values into pending again.
        GameCore.Settings.RevertSettings();
        GameSettings.SettingsConfig activeSettings = GameCore.Settings.ActiveSettings;
        _sfxSlider.value = activeSettings.SFXVolume;
        _musicSlider.value = activeSettings.MusicVolume;
        _windowedToggle.isOn = activeSettings.WindowedMode;
        _resolutionLabel.text = string.Format("{0}x{1}", activeSettings.SelectedResolution.width, activeSettings.SelectedResolution.height);
    }

    public void ExitMenu()
    {
        // Leaving discards unapplied edits by resetting pending to active, and the controls are
        // refilled on the next enable.
        GameCore.Settings.RevertSettings();
    }

    private void Update()
    {
        // Resolution stepping only reacts while the resolution mask object holds UI selection.
        if(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == _resolutionMask)
        {
            //Logic for Resolution Selector
            if(_playerInput.GetButtonDown("UIHorizontal"))
            {
                //Increase Res
                ChangeResolution(1);
            }

            if(_playerInput.GetNegativeButtonDown("UIHorizontal"))
            {
                //Decrease Res
                ChangeResolution(-1);
            }
        }
    }

    private void OnWindowedToggleChanged(bool newVal)
    {
        GameCore.Settings.SetWindowedToggle(newVal);
    }

    public void ChangeResolution(int direction)
    {
        Resolution newRes = GameCore.Settings.IterateResolution(direction);
        _resolutionLabel.text = string.Format("{0}x{1}", newRes.width, newRes.height);
        BirdGameAudio.current.UIMove();
    }
}
