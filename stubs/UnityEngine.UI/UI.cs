// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: the widgets hold their values,
// Button.onClick and the Slider/Toggle events fire, EventSystem keeps the selection and sends the select
// handler calls; the pointer calls come from the host (a test) as they would from a mouse.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
        /// <summary>Instantiate gives a copied object its own event with the calls the scene wired.</summary>
        internal UnityEvent Copy() { UnityEvent n = (UnityEvent)Activator.CreateInstance(GetType()); n.listeners.AddRange(listeners); return n; }
    }

    /// <summary>
    /// Unlike UnityEvent, this has no Copy, so a Slider or Toggle made by Instantiate shares this
    /// event and its listeners with the original, whereas Unity gives each copy its own.
    /// </summary>
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public GameObject selectedObject;
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public GameObject pointerEnter;
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static EventSystem currentSystem;
        GameObject selected;
        /// <summary>
        /// Unity returns null when no EventSystem is enabled and drops one from current when it is
        /// disabled; this getter falls back to FindObjectOfType, and nothing here clears the stored
        /// one on disable.
        /// </summary>
        public static EventSystem current { get => currentSystem != null ? currentSystem : FindObjectOfType<EventSystem>(); set => currentSystem = value; }
        public GameObject currentSelectedGameObject => selected;

        void OnEnable() { if (currentSystem == null) currentSystem = this; }

        public void SetSelectedGameObject(GameObject g)
        {
            if (g == selected) return;
            var data = new BaseEventData { selectedObject = g };
            if (selected != null)
                foreach (IDeselectHandler h in selected.GetComponents<IDeselectHandler>()) h.OnDeselect(data);
            selected = g;
            if (g != null)
                foreach (ISelectHandler h in g.GetComponents<ISelectHandler>()) h.OnSelect(data);
        }

        /// <summary>What a pointer moving onto g does: every IPointerEnterHandler on it is called.</summary>
        public static void PointerEnter(GameObject g)
        {
            foreach (IPointerEnterHandler h in g.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(new PointerEventData { pointerEnter = g });
        }

        /// <summary>What a pointer leaving g does.</summary>
        public static void PointerExit(GameObject g)
        {
            foreach (IPointerExitHandler h in g.GetComponents<IPointerExitHandler>()) h.OnPointerExit(new PointerEventData());
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Image image;
        public void Select() { EventSystem.current?.SetSelectedGameObject(gameObject); }
        public virtual void OnSelect(BaseEventData eventData) { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>What a click does: the listeners run where the button is active and interactable.</summary>
        public void Click() { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : Events.UnityEvent<float> { }
        float current;
        public float minValue, maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();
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

    public class Toggle : Selectable
    {
        public class ToggleEvent : Events.UnityEvent<bool> { }
        bool on = true;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public bool isOn
        {
            get => on;
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }
}
