// Stand-in for Unity's UI package (UnityEngine.UI) and for UnityEngine.Canvas. Covers what the
// game calls: Image (sprite, color, rectTransform), Slider (maxValue, value kept between 0 and
// it), and the components the game only adds by type (Button, CanvasScaler, GraphicRaycaster,
// Canvas). Nothing is drawn and no layout is computed; the components keep the state that the
// code and the host read back.

namespace UnityEngine
{
    /// <summary>
    /// The root of a UI hierarchy. The game only names it in <c>typeof(Canvas)</c> when it builds
    /// a canvas object; it has no members here.
    /// </summary>
    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    /// <summary>A UI picture: the sprite shown and its tint.</summary>
    public class Image : MonoBehaviour
    {
        /// <summary>The picture shown; null shows a plain rectangle in the tint.</summary>
        public Sprite sprite { get; set; }

        /// <summary>The tint; white (the default) leaves the sprite as it is. Alpha is opacity.</summary>
        public Color color { get; set; } = Color.white;

        /// <summary>
        /// The object's RectTransform. UI objects get one when the host builds them; on an object
        /// that only has a plain Transform this is null.
        /// </summary>
        public RectTransform rectTransform => transform as RectTransform;
    }

    /// <summary>
    /// A bar with a value between 0 and maxValue (default 1). The value is kept within the
    /// range: setting it outside stores the nearer end, and moving the end below the value pulls
    /// the value with it.
    /// </summary>
    public class Slider : MonoBehaviour
    {
        float maxValueField = 1f;
        float valueField;

        public float maxValue
        {
            get => maxValueField;
            set { maxValueField = value; valueField = Clamp(valueField); }
        }

        public float value
        {
            get => valueField;
            set => valueField = Clamp(value);
        }

        float Clamp(float v) => float.IsNaN(v) ? 0f : Mathf.Clamp(v, 0f, maxValueField);
    }

    /// <summary>
    /// A clickable UI element. The game adds it by type only and no script subscribes to a click;
    /// the host's <c>click</c> command calls the target method itself.
    /// </summary>
    public class Button : MonoBehaviour
    {
    }

    /// <summary>Scales a canvas to the screen. Added by type only; nothing is scaled here.</summary>
    public class CanvasScaler : MonoBehaviour
    {
    }

    /// <summary>Finds UI elements under the pointer. Added by type only; the host delivers pointer events.</summary>
    public class GraphicRaycaster : MonoBehaviour
    {
    }
}
