// Stand-in for the engine's UI: text, images, sliders and buttons keep what is set on them;
// a button's onClick is invoked by the host. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        Color tint = Color.white;

        public virtual Color color
        {
            get { return tint; }
            set { tint = value; }
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string content = "";

        public virtual string text
        {
            get { return content; }
            // A null text stays null in this stub, unlike Unity's Text, which stores an empty
            // string for null or empty input.
            set { content = value; }
        }
    }

    public class Image : MaskableGraphic
    {
        float fill = 1f;

        /// <summary>Clamped to 0..1; starts full.</summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        public Sprite sprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Slider : Selectable
    {
        float min = 0f, max = 1f, current;

        public float minValue
        {
            get { return min; }
            set { min = value; current = Mathf.Clamp(current, min, max); }
        }

        public float maxValue
        {
            get { return max; }
            set { max = value; current = Mathf.Clamp(current, min, max); }
        }

        /// <summary>Clamped to minValue..maxValue.</summary>
        public virtual float value
        {
            get { return current; }
            // This stub clamps as Unity does but raises no event, whereas Unity's Slider invokes
            // onValueChanged when the value changes.
            set { current = Mathf.Clamp(value, min, max); }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEngine.Events.UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
}
