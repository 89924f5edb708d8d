// Part of the stand-in for the Unity engine: a UI slider; its value is kept within 0..1 and a change raises
// onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        float current;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public virtual float value
        {
            get { return current; }
            set { Set(value, true); }
        }


        protected virtual void Set(float input, bool sendCallback)
        {
            float newValue = Mathf.Clamp01(input);
            if (current == newValue) return;
            current = newValue;
            if (sendCallback) onValueChanged.Invoke(newValue);
        }
    }
}
