// A plain stand-in for the Unity engine, not Unity: the UI controls and their events, as data and
// callbacks only (no canvas, layout or drawing), and the UnityEngine.Audio namespace.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> itsCalls = new List<UnityAction>();

        public void AddListener(UnityAction call) { itsCalls.Add(call); }
        public void Invoke() { foreach (var aCall in itsCalls.ToArray()) aCall(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> itsCalls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { itsCalls.Add(call); }
        public void Invoke(T0 arg0) { foreach (var aCall in itsCalls.ToArray()) aCall(arg0); }
    }
}

namespace UnityEngine.Audio
{
    // UnityEngine.Audio holds nothing that the scripts call; this keeps the namespace in the assembly.
    internal static class AudioNamespace { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
        public Sprite disabledSprite;
    }

    public class Selectable : Behaviour
    {
        public enum Transition { ColorTint, SpriteSwap }

        public bool interactable = true;
        public Graphic targetGraphic;
        public Transition transition = Transition.ColorTint;
        public SpriteState spriteState;

        /// <summary>
        /// Returns the field alone; Unity's version also returns false when a parent CanvasGroup
        /// blocks interaction.
        /// </summary>
        public bool IsInteractable() { return interactable; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        bool itsIsOn;

        /// <summary>A new value calls onValueChanged.</summary>
        public bool isOn
        {
            get { return itsIsOn; }
            // Only the stored value and the listeners change here; Unity's Toggle also fades its
            // graphic and notifies its toggle group.
            set
            {
                if (value != itsIsOn)
                {
                    itsIsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public void SetIsOnWithoutNotify(bool value) { itsIsOn = value; }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0.0f;
        public float maxValue = 1.0f;
        public bool wholeNumbers;
        float itsValue;

        /// <summary>Clamped to min..max and rounded when wholeNumbers; a new value calls onValueChanged.</summary>
        public float value
        {
            get { return itsValue; }
            set
            {
                var aOld = itsValue;
                SetValueWithoutNotify(value);
                if (itsValue != aOld) onValueChanged.Invoke(itsValue);
            }
        }

        public void SetValueWithoutNotify(float input)
        {
            var aValue = input < minValue ? minValue : input > maxValue ? maxValue : input;
            itsValue = wholeNumbers ? Mathf.RoundToInt(aValue) : aValue;
        }
    }
}
