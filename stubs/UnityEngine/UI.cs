// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, CanvasGroup, Canvas): graphics keep their state,
// Selectable/Button/Slider really take part in EventSystem selection, submit and move navigation.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { _calls.Add(call); }
        public void Invoke() { foreach (UnityAction a in _calls.ToArray()) a(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { _calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in _calls.ToArray()) a(arg0); }
    }
}

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        /// <summary>
        /// alpha and blocksRaycasts are only stored, so nothing fades or is hidden from raycasts,
        /// whereas in Unity they affect rendering and event raycasting; only interactable is read,
        /// by Selectable.IsInteractable.
        /// </summary>
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float _fillAmount = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        public virtual float minWidth { get; set; } = -1f;
        public virtual float preferredWidth { get; set; } = -1f;
    }

    /// <summary>A selectable control with explicit navigation: the host sets the four neighbours.</summary>
    public class Selectable : UIBehaviour, IMoveHandler, ISelectHandler, IDeselectHandler
    {
        public bool interactable = true;
        public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;

        /// <summary>Interactable, and no CanvasGroup above it (up to one that ignores parent groups) forbids it.</summary>
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.gameObject.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }

        /// <summary>
        /// Each Find returns its neighbour field as set, null included, whereas a Unity Selectable
        /// left on automatic navigation searches for the nearest selectable in that direction.
        /// </summary>
        public Selectable FindSelectableOnUp() { return selectOnUp; }
        public Selectable FindSelectableOnDown() { return selectOnDown; }
        public Selectable FindSelectableOnLeft() { return selectOnLeft; }
        public Selectable FindSelectableOnRight() { return selectOnRight; }

        public virtual void Select()
        {
            EventSystem es = EventSystem.current;
            if (es == null || es.alreadySelecting) return;
            es.SetSelectedGameObject(gameObject);
        }

        public virtual void OnMove(AxisEventData eventData)
        {
            Selectable next = null;
            switch (eventData.moveDir)
            {
                case MoveDirection.Up: next = FindSelectableOnUp(); break;
                case MoveDirection.Down: next = FindSelectableOnDown(); break;
                case MoveDirection.Left: next = FindSelectableOnLeft(); break;
                case MoveDirection.Right: next = FindSelectableOnRight(); break;
            }
            if (next != null && next.IsActive()) eventData.selectedObject = next.gameObject;
        }

        /// <summary>
        /// Selecting and deselecting do nothing here, whereas Unity's Selectable updates its
        /// selection state and transition visuals on these calls.
        /// </summary>
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, ISubmitHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    /// <summary>A horizontal slider: value clamped to [0, 1], onValueChanged only on a change;
    /// left/right moves step it by 0.1, unless a neighbour lies that way.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float _value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float value { get { return _value; } set { Set(value); } }

        void Set(float input)
        {
            float v = Mathf.Clamp01(input);
            if (v == _value) return;
            _value = v;
            onValueChanged.Invoke(v);
        }

        public override void OnMove(AxisEventData eventData)
        {
            if (IsActive() && IsInteractable() && eventData.moveDir == MoveDirection.Left && FindSelectableOnLeft() == null)
                Set(_value - 0.1f);
            else if (IsActive() && IsInteractable() && eventData.moveDir == MoveDirection.Right && FindSelectableOnRight() == null)
                Set(_value + 0.1f);
            else base.OnMove(eventData);
        }
    }
}
