using UnityEngine;
/// <summary>
/// Holds scene references to each screen. The properties return null when a field is left
/// unassigned in the inspector.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    [SerializeField] private GameObject mainUI; // Referenca na Main UI
    [SerializeField] private GameObject shopUI; // Referenca na Shop UI
    [SerializeField] private GameObject skillTreeUI; // Referenca na Skill Tree UI
    [SerializeField] private GameObject pauseMenuUI; // Referenca na Pause Meni UI
    [SerializeField] private GameObject welcomeScreenUI; // Referenca na Welcome Screen UI
    [SerializeField] private GameObject keyBindsTabUI; // Referenca na Key Binds UI
    public GameObject MainUI => mainUI;
    public GameObject ShopUI => shopUI;
    public GameObject SkillTreeUI => skillTreeUI;
    public GameObject PauseMenuUI => pauseMenuUI;
    public GameObject WelcomeScreenUI => welcomeScreenUI;
    public GameObject KeyBindsTabUI => keyBindsTabUI;
    protected override void Awake()
    {
        base.Awake();
    }
    // Funkcije dohvatanja UI referenci
    public bool TryGetMainUI(out GameObject ui)
    {
        ui = mainUI;
        return ui != null;
    }
    public bool TryGetShopUI(out GameObject ui)
    {
        ui = shopUI;
        return ui != null;
    }
    public bool TryGetSkillTreeUI(out GameObject ui)
    {
        ui = skillTreeUI;
        return ui != null;
    }
    public bool TryGetPauseMenuUI(out GameObject ui)
    {
        ui = pauseMenuUI;
        return ui != null;
    }

}
