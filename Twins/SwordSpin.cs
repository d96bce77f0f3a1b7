/*
 * Summons spinning swords above the player on the F key, after spawning two SwordSpell effects 1
 * unit up. The upgrade slots set the spin count and each sword's extra damage, lifetime and height
 * spacing. Without upgrade two, the first two spins spawn a pair of swords; other spins spawn a
 * single sword that a helper coroutine deactivates after its lifetime. Spins are 0.5 s apart, and
 * the last plays a different sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SwordSpin : Skill
{
    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.F) && CanUseSkill())
            UseSkill();
    }

    public override void UseSkill()
    {
        base.UseSkill();
        StartCoroutine(MixedSpin());
    }

    /// <summary>
    /// Scene names pick the slots set each frame: T2 the base tier, T3 to T5 upgrade two.
    /// </summary>
    protected override void UpdateUpgradeLevels()
    {
        sceneName = gameObject.scene.name;

        switch (sceneName)
        {
            case "T1SkillTreeScene":
                break;
            case "T2SkillTreeScene":
                SkillsManager.Instance.SwordSpin.UpgradeSkill(1);
                break;
            case "T3SkillTreeScene":
                SkillsManager.Instance.SwordSpin.UpgradeSkill(3);
                break;
            case "T4SkillTreeScene":
                SkillsManager.Instance.SwordSpin.UpgradeSkill(3);
                break;
            case "T5SkillTreeScene":
                SkillsManager.Instance.SwordSpin.UpgradeSkill(3);
                break;
            default:
                Debug.LogWarning("Unknown scene: " + sceneName);
                break;
        }
    }

    IEnumerator MixedSpin()
    {
        Vector2 startPosition = transform.position;
        startPosition.y += 1;
        Quaternion startRotation = transform.rotation;
        GameObject spell = Instantiate(Resources.Load("SpellSword/SwordSpell", typeof(GameObject)), startPosition, startRotation) as GameObject;
        GameObject spell2 = Instantiate(Resources.Load("SpellSword/SwordSpell", typeof(GameObject)), startPosition, startRotation) as GameObject;

        List<GameObject> swordInstances = new List<GameObject>();

        int numberOfSpins = 2;

        float damageAddition = 0;
        float duration = 0;

        // Upgrade one at exactly 1 gives 2 + 2 + 2 = 6 spins; a higher value gives 4.
        if (upgradeOneLevel >= 1)
        {
            numberOfSpins += 2;
            if (upgradeOneLevel == 1)
            {
                numberOfSpins += 2;
            }
        }

        // At level 1, upgrade two removes 3 spins and adds 3 damage and 0.2 s to each sword. With
        // upgrade one also at 1, that leaves 6 - 3 = 3 spins.
        if (upgradeTwoLevel >= 1)
        {
            numberOfSpins -= 3;
            damageAddition = 2 + upgradeTwoLevel;
            duration = upgradeTwoLevel * 0.2f;
        }

        for (int i = 0; i < numberOfSpins; i++)
        {
            // Upgrade two makes every spin a single sword; without it, spins 0 and 1 take the
            // paired branch below.
            if (i >= 2 || upgradeTwoLevel >= 1)
            {
                // Each spin rises by i × duration: with a duration of 0.2, spin 2 sits 2.4 above
                // the player, and with 0 every sword sits 2 above.
                Vector3 offset = Vector3.up * (2f + i * duration);
                startPosition = transform.position + offset;

                // Instantiates the sword object 
                GameObject swordInstance = Instantiate(Resources.Load("SpellSword/SwordSpin", typeof(GameObject)), startPosition, Quaternion.identity) as GameObject;
                swordInstances.Add(swordInstance);

                // Adds the controller only if the prefab lacks one, so the damage and lifetime
                // changes below have a target.
                if (swordInstance.GetComponent<SwordSpinController>() == null)
                {
                    swordInstance.AddComponent<SwordSpinController>();
                }

                SwordSpinController swordSpinController = swordInstance.GetComponent<SwordSpinController>();
                swordSpinController.damage = swordSpinController.damage + damageAddition;
                swordSpinController.lifeTime = swordSpinController.lifeTime + duration;

                // Disable the sword object after a delay based on its instance number
                float delay = swordSpinController.lifeTime + i * duration;
                // Each sword is disabled once its lifetime is over, i * duration seconds later for
                // each later spin, so none is disabled before it acts.
                StartCoroutine(DisableSwordWithDelay(swordInstance, delay));

                // The last spin plays sound 2, and every other spin plays sound 1.
                if (i != numberOfSpins - 1)
                {
                    PlaySkillAudio("SkillSound", 1);
                }
                else
                {
                    PlaySkillAudio("SkillSound", 2);
                }

                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                startPosition = transform.position;
                startPosition.y += 2;

                // Replaces the position set just above. Paired spins sit 2 units up for i = 0 and
                // 2.5 for i = 1, with the second sword 2 units right of the first.
                Vector3 offset = Vector3.up * (2f + i * 0.5f);
                startPosition = transform.position + offset;

                GameObject swordInstance1 = Instantiate(Resources.Load("SpellSword/SwordSpin", typeof(GameObject)), startPosition, startRotation) as GameObject;
                startPosition.x += 2;
                GameObject swordInstance2 = Instantiate(Resources.Load("SpellSword/SwordSpin", typeof(GameObject)), startPosition, startRotation) as GameObject;

                if (swordInstance1.GetComponent<SwordSpinController>() == null)
                {
                    swordInstance1.AddComponent<SwordSpinController>();
                }
                if (swordInstance2.GetComponent<SwordSpinController>() == null)
                {
                    swordInstance2.AddComponent<SwordSpinController>();
                }

                SwordSpinController swordSpinController1 = swordInstance1.GetComponent<SwordSpinController>();
                SwordSpinController swordSpinController2 = swordInstance2.GetComponent<SwordSpinController>();
                // Paired swords get the same damage and lifetime additions but are not scheduled
                // for deactivation here.
                swordSpinController1.damage = swordSpinController1.damage + damageAddition;
                swordSpinController1.lifeTime = swordSpinController1.lifeTime + duration;
                swordSpinController2.damage = swordSpinController2.damage + damageAddition;
                swordSpinController2.lifeTime = swordSpinController2.lifeTime + duration;

                PlaySkillAudio("SkillSound", 1);
                yield return new WaitForSeconds(0.5f);
                PlaySkillAudio("SkillSound", 2);
            }
        }
    }

    // Coroutine to disable the sword object after a delay
    private IEnumerator DisableSwordWithDelay(GameObject swordInstance, float delay)
    {
        // Runs on this component, so the sword is deactivated only if this GameObject stays active
        // for the whole delay; the sword is hidden, not destroyed.
        yield return new WaitForSeconds(delay);
        swordInstance.SetActive(false);
    }
}
