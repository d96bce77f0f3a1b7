/*
 * Casts a Berserk sweep on the L key. Each accepted cast adds one charge and then, after half a
 * second, spawns one Sweep prefab per charge, 0.5 s apart, beside the player and facing the same
 * way. failChance gates the whole cast and is lowered as charges are spent. chargeCount is the
 * counter shared through Skill and is cleared when the burst ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Berserk : Skill
{
    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.L) && CanUseSkill())
            UseSkill();
    }

    public override void UseSkill()
    {
        base.UseSkill();
        StartCoroutine(Sweep());
    }

    IEnumerator Sweep()
    {
        // The cast only runs when failChance is exactly 0. Any other value skips it and logs
        // failChance as a whole percent, so 0.25 prints 25.
        if (failChance == 0)
        {
            chargeCount++;
            if (upgradeTwoLevel >= 1)
            {
                // With upgradeTwoLevel at 1 this is 0.25 - 0.25 = 0, so the gate above stays open
                // for the next cast; with no upgrade it becomes 0.25.
                failChance = 0.25f - (0.25f * upgradeTwoLevel);
            }
            else
            {
                failChance = 0.25f;
            }
            yield return new WaitForSeconds(0.5f);
            // Copies the count so the decrements inside the loop do not shorten it. The check
            // inside still stops early if the shared counter reaches 0.
            int count = chargeCount;

            for (int i = 0; i < count; i++)
            {
                if (chargeCount > 0)
                {
                    // Spawns 1.25 left of and 1 above the player; a flipped player (negative x
                    // scale) moves the point 1.25 to the right instead.
                    Vector2 startPosition = new Vector2(transform.position.x - 1.25f, transform.position.y + 1f);
                    Quaternion startRotation = transform.rotation;
                    /// Note: If you had an offset, consider it here, based on the direction the player is facing ///
                    if (transform.localScale.x < 0)
                    {
                        startPosition = new Vector2(transform.position.x + 1.25f, transform.position.y + 1f);
                    }

                    GameObject spell = Instantiate(Resources.Load("SpellSword/SwordArt/Sweep", typeof(GameObject)), startPosition, startRotation) as GameObject;

                    // Multiplies the prefab's x scale by the player's, so a flipped player gets a
                    // mirrored sweep.
                    spell.transform.localScale = new Vector2(spell.transform.localScale.x * transform.localScale.x, spell.transform.localScale.y);

                    chargeCount--;

                    if (upgradeTwoLevel >= 1)
                    {
                        // The value depends on the charges left after this spawn. At upgrade level
                        // 1, one left gives 0.15 - 0.15 = 0 and two left give 0.05 - 0.05 = 0.
                        if (chargeCount == 1)
                        {
                            failChance = 0.15f - (0.15f * upgradeTwoLevel);
                        }
                        else if (chargeCount == 2)
                        {
                            failChance = 0.05f - (0.05f * upgradeTwoLevel);
                        }
                    }
                    else
                    {
                        if (chargeCount == 1)
                        {
                            failChance = 0.15f;
                        }
                        else if (chargeCount == 2)
                        {
                            failChance = 0.05f;
                        }
                    }

                    PlaySkillAudio("SkillSound", 0);

                    yield return new WaitForSeconds(0.5f);
                }
            }

            chargeCount = 0;
        }
        else
            Debug.Log(Mathf.FloorToInt(failChance * 100) + "% your skill have worked");
    }
}
