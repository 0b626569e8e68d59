/*
 * Holds two copies of the audio and screen settings. Setters edit the pending copy, and
 * ApplySettings copies pending into active, saves it to PlayerPrefs, and pushes the volumes to the
 * audio system and the resolution to the screen. RevertSettings copies active back over pending.
 * Start loads the saved values into both copies and applies them without saving, and IsLoaded
 * stays false until that finishes.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour
{
    [System.Serializable]
    public struct SettingsConfig
    {
        public float SFXVolume;
        public float MusicVolume;

        public Resolution SelectedResolution;
        public bool WindowedMode;

        public void AbsorbSettingsFrom(SettingsConfig other)
        {
            SFXVolume = other.SFXVolume;
            MusicVolume = other.MusicVolume;

            SelectedResolution = other.SelectedResolution;
            WindowedMode = other.WindowedMode;
        }
    }

    private string KEY_SFX_VOLUME = "settings_sfx_volume";
    private string KEY_MUSIC_VOLUME = "settings_music_volume";
    //Custom keys for Screen settings
    private string KEY_RESOLUTION = "settings_resolution";
    private string KEY_WINDOWED = "settings_resolution_fs";

    /// <summary>
    /// Struct properties return copies, so callers cannot change the stored settings through them.
    /// </summary>
    public SettingsConfig ActiveSettings { get { return _activeSettings; } }
    public SettingsConfig PendingSettings { get { return _pendingSettings; } }
    private SettingsConfig _activeSettings;
    private SettingsConfig _pendingSettings;
    /// <summary>
    /// Index into Screen.resolutions of the pending resolution, moved by IterateResolution.
    /// </summary>
    private int _currentResolutionIndex;

    public bool IsLoaded { get; private set; }

    public void SetWindowedMode(bool toggle) {
        _pendingSettings.WindowedMode = toggle;
    }

    void Start()
    {
        LoadSettings();
    }

    public Resolution IterateResolution(int direction)
    {
        _currentResolutionIndex += direction;
        _currentResolutionIndex %= Screen.resolutions.Length;
        // C# keeps the dividend's sign. Stepping back from 0 with 5 resolutions gives -1 % 5 = -1,
        // which is wrapped here to 4. Stepping forward from 4 gives 5 % 5 = 0.
        if(_currentResolutionIndex == -1)
            _currentResolutionIndex += Screen.resolutions.Length;

        _pendingSettings.SelectedResolution = Screen.resolutions[_currentResolutionIndex];

        return _pendingSettings.SelectedResolution;
    }

    public void SetSFXVolume(float newVal)
    {
        _pendingSettings.SFXVolume = newVal;
    }

    public void SetMusicVolume(float newVal)
    {
        _pendingSettings.MusicVolume = newVal;
    }

    public void LoadSettings()
    {
        IsLoaded = false;
        _activeSettings = new SettingsConfig();

        _activeSettings.SFXVolume = PlayerPrefs.GetFloat(KEY_SFX_VOLUME, 1);
        _activeSettings.MusicVolume = PlayerPrefs.GetFloat(KEY_MUSIC_VOLUME, 1);
        
        // Stored as width x height; with no saved key, 1920x1080 is used.
        string[] resString = PlayerPrefs.GetString(KEY_RESOLUTION, "1920x1080").Split('x');
        Resolution storedResolution = new Resolution();
        storedResolution.width = int.Parse(resString[0]);
        storedResolution.height = int.Parse(resString[1]);
        storedResolution.refreshRate = 60;
        _activeSettings.SelectedResolution = storedResolution;
        // FindIndex returns -1 when the stored size is not in the list, so the index falls back to
        // 0.
        _currentResolutionIndex = Mathf.Max(0, System.Array.FindIndex(Screen.resolutions, r => r.width == storedResolution.width && r.height == storedResolution.height));

        _activeSettings.WindowedMode = PlayerPrefs.GetInt(KEY_WINDOWED, 0) == 1;

        // Pending starts equal to active, so menu edits begin from the loaded values.
        _pendingSettings.AbsorbSettingsFrom(_activeSettings);

        //Runs the actual graphics code
        ApplySettings(true);

        IsLoaded = true;
    }

    public void SaveSettings()
    {
        PlayerPrefs.SetFloat(KEY_SFX_VOLUME, _activeSettings.SFXVolume);
        PlayerPrefs.SetFloat(KEY_MUSIC_VOLUME, _activeSettings.MusicVolume);

        PlayerPrefs.SetString(KEY_RESOLUTION, string.Format("{0}x{1}", _activeSettings.SelectedResolution.width, _activeSettings.SelectedResolution.height));
        PlayerPrefs.SetInt(KEY_WINDOWED, _activeSettings.WindowedMode ? 1 : 0);
    }

    public void ApplySettings(bool fromFirstBoot = false)
    {
        //Add to existing settings
        if(!fromFirstBoot)
        {
            // Skipped on first boot, where the values were just loaded and need no copy or save.
            _activeSettings.AbsorbSettingsFrom(_pendingSettings);
            SaveSettings();
        }

        //Apply audio changes
        BirdGameAudio.current.SFXVolume = _activeSettings.SFXVolume;
        BirdGameAudio.current.MusicVolume = _activeSettings.MusicVolume;

        // The third argument is fullscreen, the inverse of WindowedMode.
        Screen.SetResolution(_activeSettings.SelectedResolution.width, _activeSettings.SelectedResolution.height, !_activeSettings.WindowedMode);
    }

    public void SetWindowedToggle(bool newVal)
    {
        _pendingSettings.WindowedMode = newVal;
    }

    public void RevertSettings()
    {
        _pendingSettings.AbsorbSettingsFrom(_activeSettings);
    }
}
