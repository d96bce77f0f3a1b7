// Feedback in the scenes: a help icon in the main UI whose tooltip HoverOver shows while the
// pointer is over it (the UI canvas is in screen pixels: the icon sits in the top right corner).
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScenes
{
    /// <summary>Built with the rest of the UI, so it lives on with it (a later Town's copy is destroyed).</summary>
    static void BuildHelpIcon(Transform mainUI)
    {
        GameObject icon = Ui("HelpIcon", mainUI);
        icon.transform.position = new Vector2(1860, 1020);
        ((RectTransform)icon.transform).sizeDelta = new Vector2(60, 60);
        icon.AddComponent<Image>();
        GameObject tooltip = Text("HelpTooltip", icon.transform, "Hold Tab to see the key bindings", false).gameObject;
        Set(icon.AddComponent<HoverOver>(), "objectToShow", tooltip);
    }
}
