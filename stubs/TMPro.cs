// Stand-in for the TextMesh Pro package (namespace TMPro). Covers what the game calls: TMP_Text
// (text, color, faceColor) and the UI text component TextMeshProUGUI. No text is laid out or
// drawn; the components keep the strings and colours that the code and the host read back.

using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// A text label. The game finds it as TMP_Text (GetComponent&lt;TMP_Text&gt;() also returns a
    /// TextMeshProUGUI) and sets its text; the damage pop-up also sets its colours.
    /// </summary>
    public class TMP_Text : MonoBehaviour
    {
        /// <summary>The string shown. A new label holds the empty string.</summary>
        public string text { get; set; } = "";

        /// <summary>The vertex colour of the text (white by default); alpha is opacity.</summary>
        public Color color { get; set; } = Color.white;

        /// <summary>
        /// The tint of the letters' face, applied on top of <see cref="color"/> (white by default).
        /// TextMesh Pro stores it as a 32-bit colour; here it keeps the Color it is given.
        /// </summary>
        public Color faceColor { get; set; } = Color.white;
    }

    /// <summary>The text component used on UI canvases.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
