/*
 * Drops lightning bolts from 10 units above the player on the T key, one pass every 0.5 s while
 * chargeCount stays above 0. Each bolt registers the caster in its hit list and gets a short-lived
 * 3D sound object. Upgrade slots add passes on the first pass only, and an upgrade two level of
 * exactly 2 adds a second bolt beside each pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Storm : Skill
{
    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.T) && CanUseSkill())
            UseSkill();
    }

    public override void UseSkill()
    {
        base.UseSkill();
        StartCoroutine(Lightning());
    }

    /// <summary>
    /// T2 sets the base tier and T3 to T5 set upgrade two, through the Storm component held by
    /// SkillsManager.
    /// </summary>
    protected override void UpdateUpgradeLevels()
    {
        sceneName = gameObject.scene.name;

        switch (sceneName)
        {
            case "T1SkillTreeScene":
                break;
            case "T2SkillTreeScene":
                SkillsManager.Instance.Storm.UpgradeSkill(1);
                break;
            case "T3SkillTreeScene":
                SkillsManager.Instance.Storm.UpgradeSkill(3);
                break;
            case "T4SkillTreeScene":
                SkillsManager.Instance.Storm.UpgradeSkill(3);
                break;
            case "T5SkillTreeScene":
                SkillsManager.Instance.Storm.UpgradeSkill(3);
                break;
            default:
                Debug.LogWarning("Unknown scene: " + sceneName);
                break;
        }
    }

    IEnumerator Lightning()
    {
        // Sets the count rather than adding to it, so a new cast while passes remain restarts the
        // shared count at 1.
        chargeCount = 1;
        bool firstPass = true;
        while (chargeCount > 0)
        {
            Bounds bounds = transform.GetComponent<BoxCollider2D>().bounds;
            Vector2 startPosition = new Vector2(transform.position.x, transform.position.y + 10f);
            Quaternion startRotation = transform.rotation;
            GameObject lightning = Instantiate(Resources.Load("SpellStaff/StormSpellStaff/Lightning", typeof(GameObject)), startPosition, startRotation) as GameObject;
            // Registering the caster makes HasHitEnemy return true for the player on this bolt.
            lightning.GetComponent<Lightning>().RegisterHitEnemy(gameObject);

            GameObject currentSFXGameObject = new GameObject("SFX_LightningDrop");
            AudioSource currentSfxAudioSource = currentSFXGameObject.AddComponent<AudioSource>();
            currentSfxAudioSource.clip = Resources.Load<AudioClip>("Audio/SkillStaff/Storm/StormSpellStaff/Lightning/Drop");
            currentSfxAudioSource.spatialBlend = 1f; // 1 = 3D Sound, 0 = 2D Sound (local)
            currentSfxAudioSource.pitch = Random.Range(0.85f, 1); // adds a bit of variety to sfx
            currentSfxAudioSource.Play();

            // The sound object outlives its clip by half a second before it is destroyed.
            Destroy(currentSFXGameObject, currentSfxAudioSource.clip.length + 0.5f);

            // With both upgrade slots at 1, the first pass leaves 0 + 1 + 1 = 2, giving three
            // bolts in all; with neither set, the loop ends after one.
            chargeCount--;
            // On the first pass only, each of these adds one charge back, so each slot at 1 adds
            // one more pass.
            if (upgradeOneLevel == 1 && firstPass)
                chargeCount++;

            if (upgradeTwoLevel == 1 && firstPass)
                chargeCount++;
            firstPass = false;

            if (upgradeTwoLevel == 2)
            {
                var rand = new System.Random();

                // Next(0, 2) returns 0 or 1, which places the extra bolt 1.5 units right or left,
                // 0.2 s after the first.
                int LeftOrRight = rand.Next(0, 2);

                yield return new WaitForSeconds(0.2f);

                if (LeftOrRight == 0)
                {
                    startPosition = new Vector2(transform.position.x + 1.5f, transform.position.y + 10f);
                }
                else
                {
                    startPosition = new Vector2(transform.position.x - 1.5f, transform.position.y + 10f);
                }

                lightning = Instantiate(Resources.Load("SpellStaff/StormSpellStaff/Lightning", typeof(GameObject)), startPosition, startRotation) as GameObject;
                lightning.GetComponent<Lightning>().RegisterHitEnemy(gameObject);

                currentSFXGameObject = new GameObject("SFX_LightningDrop");
                currentSfxAudioSource = currentSFXGameObject.AddComponent<AudioSource>();
                currentSfxAudioSource.clip = Resources.Load<AudioClip>("Audio/SkillStaff/Storm/StormSpellStaff/Lightning/Drop");
                currentSfxAudioSource.spatialBlend = 1f; // 1 = 3D Sound, 0 = 2D Sound (local)
                currentSfxAudioSource.pitch = Random.Range(0.85f, 1); // adds a bit of variety to sfx
                currentSfxAudioSource.Play();

                Destroy(currentSFXGameObject, currentSfxAudioSource.clip.length + 0.5f);
            }

            // Spacing between passes; a pass with the extra bolt takes 0.7 s.
            yield return new WaitForSeconds(0.5f);
        }
    }
}
