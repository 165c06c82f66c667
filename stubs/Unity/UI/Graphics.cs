// Stand-in for the Unity engine: UI graphics (Graphic, Text, Image, RawImage, mesh effects, masks) as state only, no drawing.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Graphics hold state only; changing color, text, sprite or texture rebuilds the quad mesh at
    /// once and runs each mesh modifier, such as Shadow or Outline, over it.
    /// </summary>
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum HorizontalWrapMode { Wrap, Overflow }

    public partial struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Color32 color;
        public Vector2 uv0;
        public Vector2 uv1;
        public Vector4 tangent;
    }
}

namespace UnityEngine.UI
{
    public partial class VertexHelper : IDisposable
    {
        readonly List<UIVertex> stream = new List<UIVertex>();
        public void Clear() { stream.Clear(); }
        public void AddUIVertexTriangleStream(List<UIVertex> verts) { stream.AddRange(verts); }
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(this.stream); }
        public void Dispose() { }
    }

    public interface IMeshModifier { void ModifyMesh(VertexHelper verts); }

    [RequireComponent(typeof(RectTransform))]
    public abstract partial class Graphic : UIBehaviour
    {
        static Material s_Default;
        public static Material defaultGraphicMaterial { get { return s_Default ?? (s_Default = new Material((Shader)null) { name = "Default UI Material" }); } }

        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { if (m_Color != value) { m_Color = value; SetVerticesDirty(); } } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }
        public virtual Material material { get { return m_Material != null ? m_Material : defaultMaterial; } set { m_Material = value; SetMaterialDirty(); } }
        public virtual Texture mainTexture { get { return Texture2D.whiteTexture; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        /// <summary>
        /// Sibling index here; Unity reports the canvas-wide draw depth, so values differ once
        /// graphics have different parents.
        /// </summary>
        public int depth { get { return transform.GetSiblingIndex(); } }

        // Rebuilt at once instead of at the canvas update; the vertices are kept for inspection.
        public VertexHelper vertices { get; private set; }
        public virtual void SetAllDirty() { SetVerticesDirty(); SetMaterialDirty(); }
        /// <summary>
        /// Empty here; Unity queues the material for rebuild at the next canvas update.
        /// </summary>
        public virtual void SetMaterialDirty() { }
        public virtual void SetVerticesDirty()
        {
            if (vertices == null) vertices = new VertexHelper();
            OnPopulateMesh(vertices);
            foreach (var m in GetComponents<IMeshModifier>()) m.ModifyMesh(vertices);
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            var rt = rectTransform;
            if (rt == null) return;
            var r = rt.rect;
            UIVertex a = new UIVertex { color = color }, b = a, c = a, d = a;
            a.position = new Vector3(r.xMin, r.yMin); b.position = new Vector3(r.xMin, r.yMax);
            c.position = new Vector3(r.xMax, r.yMax); d.position = new Vector3(r.xMax, r.yMin);
            a.uv0 = new Vector2(0, 0); b.uv0 = new Vector2(0, 1); c.uv0 = new Vector2(1, 1); d.uv0 = new Vector2(1, 0);
            vh.AddUIVertexTriangleStream(new List<UIVertex> { a, b, c, c, d, a });
        }

        public virtual void SetNativeSize() { }

        protected void SetSize(float w, float h)
        {
            var rt = rectTransform;
            if (rt != null) rt.sizeDelta = new Vector2(w, h);
        }
    }

    public abstract partial class MaskableGraphic : Graphic
    {
    }

    public partial class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; SetAllDirty(); } }
        public Sprite overrideSprite { get; set; }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        /// <summary>
        /// Clamped as in Unity, but unlike Unity the vertices are not marked dirty.
        /// </summary>
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public override Texture mainTexture
        {
            get { var s = overrideSprite != null ? overrideSprite : sprite; return s != null && s.texture != null ? s.texture : base.mainTexture; }
        }
        /// <summary>
        /// Uses the sprite's pixel size as is; Unity divides it by the sprite's pixels per unit
        /// relative to the canvas reference.
        /// </summary>
        public override void SetNativeSize()
        {
            var s = overrideSprite != null ? overrideSprite : sprite;
            if (s != null) SetSize(s.rect.width, s.rect.height);
        }
    }

    public partial class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get { return m_Texture; } set { m_Texture = value; SetAllDirty(); } }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
        public override Texture mainTexture { get { return m_Texture != null ? m_Texture : base.mainTexture; } }
        public override void SetNativeSize()
        {
            if (m_Texture != null) SetSize(m_Texture.width * uvRect.width, m_Texture.height * uvRect.height);
        }
    }

    public partial class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        public virtual string text { get { return m_Text; } set { value = value ?? ""; if (m_Text != value) { m_Text = value; SetVerticesDirty(); } } }
        public Font font { get; set; }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public TextAnchor alignment { get; set; }
        public bool supportRichText { get; set; } = true;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public override Texture mainTexture { get { return base.mainTexture; } }

        // Sizes are estimated: a narrow (ASCII) character is half the font size wide, any other a full size.
        static readonly Regex Tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");
        string Plain { get { return supportRichText ? Tags.Replace(m_Text, "") : m_Text; } }
        float Width(string line) { float w = 0; foreach (var ch in line) w += ch < 0x100 || (ch >= 0xFF61 && ch <= 0xFF9F) ? fontSize * 0.5f : fontSize; return w; }
        public virtual float preferredWidth
        {
            get { float w = 0; foreach (var l in Plain.Split('\n')) w = Mathf.Max(w, Width(l)); return w; }
        }
        /// <summary>
        /// Unity measures real glyphs and wraps at words; here each line takes ceil(width / rect
        /// width) rows, so 30 ASCII characters at size 14 are 210 wide and in a 100-wide rect give
        /// 3 rows, 42 high.
        /// </summary>
        public virtual float preferredHeight
        {
            get
            {
                var rt = rectTransform;
                float limit = horizontalOverflow == HorizontalWrapMode.Wrap && rt != null ? rt.rect.width : 0f;
                int lines = 0;
                foreach (var l in Plain.Split('\n'))
                    lines += limit > 0 ? Mathf.Max(1, Mathf.CeilToInt(Width(l) / limit)) : 1;
                return lines * fontSize;
            }
        }
    }

    public abstract partial class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        Graphic g;
        protected Graphic graphic { get { if (g == null) g = GetComponent<Graphic>(); return g; } }
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public partial class Shadow : BaseMeshEffect
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);
        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; if (graphic != null) graphic.SetVerticesDirty(); } }
        /// <summary>
        /// Unlike effectColor and Unity, setting this does not rebuild the graphic's vertices.
        /// </summary>
        public Vector2 effectDistance { get { return m_EffectDistance; } set { m_EffectDistance = value; } }
        public bool useGraphicAlpha { get; set; } = true;
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            var all = new List<UIVertex>();
            foreach (var (dx, dy) in Offsets())
                foreach (var v0 in verts)
                {
                    var v = v0; v.position += new Vector3(dx, dy);
                    Color32 c = m_EffectColor; if (useGraphicAlpha) c.a = (byte)(c.a * v0.color.a / 255);
                    v.color = c; all.Add(v);
                }
            all.AddRange(verts);
            vh.Clear();
            vh.AddUIVertexTriangleStream(all);
        }
        protected virtual IEnumerable<(float, float)> Offsets() { yield return (m_EffectDistance.x, m_EffectDistance.y); }
    }

    public partial class Outline : Shadow
    {
        protected override IEnumerable<(float, float)> Offsets()
        {
            var d = effectDistance;
            yield return (d.x, d.y); yield return (d.x, -d.y); yield return (-d.x, d.y); yield return (-d.x, -d.y);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public partial class Mask : UIBehaviour
    {
        public bool showMaskGraphic { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    [RequireComponent(typeof(RectTransform))]
    public partial class RectMask2D : UIBehaviour { }
}
