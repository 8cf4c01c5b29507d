// Stands in for the engine's UI graphics: Graphic, MaskableGraphic, Text and Image (state only, nothing is drawn).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex { }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        // The vertices a renderer would draw; nothing renders here, so nothing asks for them.
        protected virtual void OnFillVBO(List<UIVertex> vbo) { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_FontSize = 14;

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        // No font metrics headless: an average glyph is taken as half the font size wide.
        public float preferredWidth { get { return m_Text.Length * m_FontSize * 0.5f; } }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        // Sizes the rect to the sprite's pixel size.
        public void SetNativeSize()
        {
            if (m_Sprite == null) return;
            var r = m_Sprite.rect;
            rectTransform.sizeDelta = new Vector2(r.width, r.height);
        }
    }
}
