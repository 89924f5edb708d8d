// Part of the stand-in for the Unity engine: a UI slider; its value is kept within minValue..maxValue (whole
// when wholeNumbers) and a change raises onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        float current;
        float min;
        float max = 1f;
        bool whole;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue
        {
            get { return min; }
            set
            {
                if (min == value) return;
                min = value;
                Set(current, true);
            }
        }

        public float maxValue
        {
            get { return max; }
            set
            {
                if (max == value) return;
                max = value;
                Set(current, true);
            }
        }

        public bool wholeNumbers
        {
            get { return whole; }
            set
            {
                if (whole == value) return;
                whole = value;
                Set(current, true);
            }
        }

        public virtual float value
        {
            get { return whole ? (float)Math.Round(current) : current; }
            set { Set(value, true); }
        }


        protected virtual void Set(float input, bool sendCallback)
        {
            float newValue = Mathf.Clamp(input, min, max);
            if (whole) newValue = (float)Math.Round(newValue);
            if (current == newValue) return;
            current = newValue;
            if (sendCallback) onValueChanged.Invoke(newValue);
        }
    }
}
