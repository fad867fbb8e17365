// Stand-in for Unity's UI (UnityEngine.UI, with RectTransform, Canvas, CanvasRenderer, UIVertex and Sprite of UnityEngine): components that hold their values and raise their events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum HorizontalWrapMode { Wrap, Overflow }

    /// <summary>
    /// The rect is worked out from the anchors, sizeDelta and pivot and the parent's rect.
    /// anchoredPosition is the pivot's place relative to the anchors, kept in localPosition; a change
    /// that resizes a rect keeps the anchoredPosition of the rects below it, as Unity does.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_SizeDelta = new Vector2(100f, 100f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            RectTransform r = t as RectTransform;
            if (r == null) return;
            m_AnchorMin = r.m_AnchorMin;
            m_AnchorMax = r.m_AnchorMax;
            m_SizeDelta = r.m_SizeDelta;
            m_Pivot = r.m_Pivot;
        }

        Vector2 Size()
        {
            RectTransform p = parent as RectTransform;
            Vector2 ps = p == null ? new Vector2(0f, 0f) : p.Size();
            return new Vector2(ps.x * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x,
                ps.y * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y);
        }

        public Rect rect
        {
            get
            {
                Vector2 s = Size();
                return new Rect(-m_Pivot.x * s.x, -m_Pivot.y * s.y, s.x, s.y);
            }
        }

        // The point of the parent's rect, in the parent's local space, that anchoredPosition is measured from.
        Vector2 AnchorReference()
        {
            RectTransform p = parent as RectTransform;
            if (p == null) return new Vector2(0f, 0f);
            Rect r = p.rect;
            float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
            float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
            return new Vector2(r.x + r.width * ax, r.y + r.height * ay);
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector3 l = localPosition;
                Vector2 a = AnchorReference();
                return new Vector2(l.x - a.x, l.y - a.y);
            }
            set
            {
                Vector2 a = AnchorReference();
                localPosition = new Vector3(a.x + value.x, a.y + value.y, localPosition.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get
            {
                Vector2 p = anchoredPosition;
                return new Vector3(p.x, p.y, localPosition.z);
            }
            set
            {
                Vector2 a = AnchorReference();
                localPosition = new Vector3(a.x + value.x, a.y + value.y, value.z);
            }
        }

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { Relayout(() => m_AnchorMin = value); }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { Relayout(() => m_AnchorMax = value); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { Relayout(() => m_SizeDelta = value); }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { Relayout(() => m_Pivot = value); }
        }

        /// <summary>The lower left corner relative to the lower left anchor.</summary>
        public Vector2 offsetMin
        {
            get
            {
                Vector2 p = anchoredPosition;
                return new Vector2(p.x - m_SizeDelta.x * m_Pivot.x, p.y - m_SizeDelta.y * m_Pivot.y);
            }
            set
            {
                Vector2 o = offsetMin;
                Vector2 d = new Vector2(value.x - o.x, value.y - o.y);
                Vector2 p = anchoredPosition;
                Relayout(() => m_SizeDelta = new Vector2(m_SizeDelta.x - d.x, m_SizeDelta.y - d.y));
                anchoredPosition = new Vector2(p.x + d.x * (1f - m_Pivot.x), p.y + d.y * (1f - m_Pivot.y));
            }
        }

        /// <summary>The upper right corner relative to the upper right anchor.</summary>
        public Vector2 offsetMax
        {
            get
            {
                Vector2 p = anchoredPosition;
                return new Vector2(p.x + m_SizeDelta.x * (1f - m_Pivot.x), p.y + m_SizeDelta.y * (1f - m_Pivot.y));
            }
            set
            {
                Vector2 o = offsetMax;
                Vector2 d = new Vector2(value.x - o.x, value.y - o.y);
                Vector2 p = anchoredPosition;
                Relayout(() => m_SizeDelta = new Vector2(m_SizeDelta.x + d.x, m_SizeDelta.y + d.y));
                anchoredPosition = new Vector2(p.x + d.x * m_Pivot.x, p.y + d.y * m_Pivot.y);
            }
        }

        /// <summary>Lower left, upper left, upper right, lower right, in world space.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0f));
        }

        // Applies a change of anchors, size or pivot, then puts this rect and those below it back at their anchoredPosition.
        void Relayout(Action change)
        {
            List<KeyValuePair<RectTransform, Vector2>> kept = new List<KeyValuePair<RectTransform, Vector2>>();
            Keep(this, kept);
            change();
            foreach (KeyValuePair<RectTransform, Vector2> k in kept)
            {
                k.Key.anchoredPosition = k.Value;
                foreach (Graphic g in k.Key.GetComponents<Graphic>()) g.SetVerticesDirty();
            }
        }

        static void Keep(RectTransform t, List<KeyValuePair<RectTransform, Vector2>> kept)
        {
            kept.Add(new KeyValuePair<RectTransform, Vector2>(t, t.anchoredPosition));
            foreach (Transform c in t.children)
                if (c is RectTransform r) Keep(r, kept);
        }
    }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }

        /// <summary>The camera GraphicRaycaster casts from.</summary>
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasRenderer : Component
    {
        /// <summary>A culled graphic is not drawn and GraphicRaycaster does not hit it.</summary>
        public bool cull { get; set; }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0;
        public Vector2 uv1;

        public static UIVertex simpleVert
        {
            get
            {
                return new UIVertex
                {
                    position = Vector3.zero,
                    normal = new Vector3(0f, 0f, -1f),
                    tangent = new Vector4(1f, 0f, 0f, -1f),
                    color = new Color32(255, 255, 255, 255),
                    uv0 = new Vector2(0f, 0f),
                    uv1 = new Vector2(0f, 0f)
                };
            }
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }
}

namespace UnityEngine.UI
{
    public interface IMaterialModifier
    {
        Material GetModifiedMaterial(Material baseMaterial);
    }

    /// <summary>The vertices and triangles of one graphic while its mesh is built.</summary>
    public sealed class VertexHelper
    {
        readonly List<UIVertex> m_Vertices = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public int currentVertCount { get { return m_Vertices.Count; } }

        public void Clear()
        {
            m_Vertices.Clear();
            m_Indices.Clear();
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_Vertices[i]; }

        public void AddVert(UIVertex v) { m_Vertices.Add(v); }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        /// <summary>One vertex per triangle corner, in triangle order.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_Indices) stream.Add(m_Vertices[i]);
        }

        /// <summary>Adds the vertices, every three of them a triangle.</summary>
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            int start = m_Vertices.Count;
            m_Vertices.AddRange(verts);
            for (int i = 0; i < verts.Count; i++) m_Indices.Add(start + i);
        }

        internal void CopyTo(List<UIVertex> vertices, List<int> indices)
        {
            vertices.Clear();
            vertices.AddRange(m_Vertices);
            indices.Clear();
            indices.AddRange(m_Indices);
        }
    }

    /// <summary>Changes a graphic's mesh: Graphic hands each one on its object the mesh when it rebuilds.</summary>
    public abstract class BaseMeshEffect : UIBehaviour
    {
        protected override void OnEnable()
        {
            Graphic g = GetComponent<Graphic>();
            if (g != null) g.SetVerticesDirty();
        }

        protected override void OnDisable()
        {
            Graphic g = GetComponent<Graphic>();
            if (g != null) g.SetVerticesDirty();
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    /// <summary>
    /// A change marks the mesh dirty; it is rebuilt in LateUpdate, where Unity updates its canvases
    /// after the scripts' LateUpdate: the quad of the RectTransform's rect, then every BaseMeshEffect
    /// on the object (enabled or not, as in Unity) gets it through ModifyMesh. The result stays in
    /// vertices and indices, in the RectTransform's local space.
    /// </summary>
    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        Material m_Material;
        bool m_RaycastTarget = true;
        bool m_VerticesDirty = true;

        internal List<UIVertex> vertices = new List<UIVertex>();
        internal List<int> indices = new List<int>();

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color.r == value.r && m_Color.g == value.g && m_Color.b == value.b && m_Color.a == value.a) return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        /// <summary>Null until one is set; no default canvas material exists here.</summary>
        public virtual Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        /// <summary>The material after every IMaterialModifier on the object has had its say.</summary>
        public virtual Material materialForRendering
        {
            get
            {
                Material m = material;
                foreach (IMaterialModifier modifier in GetComponents<IMaterialModifier>()) m = modifier.GetModifiedMaterial(m);
                return m;
            }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer cr = GetComponent<CanvasRenderer>();
                return cr != null ? cr : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        // A Graphic brings its CanvasRenderer, as Unity's RequireComponent does.
        protected override void Awake()
        {
            if (GetComponent<CanvasRenderer>() == null) gameObject.AddComponent<CanvasRenderer>();
        }

        protected override void OnEnable() { SetAllDirty(); }

        public virtual void SetAllDirty() { SetVerticesDirty(); }

        public virtual void SetVerticesDirty() { m_VerticesDirty = true; }

        void LateUpdate()
        {
            if (m_VerticesDirty) Rebuild();
        }

        internal void Rebuild()
        {
            m_VerticesDirty = false;
            VertexHelper vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>()) effect.ModifyMesh(vh);
            vh.CopyTo(vertices, indices);
        }

        // The rect as one quad: lower left, upper left, upper right, lower right; triangles 0-1-2 and 2-3-0.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            RectTransform rt = rectTransform;
            Rect r = rt != null ? rt.rect : new Rect(0f, 0f, 0f, 0f);
            Color32 c = new Color32(ToByte(m_Color.r), ToByte(m_Color.g), ToByte(m_Color.b), ToByte(m_Color.a));
            vh.Clear();
            vh.AddVert(Vertex(r.x, r.y, c, 0f, 0f));
            vh.AddVert(Vertex(r.x, r.y + r.height, c, 0f, 1f));
            vh.AddVert(Vertex(r.x + r.width, r.y + r.height, c, 1f, 1f));
            vh.AddVert(Vertex(r.x + r.width, r.y, c, 1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        static UIVertex Vertex(float x, float y, Color32 c, float u, float v)
        {
            UIVertex vert = UIVertex.simpleVert;
            vert.position = new Vector3(x, y, 0f);
            vert.color = c;
            vert.uv0 = new Vector2(u, v);
            return vert;
        }

        static byte ToByte(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }
    }

    public class Text : Graphic
    {
        string m_Text = "";
        int m_FontSize = 14;
        HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;

        /// <summary>Never null: setting null gives "".</summary>
        public virtual string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (m_Text == v) return;
                m_Text = v;
                SetVerticesDirty();
            }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set
            {
                if (m_FontSize == value) return;
                m_FontSize = value;
                SetVerticesDirty();
            }
        }

        public HorizontalWrapMode horizontalOverflow
        {
            get { return m_HorizontalOverflow; }
            set
            {
                if (m_HorizontalOverflow == value) return;
                m_HorizontalOverflow = value;
                SetVerticesDirty();
            }
        }
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced }

        Sprite m_Sprite;
        Type m_Type = Type.Simple;
        float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite == value) return;
                m_Sprite = value;
                SetAllDirty();
            }
        }

        public Type type
        {
            get { return m_Type; }
            set
            {
                if (m_Type == value) return;
                m_Type = value;
                SetVerticesDirty();
            }
        }

        /// <summary>Kept between 0 and 1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_FillAmount == v) return;
                m_FillAmount = v;
                SetVerticesDirty();
            }
        }
    }

    public class RawImage : Graphic
    {
        Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture == value) return;
                m_Texture = value;
                SetVerticesDirty();
            }
        }
    }

    public class Selectable : UIBehaviour
    {
        bool m_Interactable = true;

        /// <summary>Taken from the object's own Graphic in Awake when none is set, as Unity does.</summary>
        public Graphic targetGraphic { get; set; }

        public Image image
        {
            get { return targetGraphic as Image; }
            set { targetGraphic = value; }
        }

        protected override void Awake()
        {
            if (targetGraphic == null) targetGraphic = GetComponent<Graphic>();
        }

        public virtual bool IsInteractable() { return m_Interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        /// <summary>Raises onClick when the button is enabled on an active object and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    /// <summary>Left to right. A drag (from ExecuteEvents.dragHandler) sets the value from where the pointer falls on the slider's rect.</summary>
    public class Slider : Selectable, IDragHandler
    {
        float m_MinValue = 0f;
        float m_MaxValue = 1f;
        float m_Value;

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                if (m_MaxValue == value) return;
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        /// <summary>Kept between 0 and maxValue.</summary>
        public virtual float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        public float normalizedValue
        {
            get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.Clamp01((m_Value - m_MinValue) / (m_MaxValue - m_MinValue)); }
            set { this.value = m_MinValue + (m_MaxValue - m_MinValue) * Mathf.Clamp01(value); }
        }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == v) return;
            m_Value = v;
        }

        // An event without a camera, as here, takes the pointer position as a world x, y looked at
        // along +z (from z - 100), as Unity does; the point where that line meets the slider's plane
        // gives the value.
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            RectTransform area = transform as RectTransform;
            if (area == null) return;
            Rect r = area.rect;
            if (r.width <= 0f) return;
            Vector3 origin = new Vector3(eventData.position.x, eventData.position.y, -100f);
            Vector3 normal = area.rotation * new Vector3(0f, 0f, -1f);
            float facing = Vector3.Dot(Vector3.forward, normal);
            if (Mathf.Approximately(facing, 0f)) return;
            float distance = Vector3.Dot(area.position - origin, normal) / facing;
            if (distance <= 0f) return;
            Vector3 local = area.InverseTransformPoint(origin + Vector3.forward * distance);
            normalizedValue = Mathf.Clamp01((local.x - r.x) / r.width);
        }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }

        float m_Value;
        float m_Size = 0.2f;
        ScrollEvent m_OnValueChanged = new ScrollEvent();

        public ScrollEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>Kept between 0 and 1; onValueChanged is raised when it changes.</summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_Value == v) return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        /// <summary>The handle's share of the bar, 0 to 1.</summary>
        public float size
        {
            get { return m_Size; }
            set { m_Size = Mathf.Clamp01(value); }
        }
    }

    /// <summary>
    /// The view is the ScrollRect's own RectTransform, with content a child of it. Normalized
    /// positions are 0 at the left and bottom, 1 at the right and top. Moving the content (through
    /// a normalized position, the vertical scrollbar or by setting its RectTransform) raises
    /// onValueChanged in the ScrollRect's LateUpdate, as Unity does, and updates the scrollbar.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        struct State
        {
            public float viewMinX, viewSizeX, contentMinX, contentSizeX;
            public float viewMinY, viewSizeY, contentMinY, contentSizeY;
        }

        RectTransform m_Content;
        Scrollbar m_VerticalScrollbar;
        ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        State m_Prev;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public Scrollbar verticalScrollbar
        {
            get { return m_VerticalScrollbar; }
            set
            {
                if (m_VerticalScrollbar != null) m_VerticalScrollbar.onValueChanged.RemoveListener(SetVerticalNormalizedPosition);
                m_VerticalScrollbar = value;
                if (m_VerticalScrollbar != null && IsActive()) m_VerticalScrollbar.onValueChanged.AddEngineListener(SetVerticalNormalizedPosition);
            }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        protected override void OnEnable()
        {
            if (m_VerticalScrollbar != null) m_VerticalScrollbar.onValueChanged.AddEngineListener(SetVerticalNormalizedPosition);
        }

        protected override void OnDisable()
        {
            if (m_VerticalScrollbar != null) m_VerticalScrollbar.onValueChanged.RemoveListener(SetVerticalNormalizedPosition);
        }

        void SetVerticalNormalizedPosition(float value) { SetNormalizedPosition(value, 1); }

        RectTransform viewRect { get { return transform as RectTransform; } }

        // Where the view and the content start along each axis, and their sizes, in the view's local
        // space; content smaller than the view counts as the view's size, grown about its pivot.
        State Measure()
        {
            State s = new State();
            RectTransform view = viewRect;
            if (view == null) return s;
            Rect v = view.rect;
            s.viewMinX = v.x;
            s.viewSizeX = v.width;
            s.viewMinY = v.y;
            s.viewSizeY = v.height;
            if (m_Content == null) return s;
            Rect c = m_Content.rect;
            Vector3 a = view.InverseTransformPoint(m_Content.TransformPoint(new Vector3(c.x, c.y, 0f)));
            Vector3 b = view.InverseTransformPoint(m_Content.TransformPoint(new Vector3(c.x + c.width, c.y + c.height, 0f)));
            s.contentMinX = Mathf.Min(a.x, b.x);
            s.contentSizeX = Mathf.Abs(b.x - a.x);
            s.contentMinY = Mathf.Min(a.y, b.y);
            s.contentSizeY = Mathf.Abs(b.y - a.y);
            Vector2 pivot = m_Content.pivot;
            if (s.contentSizeX < s.viewSizeX)
            {
                s.contentMinX -= (s.viewSizeX - s.contentSizeX) * pivot.x;
                s.contentSizeX = s.viewSizeX;
            }
            if (s.contentSizeY < s.viewSizeY)
            {
                s.contentMinY -= (s.viewSizeY - s.contentSizeY) * pivot.y;
                s.contentSizeY = s.viewSizeY;
            }
            return s;
        }

        static void Axis(State s, int axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize)
        {
            viewMin = axis == 0 ? s.viewMinX : s.viewMinY;
            viewSize = axis == 0 ? s.viewSizeX : s.viewSizeY;
            contentMin = axis == 0 ? s.contentMinX : s.contentMinY;
            contentSize = axis == 0 ? s.contentSizeX : s.contentSizeY;
        }

        float GetNormalizedPosition(int axis)
        {
            float viewMin, viewSize, contentMin, contentSize;
            Axis(Measure(), axis, out viewMin, out viewSize, out contentMin, out contentSize);
            if (contentSize <= viewSize || Mathf.Approximately(contentSize, viewSize))
                return viewMin > contentMin ? 1f : 0f;
            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null) return;
            float viewMin, viewSize, contentMin, contentSize;
            Axis(Measure(), axis, out viewMin, out viewSize, out contentMin, out contentSize);
            float wantedMin = viewMin - value * (contentSize - viewSize);
            Vector3 local = m_Content.localPosition;
            float now = axis == 0 ? local.x : local.y;
            float moved = now + wantedMin - contentMin;
            if (Mathf.Abs(now - moved) <= 0.01f) return;
            if (axis == 0) local.x = moved;
            else local.y = moved;
            m_Content.localPosition = local;
        }

        void LateUpdate()
        {
            if (m_Content == null) return;
            State now = Measure();
            if (now.Equals(m_Prev)) return;
            if (m_VerticalScrollbar != null)
            {
                m_VerticalScrollbar.size = now.contentSizeY > 0f ? Mathf.Clamp01(now.viewSizeY / now.contentSizeY) : 1f;
                m_VerticalScrollbar.value = verticalNormalizedPosition;
            }
            m_OnValueChanged.Invoke(normalizedPosition);
            m_Prev = now;
        }
    }

    public class InputField : Selectable
    {
        string m_Text = "";

        /// <summary>Never null.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (m_Text == v) return;
                m_Text = v;
            }
        }
    }

    /// <summary>
    /// Finds the graphics of its canvas under a screen point: the ray goes from the canvas's
    /// worldCamera (or Camera.main) through the point. A graphic is hit when it is active, a
    /// raycastTarget, not culled, faces away from the camera, and the point on its plane lies in
    /// its rect. The one drawn last (lowest in the hierarchy) comes first.
    /// </summary>
    public class GraphicRaycaster : UIBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas canvas = GetComponent<Canvas>();
            Camera cam = canvas != null && canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
            if (cam == null) return;
            Transform eye = cam.transform;
            float tanHalf = Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            float nx = 2f * eventData.position.x / Screen.width - 1f;
            float ny = 2f * eventData.position.y / Screen.height - 1f;
            Vector3 dir = eye.forward + eye.right * (nx * tanHalf * cam.aspect) + eye.up * (ny * tanHalf);
            Ray ray = new Ray(eye.position, dir);

            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                RectTransform rt = g.rectTransform;
                if (rt == null || !g.IsActive() || !g.raycastTarget || g.canvasRenderer.cull) continue;
                Vector3 facing = rt.forward;
                if (Vector3.Dot(eye.forward, facing) <= 0f) continue;
                float along = Vector3.Dot(facing, ray.direction);
                if (Mathf.Approximately(along, 0f)) continue;
                float distance = Vector3.Dot(facing, rt.position - ray.origin) / along;
                if (distance < 0f) continue;
                Vector3 point = ray.origin + ray.direction * distance;
                Vector3 local = rt.InverseTransformPoint(point);
                Rect r = rt.rect;
                if (local.x < r.x || local.x > r.x + r.width || local.y < r.y || local.y > r.y + r.height) continue;
                resultAppendList.Add(new RaycastResult { gameObject = g.gameObject, distance = distance, worldPosition = point });
            }
        }
    }
}
