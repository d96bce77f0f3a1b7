/*
 * Spins one to four swords around the player for a set number of turns while the regular weapon is
 * hidden and movement speed and armor are raised. Afterward it can raise weapon damage for a
 * while. UseSkill converts the three upgrade levels into sword count and buff amounts, places and
 * orients the swords, clears any leftover slash animation, cancels the current attack and hands
 * off to SwordSpinRoutine. That coroutine applies the buffs, turns the swords each frame, then
 * destroys them, restores the saved values and clears InSkill. IncreaseDamageRoutine runs last
 * when damage is upgraded, and every AddModifier call is paired with a RemoveModifier.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SwordSpin : Skill
{
    [SerializeField]
    private GameObject skillPrefab;
    [SerializeField]
    private ClothingInfo clothingInfo;
    [SerializeField]
    private WeaponInfo weaponInfo;

    [SerializeField]
    private int oneManArmyLevel;
    [SerializeField]
    private int beautifulDanceLevel;
    [SerializeField]
    private int empoweredStrikesLevel;

    /// <summary>
    /// Set by the oneManArmyLevel switch, from 1 to 4.
    /// </summary>
    private int numberOfSwords = 1;
    [SerializeField]
    private float spinDuration = 1f;
    /// <summary>
    /// Full turns per cast; zero makes the spin loop end at once.
    /// </summary>
    [SerializeField]
    private int numberOfSpins;
    private float damageAdditionDuration;
    private float playerDamageAddition;
    private float playerArmorDeflectAddition;
    private float playerArmorAbsorbAddition;
    private float playerMovementSpeedAddition;

    /// <summary>
    /// Name the slash animation clone has in the scene; UseSkill looks it up with GameObject.Find.
    /// </summary>
    private const string SLASH_ANIM_CLONE = "SlashAnimPrefab(Clone)";

    protected override void Update()
    {
        base.Update();
        UpdateCooldownText("Sword(Clone)");
    }

    public override void UseSkill()
    {
        base.UseSkill();
        CheckForUpgradeLevels();

        Vector3 playerPos = Singleton<PlayerController>.Instance.transform.position;
        float radius = 1.5f;

        // Calculate the positions for the swords in a circular pattern
        List<Vector3> swordPositions = CalculateSwordPositions(numberOfSwords, playerPos, radius);

        // List to store instantiated swords
        List<GameObject> swordInstances = new List<GameObject>();

        // Instantiate the swords and position them around the player
        foreach (Vector3 pos in swordPositions)
        {
            GameObject skillInstance = Instantiate(skillPrefab, pos, Quaternion.identity);

            // Rotate the skill instance to face away from the player
            skillInstance.transform.up = (pos - playerPos).normalized;
            // Assigning transform.up can leave X or Y rotation; only the Z angle is kept so each
            // sword turns purely in the 2D plane.
            skillInstance.transform.rotation = Quaternion.Euler(0f, 0f, skillInstance.transform.rotation.eulerAngles.z);

            // Add the instantiated sword to the list
            swordInstances.Add(skillInstance);
        }

        // Find and destroy slash attack animation that plays when player attacks after skill
        GameObject slashAnimClone = GameObject.Find(SLASH_ANIM_CLONE);
        if (slashAnimClone)
        {
            Destroy(slashAnimClone);
        }

        // Cancels the weapon's current attack before the spin starts.
        Singleton<ActiveWeapon>.Instance.AttackCancel();

        StartCoroutine(SwordSpinRoutine(swordInstances, numberOfSpins));
    }

    private List<Vector3> CalculateSwordPositions(int numberOfSwords, Vector3 center, float radius)
    {
        List<Vector3> positions = new List<Vector3>();

        // Swords are spaced evenly from angle 0: with 3 swords, 120° apart at 0°, 120° and 240°,
        // each radius units from the center.
        float anglePerSword = 360f / numberOfSwords;
        for (int i = 0; i < numberOfSwords; i++)
        {
            float angle = i * anglePerSword * Mathf.Deg2Rad;
            float x = center.x + Mathf.Cos(angle) * radius;
            float y = center.y + Mathf.Sin(angle) * radius;
            positions.Add(new Vector3(x, y, center.z));
        }
        return positions;
    }

    private IEnumerator SwordSpinRoutine(List<GameObject> swordInstances, int numberOfSpins)
    {
        GameObject activeWeapon = Singleton<ActiveWeapon>.Instance.gameObject;
        GameObject weaponCollider = Singleton<PlayerController>.Instance.GetWeaponCollider().gameObject;

        // Increase player movement speed
        float startingPlayerMovementSpeed = (Singleton<ActiveWeapon>.Instance.CurrentActiveWeapon as IWeapon).GetWeaponInfo().playerMoveSpeed;
        (Singleton<ActiveWeapon>.Instance.CurrentActiveWeapon as IWeapon).GetWeaponInfo().playerMoveSpeed += playerMovementSpeedAddition;

        // Increase player armor absorb
        float startingArmorAbsorb = clothingInfo.armorAbsorb;
        // AddModifier is called once for absorb and once for deflect; the two RemoveModifier calls
        // after the spin balance them.
        clothingInfo.AddModifier();
        clothingInfo.armorAbsorb += playerArmorAbsorbAddition;

        // Increase player armor deflect
        float startingArmorDeflect = clothingInfo.armorDeflect;
        clothingInfo.AddModifier();
        clothingInfo.armorDeflect += playerArmorDeflectAddition;

        // The regular weapon and its collider are switched off for the spin; the weapon object is
        // turned back on afterward only if the player is alive.
        activeWeapon.SetActive(false);
        weaponCollider.SetActive(false);

        float totalSpinTime = numberOfSpins * spinDuration;

        // Calculate the total angle to rotate for 'numberOfSpins' spins
        float totalAngle = numberOfSpins * 360f;
        // The rate works out to 360 / spinDuration degrees per second: 2 spins of 1 s give 720°
        // over 2 s, 360° per second. With zero spins the loop below never runs.
        float anglePerSetTime = totalAngle / totalSpinTime;

        // The accumulated angle drives the loop, which also stops early if the player dies,
        // leaving the remaining turns unplayed.
        float rotationAmount = 0f;
        // Perform the spin animation
        while (rotationAmount < totalAngle && !Singleton<PlayerHealth>.Instance.IsDead)
        {
            // Calculate the amount to rotate this frame
            float rotationThisFrame = anglePerSetTime * Time.deltaTime;

            // Rotate each sword around the player's position
            foreach (GameObject sword in swordInstances)
            {
                // Each frame every sword is snapped onto the player, so the circle offsets from
                // CalculateSwordPositions last only until the first frame; after that only their
                // starting rotations set them apart.
                sword.transform.position = Singleton<PlayerController>.Instance.transform.position;
                sword.transform.Rotate(Vector3.forward, rotationThisFrame);
            }

            rotationAmount += rotationThisFrame;
            yield return null;
        }

        foreach (GameObject sword in swordInstances)
        {
            Destroy(sword);
        }

        if (!Singleton<PlayerHealth>.Instance.IsDead)
        {
            activeWeapon.SetActive(true);
        }

        // Reset player movement speed
        (Singleton<ActiveWeapon>.Instance.CurrentActiveWeapon as IWeapon).GetWeaponInfo().playerMoveSpeed = startingPlayerMovementSpeed;

        // Armor is reset to the values saved before the spin rather than by subtracting the bonus,
        // so any other change made to it during the spin is overwritten too; movement speed above
        // is restored the same way.
        clothingInfo.armorAbsorb = startingArmorAbsorb;
        clothingInfo.armorDeflect = startingArmorDeflect;
        clothingInfo.RemoveModifier();
        clothingInfo.RemoveModifier();

        // The damage bonus starts only after the spin and the restores above, lasting 1–3 s by
        // level.
        if (empoweredStrikesLevel > 0)
        {
            StartCoroutine(IncreaseDamageRoutine(playerDamageAddition, damageAdditionDuration));
        }

        // Cleared only once the spin has finished or stopped.
        Singleton<PlayerController>.Instance.InSkill = false;
    }

    private void CheckForUpgradeLevels()
    {

        switch (oneManArmyLevel)
        {
            case 0:
                numberOfSwords = 1;
                break;
            case 1:
                numberOfSwords = 2;
                break;
            case 2:
                numberOfSwords = 3;
                break;
            case 3:
                numberOfSwords = 4;
                break;
            default:
                numberOfSwords = 1;
                break;
        }
        // Levels build on each other: 1 adds speed, 2 also absorb, 3 also deflect. Levels 0 and 1
        // assign only the speed field.
        switch (beautifulDanceLevel)
        {
            case 0:
                playerMovementSpeedAddition = 0f;
                break;
            case 1:
                playerMovementSpeedAddition = 2f;
                break;
            case 2:
                playerMovementSpeedAddition = 2f;
                playerArmorAbsorbAddition = 0.10f;
                break;
            case 3:
                playerMovementSpeedAddition = 2f;
                playerArmorAbsorbAddition = 0.10f;
                playerArmorDeflectAddition = 0.10f;
                break;
            default:
                playerMovementSpeedAddition = 0f;
                break;
        }
        // Level 0 sets no duration; IncreaseDamageRoutine runs only for levels above 0.
        switch (empoweredStrikesLevel)
        {
            case 0:
                playerDamageAddition = 0f;
                break;
            case 1:
                playerDamageAddition = 10f;
                damageAdditionDuration = 1f;
                break;
            case 2:
                playerDamageAddition = 10f;
                damageAdditionDuration = 2f;
                break;
            case 3:
                playerDamageAddition = 10f;
                damageAdditionDuration = 3f;
                break;
        }
    }

    protected override void UpdateUpgradeLevels()
    {
        base.UpdateUpgradeLevels();
        oneManArmyLevel = upgradeOneLevel;
        beautifulDanceLevel = upgradeTwoLevel;  //0 - 3
        empoweredStrikesLevel = upgradeThreeLevel;  //0 - 3
    }
    private IEnumerator IncreaseDamageRoutine(float damageAddition, float duration)
    {
        weaponInfo.AddModifier();
        // The same amount is subtracted after the wait, so other damage changes made in between
        // survive.
        weaponInfo.weaponDamage += damageAddition;

        yield return new WaitForSeconds(duration);

        weaponInfo.weaponDamage -= damageAddition;
        weaponInfo.RemoveModifier();
    }
}
