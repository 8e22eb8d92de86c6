// Stand-in for TextMesh Pro (TMPro): UI text components that keep their text, font size and colour.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public float fontSize { get; set; } = 36f;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
