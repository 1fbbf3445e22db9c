// Stand-in for UnityEngine.UI widgets: state and events only, nothing is drawn (the console host reads them).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class Text : Graphic
    {
        string _text = "";

        public static event Action<Text, string> TextSet;

        public string text
        {
            get { return _text; }
            set { _text = value; TextSet?.Invoke(this, value); }
        }
    }

    public class Image : Graphic { }

    public class Selectable : MonoBehaviour { }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent _onClick = new ButtonClickedEvent();

        /// <summary>
        /// This class never invokes onClick itself; in Unity a click on the button does.
        /// </summary>
        public ButtonClickedEvent onClick { get { return _onClick; } }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool _isOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                    return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }

        string _text = "";
        SubmitEvent _onEndEdit = new SubmitEvent();
        OnChangeEvent _onValueChanged = new OnChangeEvent();

        /// <summary>
        /// onEndEdit is never invoked in this stub; in Unity it fires when the user finishes
        /// editing the field.
        /// </summary>
        public SubmitEvent onEndEdit { get { return _onEndEdit; } }
        public OnChangeEvent onValueChanged { get { return _onValueChanged; } }

        public string text
        {
            get { return _text; }
            set
            {
                value = value ?? "";
                if (_text == value)
                    return;
                _text = value;
                _onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float _value, _min, _max = 1f;
        SliderEvent _onValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return _onValueChanged; } }
        public float minValue { get { return _min; } set { _min = value; Set(_value); } }
        public float maxValue { get { return _max; } set { _max = value; Set(_value); } }
        public float value { get { return _value; } set { Set(value); } }

        void Set(float v)
        {
            v = Math.Clamp(v, _min, Math.Max(_min, _max));
            if (_value == v)
                return;
            _value = v;
            _onValueChanged.Invoke(v);
        }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(720f, 1280f);
    }
}
