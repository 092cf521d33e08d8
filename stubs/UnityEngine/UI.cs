// Stand-in for the Unity engine (not Unity's code): the uGUI components, the event system and
// UnityEvent. Graphics keep what is set; Button.onClick and Slider.onValueChanged call their
// listeners, and EventSystem.current keeps the selection.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners are added as a scene's persistent calls would be wired.</summary>
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
    }
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        GameObject selected;
        public GameObject currentSelectedGameObject => Object.Alive(selected) ? selected : null;
        public void SetSelectedGameObject(GameObject selection) => selected = selection;
        void OnEnable() => current = this;
        void OnDisable() { if (current == this) current = null; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        /// <summary>
        /// A plain field that stays null when unset, unlike Unity, whose Graphic.material falls
        /// back to a default material.
        /// </summary>
        public Material material;
    }
    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
    }

    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode;
        public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors;
        public Navigation navigation;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        public virtual void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1f;
        float current;
        /// <summary>Clamped to the range; a change calls the listeners.</summary>
        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        /// <summary>
        /// A plain field that is not clamped and calls no listeners, unlike Unity's Scrollbar,
        /// which keeps value within 0 to 1 and raises onValueChanged.
        /// </summary>
        public float value;
    }

    public class GraphicRaycaster : UIBehaviour { }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;
    }
}
