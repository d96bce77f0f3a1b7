/*
 * Tracks the player's health and applies incoming damage, healing, life leech and armour
 * deflection, then mirrors the result on an HP slider and number text found by name in the scene.
 * TakeDamage is the main path: it rolls dodge and block, reduces the damage by armour and, while
 * dashing, by the dash percentages, applies knockback, starts the flash and recovery coroutines,
 * and checks for berserk and death. On death it resets weapon and clothing modifiers, destroys the
 * active weapon, plays the death animation and loads the Town scene two seconds later. GodMode
 * swaps in huge health, gold and skill points and puts the saved values back when turned off.
 */
using System.Collections;
using Cinemachine;
using Terresquall;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerHealth : Singleton<PlayerHealth>
{
    [SerializeField] private float maxHealth = 100f;
    [SerializeField] private float knockBackThrustAmount = 10f;
    [SerializeField] private float damageRecoveryTime = 0.2f;
    /// <summary>
    /// Given as a percentage, so 50 halves the damage after armour.
    /// </summary>
    [SerializeField] private float damagePercentageInDash = 50f; // reduces damage taken during dash with this percentage
    [SerializeField] private float knockBackThrustPercentageInDash = 50f;  // reduces knock back thrust with this percentage

    [SerializeField] private ClothingInfo clothingInfo;
    [SerializeField] private WeaponInfo[] weaponInfos;


    private bool canTakeDamage = true;
    

    /// <summary>
    /// Set to maxHealth in Start and kept at or below maxHealth by both heal methods.
    /// </summary>
    private float currentHealth;
    private PlayerController playerController;
    private readonly int DEATH_HASH = Animator.StringToHash("Death");
    private KnockBack knockBack;
    private Flash flash;
    private Slider hpSlider;
    private TMP_Text hpNumberText;
    private const string HP_SLIDER_TEXT = "HPSlider";
    private const string HP_NUMBER_TEXT = "HPNumberText";
    private const string TOWN_TEXT = "Town";

    private int tempGold;
    private int tempSkillPoints;
    /// <summary>
    /// Holds maxHealth, gold and skill points from before GodMode so turning it off can restore
    /// them.
    /// </summary>
    private float tempMaxHealth;

    
    public bool IsDead { get; private set; }

    public bool InBerserk { get; set; }
    public bool GodModeOn { get; private set; }
    protected override void Awake()
    {
        base.Awake();
        knockBack = GetComponent<KnockBack>();
        flash = GetComponent<Flash>();
        playerController = GetComponent<PlayerController>();
    }

    private void Start()
    {
        IsDead = false;
        currentHealth = maxHealth;
        UpdateHPSlider();
    }



    /// <summary>
    /// Heals by the active weapon's lifeLeechPercentage of healAmount, so 40 with 25 percent heals
    /// 10. Nothing happens at full health, and the result is capped at maxHealth.
    /// </summary>
    public void PlayerLifeLeech(float healAmount)
    {
        if(currentHealth < maxHealth)
        {
            float lifeLeechPercentage = ((IWeapon)Singleton<ActiveWeapon>.Instance.CurrentActiveWeapon).GetWeaponInfo().lifeLeechPercentage;
            currentHealth = currentHealth + healAmount / 100 * lifeLeechPercentage;
            if(currentHealth > maxHealth) 
            {
                currentHealth = maxHealth;
            }
            Debug.Log("Healed player: " + healAmount);
            UpdateHPSlider();
        }
    }
    public void HealPlayer(float healAmount)
    {
        if(currentHealth < maxHealth) 
        {
            currentHealth += healAmount;
            if(currentHealth > maxHealth) 
            {
                currentHealth = maxHealth;
            }
            UpdateHPSlider();
        }
    }

    public void TakeDamage(float damageAmount, bool withKnockBack, Transform hitTransform)
    {
        
        // Dodge is rolled before block, and both rolls happen before the canTakeDamage and IsDead
        // check, so either can cancel a hit during recovery or after death.
        if(Random.value <= clothingInfo.bootsDodgeChance) 
        {
            Debug.Log("Damage Dodged!");
            return;
        }
        if(Random.value <= clothingInfo.armorBlockChance) 
        {
            Debug.Log("Damage Blocked!");
            return;
        }
        // armorAbsorb is a fraction: 20 damage with 0.25 absorb leaves 15.
        float damageFromArmor = damageAmount - damageAmount * clothingInfo.armorAbsorb;
        Debug.Log("Damage amount:" + damageAmount);
        Debug.Log("Damage taken: " + damageFromArmor);
        if(!canTakeDamage || IsDead) { return; }
        // With 50 percent dash settings, the 15 becomes 7.5 damage and a thrust of 10 becomes 5.
        if (playerController.IsDashing)
        {
            float damageAmountInDash = damageFromArmor * damagePercentageInDash / 100f;
            float thrustAmountInDash = knockBackThrustAmount * knockBackThrustPercentageInDash / 100f;
            if (withKnockBack) 
            {
                knockBack.GetKnockedBack(hitTransform, thrustAmountInDash); 
            }
            currentHealth -= damageAmountInDash;
        }
        else
        {
            if(withKnockBack)
            {
                knockBack.GetKnockedBack(hitTransform, knockBackThrustAmount);
            }
            
            currentHealth -= damageFromArmor;
        }

        
        ScreenShakeManager.Instance.ShakeScreen();
        // Blocks further damage until DamageRecoveryRoutine clears this after damageRecoveryTime.
        canTakeDamage = false;
        StartCoroutine(flash.FlashRoutine());
        StartCoroutine(DamageRecoveryRoutine());
        // Berserk is checked before death, so the same hit can trigger both.
        CheckForBerserk();
        CheckPlayerDeath();
        UpdateHPSlider();
    }

    /// <summary>
    /// Sends damageToPlayer times armorDeflect back to the enemy, so 20 with 0.5 deals 10. It does
    /// nothing when armorDeflect is zero or less.
    /// </summary>
    public void DeflectDamage(EnemyHealth enemyHealth, float damageToPlayer)
    {
        if(clothingInfo.armorDeflect > 0)
        {
            float damageToEnemy = damageToPlayer * clothingInfo.armorDeflect;
            enemyHealth.TakeDamage(damageToEnemy, false);
            Debug.Log("Damage deflected: " + damageToEnemy);
        }
    }

    // Cheat for testing purpose
    public void GodMode(bool active)
    {

        if (active) 
        {
            // Calling with true while already on turns the mode off, so one key can toggle it.
            if(GodModeOn)
            {
                GodMode(false);
                return;
            }
            GodModeOn = true;
            // Gold, skill points and max health are saved here and restored when the mode is
            // turned off.
            tempGold = EconomyManager.Instance.CurrentGold;
            tempSkillPoints = PlayerXPManager.Instance.SkillPoints;
            tempMaxHealth = maxHealth;
            maxHealth = 999999;
            currentHealth = maxHealth;
            EconomyManager.Instance.SetGold(9999);
            PlayerXPManager.Instance.SetSkillPoints(999);
            PlayerXPManager.Instance.UpdateSkillPointAmountText();
            // The message is skipped if an info text is already showing, so it does not overlap.
            if(!Singleton<InfoText>.Instance.IsCoroutineRunning)
            {
                StartCoroutine(Singleton<InfoText>.Instance.InfoTextRoutine("GODMODE ON"));
            }
            
            
            Debug.Log("GODMODE ON");
            UpdateHPSlider();
        }

        else if(!active) 
        {
            GodModeOn = false;
            // Restores the saved max health and refills health.
            maxHealth = tempMaxHealth;
            currentHealth = maxHealth;
            EconomyManager.Instance.SetGold(tempGold);
            PlayerXPManager.Instance.SetSkillPoints(tempSkillPoints);
            PlayerXPManager.Instance.UpdateSkillPointAmountText();
            if(!Singleton<InfoText>.Instance.IsCoroutineRunning)
            {
                StartCoroutine(Singleton<InfoText>.Instance.InfoTextRoutine("GODMODE OFF"));
            }
            
            Debug.Log("GODMODE OFF");
            UpdateHPSlider();
        }
    }

    private void CheckPlayerDeath()
    {
        // The !IsDead check keeps the death sequence from running twice.
        if(currentHealth <= 0 && !IsDead) 
        {
            // If the SecondChance skill can be used, death is skipped and health is left as it is.
            if(SkillsManager.Instance.SecondChance.CanUseSkill()) 
            {
                return;
            }
            IsDead = true;
            currentHealth = 0;
            // Mana, weapon modifiers and clothing modifiers are reset so that a dead player loses
            // the bonuses.
            PlayerController.Instance.ResetMana();
            foreach(WeaponInfo weapon in weaponInfos)
            {
                if(weapon.Modifiers > 0)
                {
                    weapon.ResetModifiers();
                }
            }

            if(clothingInfo.Modifiers > 0)
            {
                clothingInfo.ResetModifiers();
            }
            Destroy(ActiveWeapon.Instance.gameObject);
            GetComponent<Animator>().SetTrigger(DEATH_HASH);
            StartCoroutine(DeathLoadSceneRoutine());
        }
    }

    private void CheckForBerserk()
    {
        // This is a fixed 30 health, not a share of maxHealth. InBerserk is set whether or not the
        // skill fired, so this runs only once until InBerserk is set false again elsewhere.
        if(currentHealth <= 30 && !InBerserk)
        {
            SkillsManager.Instance.Berserk.CanUseSkill();
            InBerserk = true;
        }
    }

    private void UpdateHPSlider()
    {
        // The slider and text are looked up once by name, on the first update, and then cached.
        if (hpSlider == null)
        {
            hpSlider = GameObject.Find(HP_SLIDER_TEXT).GetComponent<Slider>();
            hpNumberText = GameObject.Find(HP_NUMBER_TEXT).GetComponent<TMP_Text>();
        }
        hpSlider.maxValue = maxHealth;
        hpSlider.value = currentHealth;
        hpNumberText.text = hpSlider.value.ToString();
        // Health is only exactly 0 after CheckPlayerDeath clamps it, so the death message appears
        // only on death.
        if(currentHealth == 0)
        {
            hpNumberText.text = "You Died!";
        }
    }

    private IEnumerator DeathLoadSceneRoutine()
    {
        // The delay lets the death animation play before the scene changes.
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
        Singleton<Stamina>.Instance.ReplenishStaminaOnDeath();
        SceneManager.LoadScene(TOWN_TEXT);
    }

    private IEnumerator DamageRecoveryRoutine()
    {
        yield return new WaitForSeconds(damageRecoveryTime);
        canTakeDamage = true;
    }
}
