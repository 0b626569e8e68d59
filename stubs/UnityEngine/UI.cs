// Stand-in for the game engine's UI components: selectables, buttons, sliders, toggles, texts, images
// and canvas groups. Nothing is drawn; a text is written out through the host when it is shown or
// changed while shown.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool _interactable = true;

        public bool interactable { get => _interactable; set => _interactable = value; }

        public bool IsInteractable()
        {
            // Every ancestor's CanvasGroup counts here; Unity stops climbing at a group with
            // ignoreParentGroups set.
            for (var current = transform; current != null; current = current.parent)
            {
                var group = current.GetComponent<CanvasGroup>();
                if (group && !group.interactable)
                    return false;
            }
            return interactable;
        }
    }

    public class Button : Selectable, ISubmitHandler, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => _onClick; set => _onClick = value; }

        public void OnSubmit(BaseEventData eventData) => Press();
        public void OnPointerClick(PointerEventData eventData) => Press();

        /// <summary>
        /// Only IsInteractable is checked. Unity's Button also requires the component to be active
        /// and enabled, so here a disabled button still fires.
        /// </summary>
        private void Press()
        {
            if (IsInteractable())
                onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float _value;
        [SerializeField] private SliderEvent _onValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get => _onValueChanged; set => _onValueChanged = value; }

        public float value
        {
            get => _value;
            set
            {
                // The value is always clamped to 0..1 here. Unity's Slider clamps to its minValue
                // and maxValue and can round to whole numbers.
                value = Mathf.Clamp01(value);
                if (_value == value)
                    return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool _isOn;
        [SerializeField] private ToggleEvent _onValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get => _onValueChanged; set => _onValueChanged = value; }

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value)
                    return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable())
                isOn = !isOn;
        }
    }

    public class Text : MonoBehaviour
    {
        [SerializeField] private string _text;

        private void OnEnable() => EngineHost.Show(this, _text);
        private void OnDisable() => EngineHost.Hide(this);

        public string text
        {
            get => _text;
            set
            {
                _text = value;
                EngineHost.Show(this, value);
            }
        }
    }

    public class Image : MonoBehaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] private bool _interactable = true;

        public bool interactable { get => _interactable; set => _interactable = value; }
    }
}
