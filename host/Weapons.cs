// The weapons' prefabs: the scripts the inventory spawns, with their WeaponInfo and what they fire.
// Each weapon's Animator plays an "Attack" (bow: "Fire") clip whose events the weapon script handles;
// slashes play one clip at Start that removes them.
using UnityEngine;

public static partial class GameScenes
{
    static partial void MakeWeaponPrefabs()
    {
        Set(WeaponPrefab<Sword>(sword), "slashAnimPrefab", Slash("SlashAnimPrefab"));
        sword.weaponPrefab.AddComponent<Animator>().runtimeAnimatorController = Clips()
            .Clip("Attack", (0f, "SwingUpFlipAnimEvent"), (0.15f, "SwingDownFlipAnimEvent"), (0.3f, "DoneAttackingAnimEvent"));

        GameObject hitVFX = Fading("HitVFX", 0.3f);
        GameObject arrow = Prefab("Arrow", typeof(Projectile), typeof(DamageSource));
        Sprite(arrow);
        Trigger<BoxCollider2D>(arrow, new Vector2(0.5f, 0.2f));
        Set(arrow.GetComponent<Projectile>(), "particleOnHitPrefabVFX", hitVFX);

        Bow bowScript = WeaponPrefab<Bow>(bow);
        bow.weaponPrefab.AddComponent<Animator>();
        Transform arrowSpawn = Obj("ArrowSpawnPoint", bow.weaponPrefab.transform).transform;
        arrowSpawn.localPosition = new Vector3(0.6f, 0);
        Set(Set(bowScript, "arrowSpawnPoint", arrowSpawn), "arrowPrefab", arrow);

        GameObject laser = Prefab("MagicLaser", typeof(MagicLaser), typeof(DamageSource), typeof(SpriteFade));
        Sprite(laser);
        Trigger<CapsuleCollider2D>(laser, new Vector2(1, 0.5f));

        Staff staffScript = WeaponPrefab<Staff>(staff);
        staff.weaponPrefab.AddComponent<Animator>().runtimeAnimatorController = Clips().Clip("Attack", (0.1f, "SpawnStaffProjectileAnimEvent"));
        Transform laserSpawn = Obj("MagicLaserSpawnPoint", staff.weaponPrefab.transform).transform;
        laserSpawn.localPosition = new Vector3(0.6f, 0);
        Set(Set(staffScript, "magicLaser", laser), "magicLaserSpawnPoint", laserSpawn);

        Set(Set(WeaponPrefab<Daggers>(daggers), "slashAnimOnePrefab", Slash("DaggersSlashOne")), "slashAnimTwoPrefab", Slash("DaggersSlashTwo"));
        daggers.weaponPrefab.AddComponent<Animator>().runtimeAnimatorController = Clips().Clip("Attack", (0.3f, "DoneAttackingAnimEvent"));
        // BloodMist hides the daggers' two blades, children of the weapon found by name.
        foreach (string blade in new[] { "DaggerOne", "DaggerTwo" }) Sprite(Obj(blade, daggers.weaponPrefab.transform));
    }

    /// <summary>The weapon the inventory spawns for an info: named as it, drawn, and pointing back at it.</summary>
    static T WeaponPrefab<T>(WeaponInfo info) where T : MonoBehaviour
    {
        info.weaponPrefab = Prefab(info.name, typeof(T));
        Sprite(info.weaponPrefab);
        return Set(info.weaponPrefab.GetComponent<T>(), "weaponInfo", info);
    }

    /// <summary>A slash effect: shown until its clip's DestroySelfAnimEvent.</summary>
    static GameObject Slash(string name)
    {
        GameObject slash = Prefab(name, typeof(SelfDestroy));
        Sprite(slash);
        slash.AddComponent<Animator>().runtimeAnimatorController = Clips().Clip("", (0.4f, "DestroySelfAnimEvent"));
        return slash;
    }
}
