// Part of the stand-in for the Unity engine: a scroll view; it holds its normalized position and raises
// onValueChanged when the position is set to a new value.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        Vector2 position;

        public RectTransform content { get; set; }
        public bool vertical { get; set; } = true;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public Vector2 normalizedPosition
        {
            get { return position; }
            set
            {
                if (position == value) return;
                position = value;
                onValueChanged.Invoke(position);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return position.x; }
            set { normalizedPosition = new Vector2(value, position.y); }
        }
    }
}
