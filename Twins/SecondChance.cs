/*
 * Casts Royal Way of Death on the B key, adding one charge per accepted cast; each charge spawns a
 * RoyalWayofDeath prefab beside the player. failChance gates the cast. During a two-charge burst
 * the player's SwordBase child is hidden, and it is shown again after the last charge. chargeCount
 * is cleared when the burst ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SecondChance : Skill
{
    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.B) && CanUseSkill())
            UseSkill();
    }

    public override void UseSkill()
    {
        base.UseSkill();
        StartCoroutine(RoyalWayofDeath());
    }

    IEnumerator RoyalWayofDeath()
    {
        if (failChance == 0)
        {
            chargeCount++;
            if (upgradeTwoLevel >= 1)
            {
                // At upgrade level 1 this is 1.0 - 0.25 = 0.75, otherwise 1.0. Either way it is no
                // longer 0, so the gate above skips casts until something sets it back to 0.
                failChance = 1.0f - (0.25f * upgradeTwoLevel);
            }
            else
            {
                failChance = 1.0f;
            }
            yield return new WaitForSeconds(0.5f);
            // Only a burst holding exactly two charges hides the sword, which adds half a second
            // before the spawns.
            if (chargeCount == 2)
            {
                // Transform.Find matches a direct child by name; if there is none, sword is null
                // and SetActive throws.
                Transform sword = transform.Find("SwordBase");

                sword.gameObject.SetActive(false);
                yield return new WaitForSeconds(0.5f);
            }

            int count = chargeCount;

            for (int i = 0; i < count; i++)
            {
                if (chargeCount > 0)
                {
                    Vector3 startPosition = transform.position;
                    startPosition.x += 1;
                    Quaternion startRotation = transform.rotation;
                    /// Note: If you had an offset, consider it here, based on the direction the player is facing ///
                    if (transform.localScale.x < 0)
                    {
                        startPosition.x -= 2;
                    }

                    GameObject spell = Instantiate(Resources.Load("SpellSword/SwordArt/RoyalWayofDeath", typeof(GameObject)), startPosition, startRotation) as GameObject;

                    spell.transform.localScale = new Vector2(spell.transform.localScale.x * transform.localScale.x, spell.transform.localScale.y);

                    chargeCount--;

                    // With one charge left, or two at upgrade level 2 or more, failChance becomes
                    // 0.5 at level 1 (0.75 - 0.25) or 0.75 without the upgrade, and the loop waits
                    // 1 s.
                    if (chargeCount == 1 || (chargeCount == 2 && upgradeTwoLevel >= 2))
                    {
                        if (upgradeTwoLevel >= 1)
                        {
                            failChance = 0.75f - (0.25f * upgradeTwoLevel);
                        }
                        else
                        {
                            failChance = 0.75f;
                        }

                        PlaySkillAudio("SkillSound", 1);
                        yield return new WaitForSeconds(1.0f);

                    }
                    else if (chargeCount == 0)
                    {
                        if (upgradeTwoLevel >= 1)
                        {
                            failChance = 0.0f;
                        }
                        else
                            failChance = 0.5f;

                        PlaySkillAudio("SkillSound", 2);
                        yield return new WaitForSeconds(2.0f);
                        // The clone name is tried first. Transform.Find also returns inactive
                        // children, so the SwordBase hidden earlier can be found again.
                        Transform sword = transform.Find("SwordBase(Clone)");
                        if (sword == null)
                        {
                            sword = transform.Find("SwordBase");
                        }

                        sword.gameObject.SetActive(true);
                    }

                }
            }

            chargeCount = 0;
        }
        else
            Debug.Log(Mathf.FloorToInt(failChance * 100) + "% your skill have worked");
    }
}
