// Stand-in of Unity's engine: TextMesh Pro text components, without drawing.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Left,
        Center
    }

    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public float fontSize = 36;
        public TextAlignmentOptions alignment;
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
