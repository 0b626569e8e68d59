/*
 * Moves controller focus onto the main menu button when the intro ends, toggles the game logo
 * between the menu and settings views, and lets UI events select a given button.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using Rewired;
using UnityEngine;
using UnityEngine.Animations;

[RequireComponent(typeof(AudioSource))]
public class MenuController : MonoBehaviour {

  public EventSystem eventSystem;
  public GameObject selectedObject;
  AudioSource _source;
  [SerializeField]
  AudioClip _uiMove;
  bool _buttonSelected;
  public Button MENUBUTTON;

  private Player _player;
  
  [SerializeField] private UnityEngine.UI.Image _gameLogo;
  
  private void OnEnable()
  {

    if (ReInput.isReady)
    {
       
      _player = ReInput.players.GetPlayer(0);

      _source = GetComponent<AudioSource>();
    }

  }
  
  

  public void EventSelectButton(Button target)
  {
    EventSystem.current.SetSelectedGameObject(target.gameObject);
  }

  public void EndIntro()
  {
    StartCoroutine( CoSelectMenuButton() );
  }


  public void ShowLogo()
  {
    _gameLogo.enabled = true;
  }

  public void HideLogo()
  {
    _gameLogo.enabled = false;
  }

  public void SwitchToSettings()
  {
    HideLogo();
    
    

  }
  
  public void SettingsToMainMenu()
  {
    ShowLogo();
  }

  IEnumerator CoSelectMenuButton()
  {
    // Runs only when no event system was assigned; if one is set in the inspector, EndIntro
    // selects nothing. The select, clear, select sequence with three-frame gaps lets per-frame
    // pollers such as UISelectableEffects see a deselect and then a fresh select, so their
    // highlight is applied again.
    if (eventSystem == null)
    {
      eventSystem = EventSystem.current;
      eventSystem.SetSelectedGameObject(MENUBUTTON.gameObject);

      yield return null;
      yield return null;
      yield return null;

      eventSystem.SetSelectedGameObject(null);

      yield return null;
      yield return null;
      yield return null;
      
      eventSystem.SetSelectedGameObject(MENUBUTTON.gameObject);
    }
  }
}
