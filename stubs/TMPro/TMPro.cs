// Stand-in for TextMesh Pro (TMPro): the text components and the input validator base that the scripts use;
// nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { Center }

    public class TextMeshProUGUI : Component
    {
        public string text { get; set; } = "";

        public override string ToString() => $"\"{text}\"";
    }

    public class TextMeshPro : Component
    {
        public string text { get; set; }
        public float fontSize { get; set; }
        public TextAlignmentOptions alignment { get; set; }
        public Color32 color { get; set; }

        public override string ToString() => $"\"{text}\" size {fontSize} {alignment} {color}";
    }

    /// <summary>An input field passes each typed character through its validator and keeps the text and caret it leaves.</summary>
    public abstract class TMP_InputValidator
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
