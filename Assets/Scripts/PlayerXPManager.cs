/*
 * Tracks player experience, level and skill points and shows them on a slider and texts found by
 * name in the scene. The first instance to wake sets the starting values; the static flag stops
 * later instances from resetting them. AddXP takes the XP from a killed enemy's EnemyAI, raises
 * the level by at most one per call, raises the next goal by an amount that shrinks each level,
 * and grants points by level bracket. The setters change skillPoints without refreshing the text;
 * callers such as GodMode call UpdateSkillPointAmountText afterwards.
 */
using Terresquall;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerXPManager : Singleton<PlayerXPManager>
{

   [SerializeField] private float startingXpGoal = 100f;
   [SerializeField] private float xpGoalAddition = 200f;

   private float currentXP;
   private float xpGoal;
   private int level;
   private int skillPoints;
    

   
   private Slider xpSlider;
   private TMP_Text xpNumberText;
   private TMP_Text levelText;
   private TMP_Text skillPointText;
   private const string SKILLPOINT_AMOUNT_TEXT = "SkillPointAmountText";


   /// <summary>
   /// Static, so it survives a scene change and only the first Awake ever sets the starting values.
   /// </summary>
   private static bool isInitialized = false;

   public float CurrentXP => currentXP;
   public float XpGoal => xpGoal;
   public int Level => level;
   public int SkillPoints => skillPoints;

   protected override void Awake()
   {
        
        base.Awake();
        if(!isInitialized)
        {
            currentXP = 0f;
            xpGoal = startingXpGoal;
            skillPoints = 1;
            level = 1;
            skillPointText = GameObject.Find(SKILLPOINT_AMOUNT_TEXT).GetComponent<TMP_Text>();
            UpdateXPSlider();
            UpdateSkillPointAmountText();
            isInitialized = true;
        }

   }

   public void AddXP(GameObject enemy)
   {
        float gainedXp = enemy.GetComponent<EnemyAI>().GainXP();
        
        // Only one level is gained per call. XP above the goal carries over, even if it exceeds
        // the new goal.
        if(gainedXp + currentXP >= xpGoal) 
        {
            // With a goal of 100, 90 XP and 30 gained, currentXP becomes 20, the level becomes 2
            // and the goal becomes 300.
            currentXP = (gainedXp + currentXP) - xpGoal;
            level += 1;
            xpGoal = Mathf.Round(xpGoal + xpGoalAddition);
            // The addition shrinks by 20 per level while it is at least 50: 200, 180, … 60, 40. It
            // stays at 40 from then on.
            if(xpGoalAddition >= 50) 
            {
                xpGoalAddition -= 20f;
            }
            // Levels 2 to 10 give one point each and level 11 onward gives two, except level 60.
            if(level < 11) 
            {
                skillPoints += 1;
            }
            else
            {
                if(level == 60) 
                {
                    // Reaching level 60 gives no points; only the slider, XP text and level text
                    // are refreshed.
                    UpdateXPSlider();
                    return;
                }
                skillPoints += 2;
            }
            UpdateSkillPointAmountText();
            Debug.Log("Skillpoint:" + skillPoints);
        }
        else 
        {
            currentXP += gainedXp;
        }
        UpdateXPSlider();
   }

   public void UpdateXPSlider()
   {
      if(xpSlider == null)
      {
         xpSlider = GameObject.Find("XPSlider").GetComponent<Slider>();
         xpNumberText = GameObject.Find("XPNumberText").GetComponent<TMP_Text>();
         levelText = GameObject.Find("LevelText").GetComponent<TMP_Text>();
      }
      xpSlider.maxValue = xpGoal;
      xpSlider.value = currentXP;
      xpNumberText.text = xpSlider.value.ToString() + "/" + xpGoal.ToString();
      levelText.text = "LVL. " + level.ToString();
   }

   public void SetSkillPoints(int amount)
   {
        skillPoints = amount;
   }

   public void AddSkillPoints(int amount)
   {
        skillPoints += amount;
   }

   public void SubtractSkillPoint(int amount)
   {
        skillPoints -= amount;
   }

   public void SpendSkillPoint()
   {
        skillPoints -= 1;
   }
   public void UpdateSkillPointAmountText()
   {
        if(skillPointText == null) 
        {
            skillPointText = GameObject.Find(SKILLPOINT_AMOUNT_TEXT).GetComponent<TMP_Text>();
        }
        skillPointText.text = skillPoints.ToString();
   }

   /// <summary>
   /// Only the fields are set. The slider and texts keep their old values until UpdateXPSlider
   /// runs.
   /// </summary>
   public void SetValuesForLoad(float currentXP, float xpGoal, int level)
   {
        this.level = level;
        this.xpGoal = xpGoal;
        this.currentXP = currentXP;
   }
}
