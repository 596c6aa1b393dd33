// Stand-in for TextMeshPro (TMPro, pre-1.0): the uGUI text label. Nothing is drawn; the label keeps what
// the app sets (text, colour, alpha, font size, font, line spacing) in serialized fields, so clones keep them.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : MaskableGraphic
    {
        [SerializeField]
        private string m_text = string.Empty;
        [SerializeField]
        private float m_fontSize = 36f;
        [SerializeField]
        private TextMeshProFont m_fontAsset;
        [SerializeField]
        private float m_lineSpacing;

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public TextMeshProFont font
        {
            get { return m_fontAsset; }
            set { m_fontAsset = value; }
        }

        public float lineSpacing
        {
            get { return m_lineSpacing; }
            set { m_lineSpacing = value; }
        }

        // The alpha of the label's colour.
        public float alpha
        {
            get { return color.a; }
            set
            {
                Color c = color;
                c.a = value;
                color = c;
            }
        }
    }
}
