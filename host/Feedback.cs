// Feedback in the scenes: a help icon in the main UI whose tooltip HoverOver shows while the
// pointer is over it (the UI canvas is in screen pixels: the icon sits in the top right corner).
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScenes
{
    static partial void PlaceFeedback(string scene)
    {
        // The UI is built with the first Town and lives on (its copy in a later Town is destroyed).
        if (scene != Town || UIManager.Instance != null) return;
        GameObject icon = Ui("HelpIcon", GameObject.Find("MainUI").transform);
        icon.transform.position = new Vector2(1860, 1020);
        ((RectTransform)icon.transform).sizeDelta = new Vector2(60, 60);
        icon.AddComponent<Image>();
        GameObject tooltip = Text("HelpTooltip", icon.transform, "Hold Tab to see the key bindings", false).gameObject;
        Set(icon.AddComponent<HoverOver>(), "objectToShow", tooltip);
    }
}
