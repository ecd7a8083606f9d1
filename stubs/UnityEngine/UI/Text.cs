// Stand-in for the Unity engine: UnityEngine.UI.Text (no font rendering: glyph sizes are estimated from the font size).
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    /// <summary>
    /// Glyph metrics are estimated here rather than read from a font: a character at or above
    /// 0x2E80 is one font size wide, any other is half that, and every line is fontSize times
    /// LineHeightFactor times line spacing tall.
    /// </summary>
    public class Text : MaskableGraphic, ILayoutElement
    {
        private const float LineHeightFactor = 1.15f;
        private static readonly Regex s_RichTextTag = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");

        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private float m_LineSpacing = 1f;
        [TextArea(3, 10)]
        [SerializeField] protected string m_Text = string.Empty;

        public Font font
        {
            get { return m_Font; }
            set
            {
                if (m_Font == value)
                    return;
                m_Font = value;
                SetAllDirty();
            }
        }

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                string newText = value ?? string.Empty;
                if (m_Text == newText)
                    return;
                m_Text = newText;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set
            {
                if (m_FontSize == value)
                    return;
                m_FontSize = value;
                SetAllDirty();
            }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set
            {
                if (m_Alignment == value)
                    return;
                m_Alignment = value;
                SetVerticesDirty();
            }
        }

        public virtual void CalculateLayoutInputHorizontal()
        {
        }

        public virtual void CalculateLayoutInputVertical()
        {
        }

        public virtual float minWidth { get { return 0f; } }

        /// <summary>Width of the widest line, unwrapped.</summary>
        public virtual float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (List<int> line in Lines(0f))
                    widest = Mathf.Max(widest, LineWidth(line));
                return widest;
            }
        }

        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return 0f; } }

        /// <summary>Height of the lines when wrapped at the rect's width.</summary>
        public virtual float preferredHeight
        {
            get
            {
                if (string.IsNullOrEmpty(m_Text))
                    return 0f;
                return Lines(rectTransform.rect.width).Count * LineHeight;
            }
        }

        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }

        private float LineHeight
        {
            get { return m_FontSize * LineHeightFactor * m_LineSpacing; }
        }

        /// <summary>One quad a character of text (a zero-size one for line breaks and rich-text tags), in the order top-left, top-right, bottom-right, bottom-left.</summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            // Unity's Text draws nothing while its font is null, but this stub builds the mesh
            // whatever m_Font holds.
            if (string.IsNullOrEmpty(m_Text))
                return;
            Rect r = rectTransform.rect;
            Color32 c = color;
            List<List<int>> lines = Lines(r.width);
            float height = lines.Count * LineHeight;
            int vertical = (int)m_Alignment / 3;
            int horizontal = (int)m_Alignment % 3;
            float top = vertical == 0 ? r.yMax : vertical == 1 ? r.center.y + height * 0.5f : r.yMin + height;
            var positions = new Vector2[m_Text.Length];
            var widths = new float[m_Text.Length];
            for (int l = 0; l < lines.Count; l++)
            {
                float width = LineWidth(lines[l]);
                float x = horizontal == 0 ? r.xMin : horizontal == 1 ? r.center.x - width * 0.5f : r.xMax - width;
                float y = top - l * LineHeight;
                foreach (int i in lines[l])
                {
                    positions[i] = new Vector2(x, y);
                    widths[i] = CharWidth(i);
                    x += widths[i];
                }
            }
            bool[] hidden = HiddenChars();
            for (int i = 0; i < m_Text.Length; i++)
            {
                Vector2 p = positions[i];
                float w = widths[i];
                float h = m_Text[i] == '\n' || hidden[i] ? 0f : m_FontSize;
                int start = vh.currentVertCount;
                vh.AddVert(new Vector3(p.x, p.y), c, new Vector2(0f, 1f));
                vh.AddVert(new Vector3(p.x + w, p.y), c, new Vector2(1f, 1f));
                vh.AddVert(new Vector3(p.x + w, p.y - h), c, new Vector2(1f, 0f));
                vh.AddVert(new Vector3(p.x, p.y - h), c, new Vector2(0f, 0f));
                vh.AddTriangle(start, start + 1, start + 2);
                vh.AddTriangle(start + 2, start + 3, start);
            }
        }

        private float CharWidth(int index)
        {
            char ch = m_Text[index];
            if (ch == '\n')
                return 0f;
            return ch >= 0x2E80 ? m_FontSize : m_FontSize * 0.5f;
        }

        private float LineWidth(List<int> line)
        {
            bool[] hidden = HiddenChars();
            float width = 0f;
            foreach (int i in line)
            {
                if (!hidden[i])
                    width += CharWidth(i);
            }
            return width;
        }

        /// <summary>Characters of rich-text tags, which take no room when rich text is on.</summary>
        private bool[] HiddenChars()
        {
            var hidden = new bool[m_Text.Length];
            if (m_RichText)
            {
                foreach (Match m in s_RichTextTag.Matches(m_Text))
                {
                    for (int i = m.Index; i < m.Index + m.Length; i++)
                        hidden[i] = true;
                }
            }
            return hidden;
        }

        /// <summary>Character indices of each line; a line is broken at '\n' and, if wrapWidth > 0, before a character that would pass it.</summary>
        private List<List<int>> Lines(float wrapWidth)
        {
            bool[] hidden = HiddenChars();
            var lines = new List<List<int>>();
            var line = new List<int>();
            float width = 0f;
            for (int i = 0; i < m_Text.Length; i++)
            {
                float w = hidden[i] ? 0f : CharWidth(i);
                // This breaks mid-word before whichever character would pass the width, where
                // Unity's Text wraps at word boundaries.
                if (wrapWidth > 0f && line.Count > 0 && width + w > wrapWidth && m_Text[i] != '\n')
                {
                    lines.Add(line);
                    line = new List<int>();
                    width = 0f;
                }
                line.Add(i);
                width += w;
                if (m_Text[i] == '\n')
                {
                    lines.Add(line);
                    line = new List<int>();
                    width = 0f;
                }
            }
            lines.Add(line);
            return lines;
        }
    }
}
