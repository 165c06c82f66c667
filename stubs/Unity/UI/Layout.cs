// Stand-in for the Unity engine: UI layout and canvas components (layout groups, fitters, CanvasScaler, GraphicRaycaster) as state only.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [Serializable]
    public partial class RectOffset
    {
        /// <summary>
        /// Layout and scaler components only hold settings with Unity's defaults; GraphicRaycaster
        /// tests the pointer against each active raycast-target graphic's rect in that graphic's
        /// local space.
        /// </summary>
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int left, right, top, bottom;
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }
}

namespace UnityEngine.UI
{
    public partial class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout { get; set; }
        public float minWidth { get; set; } = -1;
        public float minHeight { get; set; } = -1;
        public float preferredWidth { get; set; } = -1;
        public float preferredHeight { get; set; } = -1;
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract partial class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
    }

    public abstract partial class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public partial class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public partial class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public partial class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
    }

    public partial class ContentSizeFitter : UIBehaviour { }

    public partial class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
        public ScaleMode uiScaleMode { get; set; }
        public ScreenMatchMode screenMatchMode { get; set; }
        public float matchWidthOrHeight { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }

    // Hits the raycast-target graphics of its canvas whose rects hold the screen point, front-most first.
    public partial class GraphicRaycaster : BaseRaycaster
    {
        public override Camera eventCamera
        {
            get { var c = GetComponent<Canvas>(); return c == null || c.renderMode == RenderMode.ScreenSpaceOverlay ? null : (c.worldCamera != null ? c.worldCamera : Camera.main); }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var cam = eventCamera;
            var found = new List<Graphic>();
            foreach (var g in GetComponentsInChildren<Graphic>())
            {
                if (!g.raycastTarget || !g.IsActive()) continue;
                var rt = g.rectTransform;
                if (rt == null) continue;
                Vector3 p = cam != null ? cam.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 0f)) : (Vector3)eventData.position;
                Vector3 local = rt.InverseTransformPoint(p);
                if (rt.rect.Contains(new Vector2(local.x, local.y))) found.Add(g);
            }
            // Later in the hierarchy draws on top, so it is hit first.
            found.Reverse();
            // Unity sorts hits by draw depth and can drop those behind blocking objects; here the
            // order is reversed hierarchy and depth is the sibling index.
            foreach (var g in found)
                resultAppendList.Add(new RaycastResult { gameObject = g.gameObject, module = this, screenPosition = eventData.position, index = resultAppendList.Count, depth = g.depth });
        }
    }
}
