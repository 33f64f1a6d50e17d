// Stand-in for the Unity engine's UI, events and event-system types (UnityEngine.UI,
// UnityEngine.Events, UnityEngine.EventSystems): plain state, listeners and the pointer handler
// interfaces. No drawing and no event system: the host calls the handlers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] private List<UnityAction> _listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => _listeners.Add(call);
        public void RemoveAllListeners() => _listeners.Clear();
        public void Invoke() { foreach (var l in _listeners.ToList()) l(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] private List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);
        public void RemoveAllListeners() => _listeners.Clear();
        public void Invoke(T0 arg) { foreach (var l in _listeners.ToList()) l(arg); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] private Color _color = Color.white;
        public virtual Color color { get => _color; set => _color = value; }
    }

    public class Text : Graphic
    {
        [SerializeField] private string _text = "";
        public virtual string text { get => _text; set => _text = value; }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite _sprite;
        [SerializeField] private float _fillAmount = 1f;
        public Sprite sprite { get => _sprite; set => _sprite = value; }
        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool _interactable = true;
        [SerializeField] private Image _image;
        public bool interactable { get => _interactable; set => _interactable = value; }
        public Image image { get => _image; set => _image = value; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => _onClick;
    }

    public class ToggleGroup : MonoBehaviour { }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] private ToggleEvent _onValueChanged = new ToggleEvent();
        [SerializeField] private bool _isOn;
        [SerializeField] private ToggleGroup _group;
        public ToggleEvent onValueChanged => _onValueChanged;
        public ToggleGroup group { get => _group; set => _group = value; }

        /// <summary>A change fires onValueChanged; turning one on turns the others of its group off.</summary>
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                // Unlike Unity, the group has no allowSwitchOff rule, so the only toggle that is
                // on can still be turned off. The group also acts even when its own object is
                // inactive.
                if (value && _group != null)
                    foreach (var other in Resources.FindObjectsOfTypeAll<Toggle>().Where(t => t != this && t._group == _group && t._isOn && t.gameObject.activeInHierarchy))
                        other.isOn = false;
                _onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] private SliderEvent _onValueChanged = new SliderEvent();
        [SerializeField] private float _value, _minValue, _maxValue = 1f;
        public SliderEvent onValueChanged => _onValueChanged;
        /// <summary>
        /// Unlike Unity, setting maxValue here does not clamp the current value again or fire
        /// onValueChanged. The stub also has no wholeNumbers rounding.
        /// </summary>
        public float maxValue { get => _maxValue; set => _maxValue = value; }

        public float value
        {
            get => _value;
            set
            {
                float v = Mathf.Clamp(value, _minValue, _maxValue);
                if (v == _value) return;
                _value = v;
                _onValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
}
