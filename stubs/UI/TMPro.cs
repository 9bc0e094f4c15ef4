// Stand-in for TextMesh Pro: texts with their size, colour and font as plain state.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro {
    public enum TextAlignmentOptions { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public abstract class TMP_Asset : ScriptableObject { }

    public class TMP_FontAsset : TMP_Asset { }

    public abstract class TMP_Text : MaskableGraphic {
        public string text { get; set; } = "";
        public float fontSize { get; set; } = 36;
        public Color32 faceColor { get; set; } = new Color32(255, 255, 255, 255);
        public TextAlignmentOptions alignment { get; set; }
        public TMP_FontAsset font { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
