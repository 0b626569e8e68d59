/*
 * Gives a UI element feedback. Each frame it polls the event system to detect gaining or losing
 * selection and recolours an optional text label on those changes. It rocks the element with a
 * sine rotation while selected or always, and plays UI sounds on select and submit events.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class UISelectableEffects : MonoBehaviour, ISelectHandler, ISubmitHandler
{
    [Header("Wiggle wiggle wiggle, yeah")] [SerializeField] private Vector3 _wiggleAxis = Vector3.forward;
    public bool _bWiggleOnSelection = true;
    public bool _bAlwaysWiggle;
    public float _wiggleStrength;
    public float _wiggleSpeed;

    [Header("Text Highlight")] [SerializeField]
    private bool _bTextHighlight;

    [SerializeField] private TextMeshProUGUI _textHighlight;
    [SerializeField] private Color _highlightColour;
    [SerializeField] private Color _resetColour;

    private EventSystem _eventSystem;

    float _strength;
    Vector3 _rotationDelta;
    private bool _bSelected;
    private bool _bPrevSelected;

    private float _sinTimer;

    private void OnEnable()
    {
        _eventSystem = EventSystem.current;
    }
    // Update is called once per frame
    void Update()
    {
        _bPrevSelected = _bSelected;
        
        // Comparing this frame with the last means colours change only on transitions. If no event
        // system existed when the component was enabled, _eventSystem stays null and the element
        // never counts as selected.
        _bSelected = _eventSystem && _eventSystem.currentSelectedGameObject == this.gameObject;

        if (!_bPrevSelected && _bSelected && _bTextHighlight)
            _textHighlight.color = _highlightColour;
        
        if (_bPrevSelected && !_bSelected && _bTextHighlight)
            _textHighlight.color = _resetColour;
        
        if (_bSelected && _bWiggleOnSelection)
            Wiggle();


        if (_bAlwaysWiggle)
            Wiggle();

    }


    void Wiggle()
    {
        _sinTimer += Time.deltaTime;
        _strength = Mathf.Sin(_sinTimer * _wiggleSpeed);

        // For example, a strength of 10 with the sine at 0.5 tilts the element 5 degrees about the
        // axis; each call overwrites the whole local rotation.
        _rotationDelta = _strength * _wiggleStrength * _wiggleAxis;

        transform.localRotation = Quaternion.Euler(_rotationDelta);

    }

    public void OnSelect(BaseEventData eventData)
    {
        BirdGameAudio.current.UIMove();
    }

    public void OnSubmit(BaseEventData eventData)
    {
        BirdGameAudio.current.UISelect();
    }
}
