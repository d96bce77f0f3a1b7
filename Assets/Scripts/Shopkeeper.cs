/*
 * Opens and closes the shop screen by swapping the main and shop UI objects taken from UIManager,
 * and shows a prompt text while the player is nearby and the shop is closed. Update polls this
 * object's PlayerDetector and closes the shop once the player is gone. The playerIsInShop flag,
 * set by PlayerDetectedActions, makes that close run once per visit. Opening and closing the shop
 * also set PlayerController's ShopOpened flag.
 */
using TMPro;
using UnityEngine;

public class Shopkeeper : MonoBehaviour
{
    private GameObject mainUI;
    private GameObject shopUI;
    //-------------------------------------------
    private bool shopOpened = false;
    private bool playerIsInShop = false;
    //--------------------------------------------
    private GameObject shopkeeperText;  // GameObject za prikaz teksta
    private TMP_Text shopGoldAmountText;        // Tekstualna komponenta za prikaz zlata

    private PlayerControls playerControls;

    private void Start()
    {
        if (Singleton<UIManager>.Instance != null)
        {
            mainUI = Singleton<UIManager>.Instance.MainUI;
            shopUI = Singleton<UIManager>.Instance.ShopUI;
        }
        else
        {
            Debug.LogError("UIManager instance is null. Make sure there's a UIManager in the scene.");
        }

        // GameObject.Find only finds active objects; if the prompt is not found here,
        // ShopTextVisible searches for it again under mainUI.
        shopkeeperText = GameObject.Find("ShopkeeperText");
        if (shopkeeperText == null)
        {
            Debug.LogWarning("ShopkeeperText not found during initialization");
        }
        else
        {
            shopkeeperText.SetActive(false);
        }
        playerControls = new PlayerControls();
    }
    private void Update()
    {
        if (!GetComponent<PlayerDetector>().PlayerDetected)
        {
            if (playerIsInShop)
            {
                CloseShop();
                playerIsInShop = false;
            }
        }
    }
    public void PlayerDetectedActions()
    {
        // The prompt is shown only while the shop is closed.
        if (!shopOpened)
        {
            ShopTextVisible(true);
        }
        else
        {
            ShopTextVisible(false);
        }
        playerIsInShop = true;
    }
    public void ShopTextVisible(bool visible)
    {
        // Provera da li je referenca null (što može da se desi nakon povratka u glavnu scenu)
        if (shopkeeperText == null)
        {
            // The ?. handles a missing child, so the warning below is logged instead of an
            // exception being thrown.
            shopkeeperText = mainUI.transform.Find("ShopkeeperText")?.gameObject;
        }

        if (shopkeeperText != null)
        {
            shopkeeperText.SetActive(visible);
        }
        else
        {
            Debug.LogWarning("ShopkeeperText GameObject not found.");
        }
    }


    public void OpenShop()
    {
        // Does nothing while the key binds tab is open.
        if (Singleton<PlayerController>.Instance.KeyBindsTabOpened) return;
        // Provera da li su glavne reference ispravne (da nisu null)
        if (mainUI == null || shopUI == null)
        {
            Debug.LogError("Shop UI references are null. Cannot open shop.");
            return;
        }
        mainUI.SetActive(false);
        shopUI.SetActive(true);

        // Provera i dohvatanje shopGoldAmountText
        GameObject goldTextObject = GameObject.Find("GoldAmountText");
        // Looked up only after shopUI is activated, because GameObject.Find skips inactive
        // objects; the gold text keeps its old value if no active object has that name.
        if (goldTextObject != null)
        {
            shopGoldAmountText = goldTextObject.GetComponent<TMP_Text>();

            // Update gold amount
            if (Singleton<EconomyManager>.Instance != null)
            {
                shopGoldAmountText.text = Singleton<EconomyManager>.Instance.CurrentGold.ToString();
            }
        }
        shopOpened = true;
        Singleton<PlayerController>.Instance.ShopOpened = true;

    }
    public void CloseShop()
    {
        // Clear the info text before closing the shop
        if (Singleton<InfoText>.Instance != null)
        {
            Singleton<InfoText>.Instance.ClearInfoText();
        }

        // Iterating through children GameObjects of shopUI to deactivate all of them while activating MainShop, Background and GoldCoinContainer, so the shop starts from its main view next time
        if (shopUI != null)
        {
            foreach (Transform child in shopUI.transform)
            {
                // Children are matched by exact name, and every other child is hidden.
                if (child.gameObject.name == "MainShop" || child.gameObject.name == "Background" || child.gameObject.name == "GoldCoinContainer")
                {
                    child.gameObject.SetActive(true);
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
        if (mainUI != null)
        {
            mainUI.SetActive(true);
        }
        if (shopUI != null)
        {
            shopUI.SetActive(false);
        }

        if (Singleton<EconomyManager>.Instance != null)
        {
            // Refreshes the gold display after the main UI has been switched back on.
            Singleton<EconomyManager>.Instance.UpdateGoldAmountText();
        }


        shopOpened = false;
        Singleton<PlayerController>.Instance.ShopOpened = false;

        // The prompt is switched back on whenever the shop closes.
        ShopTextVisible(true);  // Vracamo tekst u prikaz
    }
}
