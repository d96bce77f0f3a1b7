/*
 * A passive that heals the player by 20 each time it is used, with the cooldown from Skill.
 */
using Unity.Profiling;
using UnityEngine;

public class SecondChance : Skill
{
    protected override void Update()
    {
        base.Update();
        UpdateCooldownText("Passive");
    }

    public override void UseSkill()
    {
        base.UseSkill();

        RevivePlayer();      
    }

    /// <summary>
    /// Heals before showing the message; the message is dropped if another info text is already
    /// running.
    /// </summary>
    private void RevivePlayer()
    {
        Singleton<PlayerHealth>.Instance.HealPlayer(20);
        if (!Singleton<InfoText>.Instance.IsCoroutineRunning) StartCoroutine(Singleton<InfoText>.Instance.InfoTextRoutine("You have SECOND CHANCE!"));
    }
}
