// Stand-in for Unity's UI (UnityEvent, Button, Image, Slider, Text) and TextMeshPro's TextMeshProUGUI.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;

        // A copy keeps none of the listeners added at run time.
        internal override Component Copy()
        {
            Button copy = (Button)base.Copy();
            copy.onClick = new UnityEvent();
            return copy;
        }
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// Unlike Unity's Slider, which clamps value to its minValue to maxValue range, this field
        /// takes any number.
        /// </summary>
        public float value;
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = string.Empty;
        public UnityEngine.Color color = UnityEngine.Color.white;
    }
}
