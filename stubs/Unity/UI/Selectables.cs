// Stand-in for the Unity engine: UI controls (Selectable, Button, Toggle, Slider, Scrollbar, InputField, Dropdown, ScrollRect) as state and events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public partial struct SpriteState
    {
        public Sprite disabledSprite;
    }

    public partial class Selectable : UIBehaviour
    {
        [SerializeField] Graphic m_TargetGraphic;
        public bool interactable { get; set; } = true;
        public SpriteState spriteState { get; set; }
        public Graphic targetGraphic { get { return m_TargetGraphic != null ? m_TargetGraphic : (m_TargetGraphic = GetComponent<Graphic>()); } set { m_TargetGraphic = value; } }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        /// <summary>
        /// Unity's IsInteractable does not check IsActive; it combines the interactable flag with
        /// any parent CanvasGroup, which this stub ignores.
        /// </summary>
        public virtual bool IsInteractable() { return interactable && IsActive(); }
    }

    public partial class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsInteractable()) onClick.Invoke();
        }
        public virtual void OnSubmit(BaseEventData eventData) { if (IsInteractable()) onClick.Invoke(); }
    }

    public partial class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public bool isOn { get { return m_IsOn; } set { if (m_IsOn != value) { m_IsOn = value; onValueChanged.Invoke(value); } } }
        /// <summary>
        /// Any pointer button toggles here; Unity's Toggle reacts only to the left button and also
        /// applies its ToggleGroup, which this stub lacks.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsInteractable()) isOn = !isOn; }
    }

    public partial class Slider : Selectable, IDragHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
        public bool wholeNumbers { get; set; }
        public virtual float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
                if (wholeNumbers) v = Mathf.Round(v);
                if (m_Value != v) { m_Value = v; onValueChanged.Invoke(v); }
            }
        }
        public float normalizedValue
        {
            get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.Clamp01((m_Value - m_MinValue) / (m_MaxValue - m_MinValue)); }
            set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        }
        // A drag moves the value along the slider's width.
        public virtual void OnDrag(PointerEventData eventData)
        {
            // Unity sets the value from the pointer's position within the slider rect, honours its
            // direction and reacts only to the left button; this stub adds the horizontal delta
            // divided by the width.
            var rt = transform as RectTransform;
            if (!IsInteractable() || rt == null || rt.rect.width <= 0) return;
            normalizedValue += eventData.delta.x / rt.rect.width;
        }
    }

    public partial class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public float size { get; set; } = 0.2f;
        public float value { get { return m_Value; } set { float v = Mathf.Clamp01(value); if (m_Value != v) { m_Value = v; onValueChanged.Invoke(v); } } }
    }

    public partial class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [SerializeField] protected string m_Text = "";
        [SerializeField] protected Text m_TextComponent;
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public int characterLimit { get; set; }
        /// <summary>
        /// Only stored in this stub; in Unity the content type also filters or validates the
        /// characters set through text.
        /// </summary>
        public ContentType contentType { get; set; }
        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
                if (m_Text == value) return;
                m_Text = value;
                if (m_TextComponent != null) m_TextComponent.text = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public partial class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        public partial class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
            public Sprite image { get; set; }
        }
        [SerializeField] RectTransform m_Template;
        [SerializeField] Text m_CaptionText;
        [SerializeField] Image m_CaptionImage;
        [SerializeField] Text m_ItemText;
        [SerializeField] Image m_ItemImage;
        [SerializeField] int m_Value;
        List<OptionData> m_Options = new List<OptionData>();

        public RectTransform template { get { return m_Template; } set { m_Template = value; } }
        public Text captionText { get { return m_CaptionText; } set { m_CaptionText = value; } }
        public Image itemImage { get { return m_ItemImage; } set { m_ItemImage = value; } }
        public Text itemText { get { return m_ItemText; } set { m_ItemText = value; } }
        public List<OptionData> options { get { return m_Options; } set { m_Options = value ?? new List<OptionData>(); RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public int value
        {
            get { return m_Value; }
            set
            {
                int v = Mathf.Clamp(value, 0, Mathf.Max(0, m_Options.Count - 1));
                if (m_Value == v) return;
                m_Value = v; RefreshShownValue(); onValueChanged.Invoke(v);
            }
        }
        public void AddOptions(List<string> options) { foreach (var s in options) m_Options.Add(new OptionData(s)); RefreshShownValue(); }
        public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }
        public void RefreshShownValue()
        {
            var o = m_Value < m_Options.Count ? m_Options[m_Value] : null;
            if (m_CaptionText != null) m_CaptionText.text = o != null ? o.text : "";
            if (m_CaptionImage != null) m_CaptionImage.sprite = o != null ? o.image : null;
        }
        /// <summary>
        /// Unity opens the option list on a click or submit; in this stub both do nothing.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { }
        public virtual void OnSubmit(BaseEventData eventData) { }
    }

    [RequireComponent(typeof(RectTransform))]
    public partial class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] Scrollbar m_HorizontalScrollbar;
        [SerializeField] Scrollbar m_VerticalScrollbar;
        [SerializeField] bool m_Horizontal = true, m_Vertical = true;
        [SerializeField] MovementType m_MovementType = MovementType.Elastic;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public Scrollbar horizontalScrollbar { get { return m_HorizontalScrollbar; } set { m_HorizontalScrollbar = value; } }
        public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }
        public ScrollbarVisibility horizontalScrollbarVisibility { get; set; }
        public ScrollbarVisibility verticalScrollbarVisibility { get; set; }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        public void StopMovement() { velocity = Vector2.zero; }

        RectTransform View { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }
        // How far the content can move on an axis: content size minus view size.
        float Hidden(int axis)
        {
            if (m_Content == null || View == null) return 0f;
            return axis == 0 ? m_Content.rect.width - View.rect.width : m_Content.rect.height - View.rect.height;
        }

        // Content anchored at the left: x 0 shows the start (0), x -hidden the end (1).
        public float horizontalNormalizedPosition
        {
            get { float h = Hidden(0); return h <= 0 || m_Content == null ? 0f : Mathf.Clamp01(-m_Content.anchoredPosition.x / h); }
            set { SetNormalized(0, value); }
        }
        // Content anchored at the top: y 0 shows the top (1), y hidden the bottom (0).
        public float verticalNormalizedPosition
        {
            get { float h = Hidden(1); return h <= 0 || m_Content == null ? 1f : Mathf.Clamp01(1f - m_Content.anchoredPosition.y / h); }
            set { SetNormalized(1, value); }
        }
        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalized(0, value.x); SetNormalized(1, value.y); }
        }

        void SetNormalized(int axis, float v)
        {
            if (m_Content == null) return;
            float h = Mathf.Max(0f, Hidden(axis));
            var p = m_Content.anchoredPosition;
            if (axis == 0) p.x = -h * v; else p.y = h * (1f - v);
            Move(p);
        }

        void Move(Vector2 p)
        {
            // Elastic clamps here exactly as Clamped does; Unity lets elastic content overshoot
            // while dragging and springs it back later.
            if (m_MovementType != MovementType.Unrestricted)
            {
                p.x = Mathf.Clamp(p.x, -Mathf.Max(0f, Hidden(0)), 0f);
                p.y = Mathf.Clamp(p.y, 0f, Mathf.Max(0f, Hidden(1)));
            }
            if (p == m_Content.anchoredPosition) return;
            m_Content.anchoredPosition = p;
            if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.value = horizontalNormalizedPosition;
            if (m_VerticalScrollbar != null) m_VerticalScrollbar.value = verticalNormalizedPosition;
            onValueChanged.Invoke(normalizedPosition);
        }

        public virtual void OnBeginDrag(PointerEventData eventData) { velocity = Vector2.zero; }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (m_Content == null || !IsActive()) return;
            var d = eventData.delta;
            if (!m_Horizontal) d.x = 0; if (!m_Vertical) d.y = 0;
            Move(m_Content.anchoredPosition + d);
            velocity = Time.deltaTime > 0 ? d / Time.deltaTime : Vector2.zero;
        }
        /// <summary>
        /// Unity keeps the velocity after a drag so the content coasts with inertia; this stub
        /// zeroes it.
        /// </summary>
        public virtual void OnEndDrag(PointerEventData eventData) { velocity = Vector2.zero; }
        /// <summary>
        /// Unity's ScrollRect applies inertia, elastic return and scrollbar updates here; in this
        /// stub it is empty, so content moves only while dragged or set.
        /// </summary>
        protected virtual void LateUpdate() { }
    }
}
