/*
 * A single shared holder of the player's experience state: CurrentXP starts at 0, XpGoal at 200,
 * Level at 1 and SkillPoints at 0. Outside code can only read these values because every setter is
 * private. Awake runs the once-only persistence step before the base singleton Awake.
 */
using Unity.Mathematics;
using UnityEngine;

public class PlayerXPManager : Singleton<PlayerXPManager>
{
    public float CurrentXP { get; private set; } = 0f;
    public float XpGoal { get; private set; } = 200f;
    public int Level { get; private set; } = 1;
    public int SkillPoints { get; private set; } = 0;

    protected override void Awake()
    {
        this.OnDontDestroyOnceAwake();
        base.Awake();
    }

    public void AddXP(GameObject enemy)
    {
    }

    public void UpdateXPSlider()
    {
    }

    public void SetSkillPoints(int amount)
    {
    }

    public void AddSkillPoints(int amount)
    {
    }

    public void SubtractSkillPoint(int amount)
    {
    }

    public void SpendSkillPoint()
    {
    }

    public void UpdateSkillPointAmountText()
    {
    }

    public void SetValuesForLoad(float currentXP, float xpGoal, int level)
    {
    }
}
