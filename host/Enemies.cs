// The combat area's enemies (a Slime that bumps, a Shooter, a Grape) built in the scene, and the
// prefabs they instantiate: status marks, death effect, the shooter's bullet, the grape's lobbed
// grape with its shadow and splatter.
using System;
using System.Linq;
using UnityEngine;

public static partial class GameScenes
{
    /// <summary>
    /// Each pair holds an EnemyHealth field name and the name of that mark's prefab.
    /// MakeEnemyPrefabs builds markPrefabs in this order, and Enemy assigns markPrefabs[i] to the
    /// field in pair i, so the two arrays must match in length and order.
    /// </summary>
    static readonly (string field, string name)[] enemyMarks =
    {
        ("weakMarkPrefab", "MarkWeak"), ("burningMarkPrefab", "MarkBurning"), ("bleedingMarkPrefab", "MarkBleeding"),
        ("stunnedMarkPrefab", "MarkStunned"), ("vampCursedMarkPrefab", "MarkVampiricCurse"),
        ("slowedMarkPrefab", "MarkSlowed"), ("staticMarkPrefab", "MarkStaticElectricity"),
    };
    static GameObject[] markPrefabs;
    /// <summary>
    /// Filled by MakeEnemyPrefabs and read through Enemy and PlaceEnemies, so MakeEnemyPrefabs has
    /// to run first or the enemies are given null prefabs.
    /// </summary>
    static GameObject enemyDeathVFX, shooterBullet, grapeProjectile, grapeSplatter;

    /// <summary>An effect that removes itself (SelfDestroy) when its particles have played.</summary>
    static GameObject Effect(string name, float seconds, params Type[] components)
    {
        // The ParticleSystem and SelfDestroy are appended after any components the caller asks
        // for.
        GameObject vfx = Prefab(name, components.Append(typeof(ParticleSystem)).Append(typeof(SelfDestroy)).ToArray());
        // Sets how long the particles play, 0.5 for both EnemyDeathVFX and BulletHitVFX.
        vfx.GetComponent<ParticleSystem>().duration = seconds;
        return vfx;
    }

    static partial void MakeEnemyPrefabs()
    {
        // ConvertAll keeps the order of enemyMarks, which the index pairing in Enemy depends on.
        markPrefabs = Array.ConvertAll(enemyMarks, m => Sprite(Prefab(m.name)).gameObject);
        enemyDeathVFX = Effect("EnemyDeathVFX", 0.5f);

        shooterBullet = Prefab("ShooterBullet", typeof(Projectile));
        Sprite(shooterBullet);
        Trigger<CircleCollider2D>(shooterBullet, new Vector2(0.3f, 0.3f));
        var bullet = shooterBullet.GetComponent<Projectile>();
        Set(bullet, "particleOnHitPrefabVFX", Effect("BulletHitVFX", 0.5f));
        Set(bullet, "moveSpeed", 8f);
        // Marked as an enemy projectile, so it deals its 8 damage to the player.
        Set(bullet, "isEnemyProjectile", true);
        Set(bullet, "damageToPlayer", 8f);

        grapeSplatter = Prefab("GrapeSplatter", typeof(SpriteFade), typeof(GrapeSplatter));
        Sprite(grapeSplatter);
        Trigger<CapsuleCollider2D>(grapeSplatter, new Vector2(1.4f, 1f));
        GameObject shadow = Prefab("GrapeShadow");
        Sprite(shadow).color = new Color(0, 0, 0, 0.5f);
        grapeProjectile = Prefab("GrapeProjectile", typeof(GrapeProjectile));
        Sprite(grapeProjectile);
        var lob = grapeProjectile.GetComponent<GrapeProjectile>();
        // The lob's curve starts at 0, peaks at 1 halfway through and returns to 0 at the end,
        // giving a symmetric arc.
        Set(lob, "animCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0)));
        Set(lob, "grapeProjectileShadow", shadow);
        Set(lob, "splatterPrefab", grapeSplatter);
    }

    static partial void PlaceEnemies()
    {
        // The Slime has 50 health, a move speed of 1.5 and a detection range of 3. Its attack
        // range is 0, so it has to reach the player to bump them.
        GameObject slime = Enemy("Slime", new Vector2(4, 0), 50f, 1.5f, 3f);
        slime.AddComponent<Slime>();
        SetAI(slime, slime.AddComponent<Bumper>(), 0f, 10f);

        GameObject shooter = Enemy("Shooter", new Vector2(-6, 4), 40f, 0.5f, 4f);
        var shoot = shooter.AddComponent<Shooter>();
        Set(shoot, "bulletPrefab", shooterBullet);
        // Each burst fires 3 bullets spread across 30 degrees.
        Set(shoot, "projectilesPerBurst", 3);
        Set(shoot, "angleSpread", 30f);
        SetAI(shooter, shoot, 4f, 15f);

        GameObject grape = Enemy("Grape", new Vector2(-6, -4), 60f, 1f, 4f);
        var lobber = grape.AddComponent<Grape>();
        Set(lobber, "grapeProjectilePrefab", grapeProjectile);
        // The Attack clip carries an event at 0.3 that calls SpawnProjectileAnimEvent.
        grape.AddComponent<Animator>().runtimeAnimatorController = Clips().Clip("Attack", (0.3f, "SpawnProjectileAnimEvent"));
        Set(grape.AddComponent<Spawner>(), "objectToSpawn", grapeSplatter);
        SetAI(grape, lobber, 4f, 20f);
    }

    // Seen within detectionRange all round; kept far enough from the area's entrance and exit that
    // arriving or leaving is not "in combat".
    static GameObject Enemy(string name, Vector2 position, float health, float moveSpeed, float detectionRange)
    {
        GameObject enemy = Obj(name, position, null, typeof(Rigidbody2D), typeof(AudioSource), typeof(KnockBack), typeof(Flash));
        enemy.layer = EnemyLayer;
        // Heavy, as GravitySource expects of enemies, with a top-down body's drag so a push dies away.
        Rigidbody2D body = enemy.GetComponent<Rigidbody2D>();
        body.mass = 100f;
        body.drag = 10f;
        enemy.AddComponent<CapsuleCollider2D>().size = new Vector2(0.8f, 0.8f);
        Sprite(enemy);
        Set(enemy.AddComponent<EnemyPathFinding>(), "moveSpeed", moveSpeed);
        var enemyHealth = enemy.AddComponent<EnemyHealth>();
        Set(enemyHealth, "startingHealth", health);
        Set(enemyHealth, "deathVFXPrefab", enemyDeathVFX);
        Set(enemyHealth, "hitSounds", new AudioClip[0]);
        Set(enemyHealth, "deathSounds", new AudioClip[0]);
        // Pairs each mark field with the prefab built at the same index.
        for (int i = 0; i < enemyMarks.Length; i++) Set(enemyHealth, enemyMarks[i].field, markPrefabs[i]);
        var detector = enemy.AddComponent<PlayerDetector>();
        // Set returns its target, which lets the three detector fields be set in one chained call.
        Set(Set(Set(detector, "detectorType", PlayerDetector.Type.Enemy), "detectionAngle", 360f), "detectionRange", detectionRange);
        Drops(enemy);
        return enemy;
    }

    static void SetAI(GameObject enemy, MonoBehaviour enemyType, float attackRange, float xp)
    {
        var ai = enemy.AddComponent<EnemyAI>();
        // The player's XP gain differs by enemy: 10 for the Slime, 15 for the Shooter and 20 for
        // the Grape.
        Set(Set(Set(ai, "enemyType", enemyType), "attackRange", attackRange), "playerXpGain", xp);
        Set(ai, "roamRange", 2f);
        // Derived from the attack range. The Slime's 0 gives false, so it keeps moving while
        // bumping; the Shooter's and Grape's 4 gives true, so they stand still while attacking.
        Set(ai, "stopMovingWhileAttacking", attackRange > 0);
    }
}
