/*
 * Casts a flame 3 units above the player on the Q key. Charges added by the upgrade slots decide
 * its opacity, size, damage and how many animation stages it plays before it is destroyed. The
 * flame is set up and initialised before the first wait. After 1 s, the charge count picks between
 * a short delay, a single stage, or a chain of up to three stages 1.2 s apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class OrangeExplosion : Skill
{
    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.Q) && CanUseSkill())
            UseSkill();
    }

    public override void UseSkill()
    {
        base.UseSkill();
        StartCoroutine(BurningHands());
    }

    /// <summary>
    /// T2 sets the base tier and T3 to T5 set upgrade two; any other scene logs a warning on every
    /// frame this runs.
    /// </summary>
    protected override void UpdateUpgradeLevels()
    {
        sceneName = gameObject.scene.name;

        switch (sceneName)
        {
            case "T1SkillTreeScene":
                break;
            case "T2SkillTreeScene":
                SkillsManager.Instance.OrangeExplosion.UpgradeSkill(1);
                break;
            case "T3SkillTreeScene":
                SkillsManager.Instance.OrangeExplosion.UpgradeSkill(3);
                break;
            case "T4SkillTreeScene":
                SkillsManager.Instance.OrangeExplosion.UpgradeSkill(3);
                break;
            case "T5SkillTreeScene":
                SkillsManager.Instance.OrangeExplosion.UpgradeSkill(3);
                break;
            default:
                Debug.LogWarning("Unknown scene: " + sceneName);
                break;
        }
    }

    IEnumerator BurningHands()
    {
        Vector2 startPosition = transform.position;
        startPosition.y += 3;
        Quaternion startRotation = transform.rotation;

        /// Note: This part instantiates the flame that will follow the player while the skill is active ///
        GameObject flameInstance = Instantiate(Resources.Load("SpellFlame/Flame", typeof(GameObject)), startPosition, startRotation) as GameObject;
        // Enables the trail on the flame's first child, which also carries the Animator used for
        // the stages below.
        flameInstance.transform.GetChild(0).GetComponent<TrailRenderer>().enabled = true;
        // This method only ever adds to chargeCount, so whatever earlier casts left there also
        // counts toward the stage thresholds.
        chargeCount++;
        if (upgradeOneLevel >= 1)
        {
            chargeCount++;
            // Only a level of exactly 1 halves the sprite's alpha; a higher value keeps the
            // prefab's opacity.
            if (upgradeOneLevel == 1)
            {
                var renderer = flameInstance.GetComponent<SpriteRenderer>();
                Color curColor = renderer.color;
                curColor.a = 0.5f;
                renderer.color = curColor;
            }
        }

        if (upgradeTwoLevel >= 1)
        {
            chargeCount++;
        }

        if (upgradeThreeLevel >= 1)
        {
            chargeCount++;
            // Upgrade three sets the scale to 1.25, or 1.5 when upgrade one is exactly 1. It adds
            // one charge of its own, plus one more when upgrade one is set.
            Vector3 newScale = new Vector3(1.25f, 1.25f, 1);
            if (upgradeOneLevel >= 1)
            {
                chargeCount++;
                if (upgradeOneLevel == 1)
                {
                    newScale = new Vector3(1.5f, 1.5f, 1);
                }
            }
            flameInstance.transform.localScale = newScale;

            // Adds damage × level to damage, so level 1 doubles it; for example, 10 becomes 20.
            flameInstance.GetComponent<FlameController>().damage = flameInstance.GetComponent<FlameController>().damage + flameInstance.GetComponent<FlameController>().damage * upgradeThreeLevel;
        }
        flameInstance.GetComponent<FlameController>().Init(null);

        yield return new WaitForSeconds(1f);

        /// Note: This part checks the charge count and animates the skill depending on it ///
        if (chargeCount > 4)
        {
            /// Note: In this case the appropiate animation will be: Yellow - Big - 3 - Light
            PlaySkillAudio("SkillSound", 2);
            // Starting from 0, all three slots at 1 add 1 + 1 + 1 + 1 + 1 = 5 charges, which plays
            // stage 3 only. Stages 4 and 5 need more than 5 and more than 6.
            flameInstance.transform.GetChild(0).GetComponent<Animator>().Play("Flame mode 3");
            yield return new WaitForSeconds(1.2f);
            if (chargeCount > 5)
            {
                /// Note: In this case the appropiate animation will be: Pink - Big - 4 - Light
                flameInstance.transform.GetChild(0).GetComponent<Animator>().Play("Flame mode 4");
                yield return new WaitForSeconds(1.2f);
                if (chargeCount > 6)
                {
                    /// Note: In this case the appropiate animation will be: Pink - Big - 4 - Dark
                    flameInstance.transform.GetChild(0).GetComponent<Animator>().Play("Flame mode 5");
                    yield return new WaitForSeconds(1.2f);
                }
            }
        }
        else if (chargeCount > 1 && chargeCount <= 4)
        {
            /// Note: In this case the appropiate animation will be: Yellow - Normal - 2 - Light
            PlaySkillAudio("SkillSound", 1);
            // Two to four charges play the single stage 2. For example, with only upgrade one set
            // the count is 1 + 1 = 2.
            flameInstance.transform.GetChild(0).GetComponent<Animator>().Play("Flame mode 2");
            yield return new WaitForSeconds(1f);
        }
        else
        {
            // With one charge or fewer, the flame is removed after only 0.1 s more.
            yield return new WaitForSeconds(0.1f);
        }


        Destroy(flameInstance);
    }
}
