// Stands in for the engine's canvas and layout components: Canvas, CanvasGroup, LayoutElement, HorizontalLayoutGroup, RectOffset, ContentSizeFitter (state only, no layout pass).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private float m_PlaneDistance = 100f;
        [SerializeField] private Camera m_Camera;

        public float planeDistance { get { return m_PlaneDistance; } set { m_PlaneDistance = value; } }
        public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
    }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;

        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }
}

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        [SerializeField] private float m_MinHeight = -1f;

        public float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
    }

    public class HorizontalLayoutGroup : UIBehaviour
    {
        [SerializeField] private RectOffset m_Padding = new RectOffset();

        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
    }

    /// <summary>
    /// In the engine a ContentSizeFitter resizes its RectTransform to the layout's preferred size;
    /// here the empty body leaves every size as it was set.
    /// </summary>
    public class ContentSizeFitter : UIBehaviour { }
}
