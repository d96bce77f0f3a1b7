/*
 * A single shared registry of the game's UI root objects, assigned in the inspector and readable
 * through properties for all six panels. For four of the panels, a TryGet method hands the object
 * out only while it exists and is itself active, so callers check visibility and get the panel in
 * one step.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class UIManager : Singleton<UIManager>
{
    [SerializeField] private GameObject _mainUI;
    [SerializeField] private GameObject _shopUI;
    [SerializeField] private GameObject _skillTreeUI;
    [SerializeField] private GameObject _pauseMenuUI;
    [SerializeField] private GameObject _welcomeScreenUI;
    [SerializeField] private GameObject _keyBindsTabUI;

    /// <summary>
    /// With private setters, only this class can swap a panel; inspector assignment writes the
    /// backing fields directly.
    /// </summary>
    public GameObject MainUI { get => _mainUI; private set => _mainUI = value; }
    public GameObject ShopUI { get => _shopUI; private set => _shopUI = value; }
    public GameObject SkillTreeUI { get => _skillTreeUI; private set => _skillTreeUI = value; }
    public GameObject PauseMenuUI { get => _pauseMenuUI; private set => _pauseMenuUI = value; }
    public GameObject WelcomeScreenUI { get => _welcomeScreenUI; private set => _welcomeScreenUI = value; }
    public GameObject KeyBindsTabUI { get => _keyBindsTabUI; private set => _keyBindsTabUI = value; }

    protected override void Awake()
    {
        this.OnDontDestroyOnceAwake();
        base.Awake();
    }

    /// <summary>
    /// Returns false with ui set to null when the field is unassigned or the object is inactive.
    /// activeSelf ignores parents, so a panel under an inactive parent still counts as active here;
    /// the other three TryGet methods follow the same rule.
    /// </summary>
    public bool TryGetMainUI(out GameObject ui)
    {
        if (_mainUI != null && _mainUI.activeSelf)
        {
            ui = _mainUI;
            return true;
        }

        ui = null;
        return false;
    }

    public bool TryGetShopUI(out GameObject ui)
    {
        if (_shopUI != null && _shopUI.activeSelf)
        {
            ui = _shopUI;
            return true;
        }

        ui = null;
        return false;
    }

    public bool TryGetSkillTreeUI(out GameObject ui)
    {
        if (_skillTreeUI != null && _skillTreeUI.activeSelf)
        {
            ui = _skillTreeUI;
            return true;
        }

        ui = null;
        return false;
    }

    public bool TryGetPauseMenuUI(out GameObject ui)
    {
        if (_pauseMenuUI != null && _pauseMenuUI.activeSelf)
        {
            ui = _pauseMenuUI;
            return true;
        }

        ui = null;
        return false;
    }
}
