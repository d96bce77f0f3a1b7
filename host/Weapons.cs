// The weapons' prefabs: the scripts the inventory spawns, with their WeaponInfo and what they fire.
// Each weapon's Animator plays an "Attack" (bow: "Fire") clip whose events the weapon script handles;
// slashes play one clip at Start that removes them.
using UnityEngine;

public static partial class GameScenes
{
    static partial void MakeWeaponPrefabs()
    {
        sword.weaponPrefab = Prefab("Sword", typeof(Sword));
        Sprite(sword.weaponPrefab);
        sword.weaponPrefab.AddComponent<Animator>().runtimeAnimatorController = Clips()
            .Clip("Attack", (0f, "SwingUpFlipAnimEvent"), (0.15f, "SwingDownFlipAnimEvent"), (0.3f, "DoneAttackingAnimEvent"));
        Set(sword.weaponPrefab.GetComponent<Sword>(), "weaponInfo", sword);
        Set(sword.weaponPrefab.GetComponent<Sword>(), "slashAnimPrefab", Slash("SlashAnimPrefab"));

        GameObject hitVFX = Fading("HitVFX", 0.3f);
        GameObject arrow = Prefab("Arrow", typeof(Projectile), typeof(DamageSource));
        Sprite(arrow);
        Trigger<BoxCollider2D>(arrow, new Vector2(0.5f, 0.2f));
        Set(arrow.GetComponent<Projectile>(), "particleOnHitPrefabVFX", hitVFX);

        bow.weaponPrefab = Prefab("Bow", typeof(Bow));
        Sprite(bow.weaponPrefab);
        bow.weaponPrefab.AddComponent<Animator>();
        Transform arrowSpawn = Obj("ArrowSpawnPoint", bow.weaponPrefab.transform).transform;
        arrowSpawn.localPosition = new Vector3(0.6f, 0);
        Set(bow.weaponPrefab.GetComponent<Bow>(), "weaponInfo", bow);
        Set(bow.weaponPrefab.GetComponent<Bow>(), "arrowSpawnPoint", arrowSpawn);
        Set(bow.weaponPrefab.GetComponent<Bow>(), "arrowPrefab", arrow);

        GameObject laser = Prefab("MagicLaser", typeof(MagicLaser), typeof(DamageSource), typeof(SpriteFade));
        Sprite(laser);
        Trigger<CapsuleCollider2D>(laser, new Vector2(1, 0.5f));

        staff.weaponPrefab = Prefab("Staff", typeof(Staff));
        Sprite(staff.weaponPrefab);
        staff.weaponPrefab.AddComponent<Animator>().runtimeAnimatorController = Clips().Clip("Attack", (0.1f, "SpawnStaffProjectileAnimEvent"));
        Transform laserSpawn = Obj("MagicLaserSpawnPoint", staff.weaponPrefab.transform).transform;
        laserSpawn.localPosition = new Vector3(0.6f, 0);
        Set(staff.weaponPrefab.GetComponent<Staff>(), "weaponInfo", staff);
        Set(staff.weaponPrefab.GetComponent<Staff>(), "magicLaser", laser);
        Set(staff.weaponPrefab.GetComponent<Staff>(), "magicLaserSpawnPoint", laserSpawn);

        daggers.weaponPrefab = Prefab("Daggers", typeof(Daggers));
        Sprite(daggers.weaponPrefab);
        daggers.weaponPrefab.AddComponent<Animator>().runtimeAnimatorController = Clips().Clip("Attack", (0.3f, "DoneAttackingAnimEvent"));
        Set(daggers.weaponPrefab.GetComponent<Daggers>(), "weaponInfo", daggers);
        Set(daggers.weaponPrefab.GetComponent<Daggers>(), "slashAnimOnePrefab", Slash("DaggersSlashOne"));
        Set(daggers.weaponPrefab.GetComponent<Daggers>(), "slashAnimTwoPrefab", Slash("DaggersSlashTwo"));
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
