/*
 * Drives the title screen. On enable it fills the version label from a JSON text asset. Once
 * Rewired input is ready, it waits for a submit press, then swaps the intro object for the main
 * menu and plays the intro tween group. PlayGame resets the run's level and score, reports a start
 * event to PlayFab and loads the next scene in build order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using Rewired;
using Rewired.UI.ControlMapper;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


public class ButtonManager : MonoBehaviour
{
    [SerializeField] private GameObject _introObject;
    [SerializeField] private GameObject _mainMenuObject;
    [SerializeField] private UnityEvent OnInitialise;


    [SerializeField] private TextAsset _versionData;
    [SerializeField] private TextMeshProUGUI _versionLabel;

    [SerializeField] private TweenGroup _introTweenGroup;
    
    [SerializeField] private TextMeshProUGUI _randomName;

    private Player _player;

   

    public void PlayGame()
    {
        LevelDirector.CurrentLevel = 1;
        LevelDirector.runningPointsScore = 0;
        PlayFabClientAPI.WritePlayerEvent(new WriteClientPlayerEventRequest()
        {
            EventName = "PlayerStartedGame"
        },
            response=>
            {
                
            }, er => { return;});

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        
        BirdGameAudio.current.UISelect();
  
    }

   
    private void OnEnable()
    {
        Application.targetFrameRate = 60;

        // If Rewired is not ready at this point, neither OnInitialise nor the intro wait runs, so
        // this script never swaps the intro for the menu.
        if (ReInput.isReady) // Check that Rewired Input is initialized
        {
            OnInitialise?.Invoke();
            _player = ReInput.players.GetPlayer(0);

            StartCoroutine( WaitForIntro() );
        }

        // The asset must hold JSON with VersionNumber and VersionHash fields; a missing field
        // stays null and shows as empty in the label.
        VersionInformation information = JsonUtility.FromJson<VersionInformation>(_versionData.text);

        _versionLabel.text = $"version {information.VersionNumber} [{information.VersionHash}]";
    }

    IEnumerator WaitForIntro()
    {
        // Polled once per frame for player 0; only a fresh press ends the wait, not a button that
        // is held.
        while (!_player.GetButtonDown("UISubmit"))
        {
            yield return null;
        }
        
        _introObject.SetActive(false);
        _mainMenuObject.SetActive(true);
        
        _introTweenGroup.PlayGroup();
    }

    public void QuitGame()
    {
        Application.Quit();
    }
    
    [Serializable]
    public class VersionInformation
    {
        public string VersionNumber;
        public string VersionHash;
    }

}
