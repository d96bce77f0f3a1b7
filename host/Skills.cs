// The skills' prefabs (template objects carrying the scripts the skill code reads; art blank) and the
// serialized fields of the skill components on SkillsManager: prefabs, infos, cooldowns and kinds.
using System;
using System.Linq;
using UnityEngine;

public static partial class GameScenes
{
    /// <summary>
    /// Filled once by MakeSkillPrefabs and only read by SetSkillFields, so MakeSkillPrefabs has to
    /// run first or the skills would be given null prefabs.
    /// </summary>
    static GameObject skillHitVFX, swordSpinSword, explosionFire, cursedExplosion, trapAnim;
    /// <summary>
    /// The per-level arrays (explosions, salvoArrows, traps) hold four entries, indexed by level 0
    /// to 3; explosionEchoes holds three and flameDashFires eight.
    /// </summary>
    static GameObject[] explosions, explosionEchoes, flameDashFires, salvoArrows, traps;
    static GameObject flameDashCollider, flameDashTrail, snipeArrow, snipeChargeAnim, vortex;
    static GameObject stormBounds, stormLightning, stormStepLightning, vampiricCurse, bloodMist, bloodMistDagger;
    static GameObject chainDashCollider, chainDashTrail;

    /// <summary>A drawn Effect: a skill object that removes itself when its effect has played.</summary>
    static GameObject Fading(string name, float seconds, params Type[] components)
    {
        GameObject go = Effect(name, seconds, components);
        Sprite(go);
        return go;
    }

    /// <summary>The name the editor gives a copy: "Trap", "Trap 1", "Trap 2", ...</summary>
    static string Numbered(string name, int copy) => copy == 0 ? name : name + " " + copy;

    /// <summary>Deals the given percentage of the equipped weapon's damage.</summary>
    static GameObject SkillDamage(GameObject go, float percentage)
    {
        // Set returns the component it was given, which lets both fields be written on the same
        // DamageSource; each call adds another DamageSource, so an object should go through this
        // only once.
        Set(Set(go.AddComponent<DamageSource>(), "isSkill", true), "skillDamagePercentage", percentage);
        return go;
    }

    static GameObject Burning(GameObject go, float seconds, float chance = 100f)
    {
        // The chance defaults to 100, a sure burn; the explosion levels pass lower chances.
        Set(Set(go.AddComponent<BurningStatusEffectSource>(), "burnDuration", seconds), "chance", chance);
        return go;
    }

    static GameObject Refunding(GameObject go, DecreaseCooldownPerEnemy.SkillType skill)
    {
        // The skill type tells the component which skill's cooldown to shorten for each enemy the
        // object touches.
        Set(go.AddComponent<DecreaseCooldownPerEnemy>(), "skillType", skill);
        return go;
    }

    static GameObject Stunning(GameObject go)
    {
        Set(Set(go.AddComponent<StunnedStatusEffectSource>(), "againstEnemy", true), "isSkill", true);
        return go;
    }

    static GameObject SkillProjectile(string name, float percentage, params Type[] components)
    {
        // Projectile is put ahead of the extra types, so every skill projectile has one even when
        // no other component is asked for.
        GameObject go = Prefab(name, components.Prepend(typeof(Projectile)).ToArray());
        Sprite(go);
        Trigger<BoxCollider2D>(go, new Vector2(0.5f, 0.2f));
        // Reads skillHitVFX, so that prefab has to exist before the first SkillProjectile call,
        // which is why MakeSkillPrefabs builds it first.
        Set(go.GetComponent<Projectile>(), "particleOnHitPrefabVFX", skillHitVFX);
        return SkillDamage(go, percentage);
    }

    /// <summary>An explosion whose CircleCollider2D OrangeExplosion grows from 0.065 to 0.22 (scaled by 10).</summary>
    static GameObject Explosion(string name, float percentage)
    {
        GameObject go = Fading(name, 0.5f);
        // The tenfold scale applies to the collider as well, so its 0.13 size is multiplied by ten
        // in the world.
        go.transform.localScale = new Vector3(10, 10, 1);
        Trigger<CircleCollider2D>(go, new Vector2(0.13f, 0.13f));
        return SkillDamage(go, percentage);
    }

    /// <summary>A lightning strike: its collider starts off; the skill switches it on for a moment.</summary>
    static GameObject Strike(string name, DecreaseCooldownPerEnemy.SkillType skill, float size)
    {
        GameObject go = Fading(name, 0.6f, typeof(Lightning), typeof(StaticElectricityStatusEffectSource));
        // Trigger returns the collider it adds, which is what lets it be switched off here until
        // the skill turns it on.
        Trigger<BoxCollider2D>(go, new Vector2(size, size)).enabled = false;
        // Each wrapper adds its component and returns the same object: damage at 100 percent, then
        // a stun, then the cooldown refund.
        return Refunding(Stunning(SkillDamage(go, 100f)), skill);
    }

    static partial void MakeSkillPrefabs()
    {
        // Built before anything else because SkillProjectile wires it into every skill projectile.
        skillHitVFX = Fading("SkillHitVFX", 0.3f);

        // Sword
        swordSpinSword = SkillDamage(Prefab("SwordSpinSword"), 100f);
        Sprite(swordSpinSword);
        // The offset moves the hit box 1.2 units above the pivot, along the blade rather than over
        // the holder.
        Trigger<BoxCollider2D>(swordSpinSword, new Vector2(1f, 1f)).offset = new Vector2(0, 1.2f);
        explosions = new GameObject[4];
        for (int level = 0; level < 4; level++)
        {
            explosions[level] = Explosion(Numbered("OrangeExplosion", level), 200f);
            // Level 0 does not burn; levels 1, 2 and 3 burn for 3 s with chances of 100/3 ≈ 33.3,
            // 66.7 and 100 percent.
            if (level > 0) Burning(explosions[level], 3f, level * 100f / 3);
        }
        // The echoes deal 100, 150 and 200 percent, one entry per echo.
        explosionEchoes = new[] { Explosion("ExplosionEcho", 100f), Explosion("ExplosionEcho 1", 150f), Explosion("ExplosionEcho 2", 200f) };
        explosionFire = Burning(Prefab("ExplosionFire"), 3f);
        Sprite(explosionFire);
        Trigger<CircleCollider2D>(explosionFire, new Vector2(1f, 1f));
        flameDashTrail = Prefab("FlameDashTrail", typeof(TrailRenderer));
        flameDashCollider = SkillDamage(Prefab("FlameDashCollider", typeof(TriggerColliderTracker)), 100f);
        Trigger<CapsuleCollider2D>(flameDashCollider, new Vector2(1f, 1f));
        flameDashFires = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            // i / 2 is integer division, so the eight fires burn for 3, 3, 4, 4, 5, 5, 6 and 6
            // seconds.
            flameDashFires[i] = Burning(Prefab(Numbered("FlameDashFire", i)), 3f + i / 2);
            Sprite(flameDashFires[i]);
            Trigger<CircleCollider2D>(flameDashFires[i], new Vector2(1.2f, 1.2f));
        }

        // Bow: the salvo arrows by name ("SalvoArrow 3" counts hits towards Weak), the snipe arrow.
        salvoArrows = new GameObject[4];
        for (int level = 0; level < 4; level++)
            salvoArrows[level] = SkillProjectile(Numbered("SalvoArrow", level), 50f + 10 * level, typeof(Rigidbody2D));
        snipeArrow = SkillProjectile("SnipeArrow", 500f, typeof(BleedingStatusEffectSource), typeof(WeakStatusEffectSource));
        snipeChargeAnim = Prefab("SnipeChargeAnim");
        Sprite(snipeChargeAnim);
        // Built before the trap loop because each trap's InstantiateOnTriggerEnter is pointed at
        // it.
        trapAnim = Prefab("TrapAnim");
        Sprite(trapAnim);
        traps = new GameObject[4];
        for (int level = 0; level < 4; level++)
        {
            GameObject trap = Prefab(Numbered("Trap", level), typeof(TriggerColliderTracker), typeof(InstantiateOnTriggerEnter));
            Sprite(trap);
            // The collider size grows with level: 2, 2.5, 3 and 3.5.
            Trigger<CircleCollider2D>(trap, new Vector2(2f + level * 0.5f, 0));
            // The slow is added with a duration of zero.
            Set(trap.AddComponent<SlowStatusEffectSource>(), "duration", 0f);
            // When something enters a trap, a copy of trapAnim is spawned and removed again after
            // its delay.
            Set(Set(trap.GetComponent<InstantiateOnTriggerEnter>(), "objectToInstantiate", trapAnim), "destroyAfterDelay", true);
            traps[level] = Refunding(Stunning(trap), DecreaseCooldownPerEnemy.SkillType.Trap);
        }

        // Staff
        vortex = Prefab("Vortex", typeof(WeakStatusEffectSource), typeof(SlowStatusEffectSource), typeof(TriggerColliderTracker), typeof(GravitySource));
        Sprite(vortex);
        Trigger<CircleCollider2D>(vortex, new Vector2(3f, 3f));
        // The vortex's GravitySource has turnOffMass set.
        Set(vortex.GetComponent<GravitySource>(), "turnOffMass", true);
        stormBounds = Prefab("StormBounds");
        // Sprite returns the renderer, so the storm area can be drawn at 30 percent opacity.
        Sprite(stormBounds).color = new Color(1, 1, 1, 0.3f);
        stormBounds.transform.localScale = new Vector3(4, 4, 1);
        // The storm's strikes use a 1.5 hit box and StormStep's a larger 2.5; each refunds its own
        // skill's cooldown.
        stormLightning = Strike("StormLightning", DecreaseCooldownPerEnemy.SkillType.LightningStorm, 1.5f);
        stormStepLightning = Strike("StormStepLightning", DecreaseCooldownPerEnemy.SkillType.StormStep, 2.5f);

        // Daggers
        cursedExplosion = SkillDamage(Fading("CursedExplosion", 0.3f), 100f);
        Trigger<CircleCollider2D>(cursedExplosion, new Vector2(3f, 3f));
        vampiricCurse = Refunding(Fading("VampiricCurse", 1f, typeof(VampiricCurseSource)), DecreaseCooldownPerEnemy.SkillType.VampiricCurse);
        Trigger<CircleCollider2D>(vampiricCurse, new Vector2(6f, 6f));
        Set(vampiricCurse.GetComponent<VampiricCurseSource>(), "enemyExplosionPrefab", cursedExplosion);
        bloodMist = Prefab("BloodMist", typeof(WeakStatusEffectSource), typeof(BleedingStatusEffectSource), typeof(TriggerColliderTracker), typeof(Animator));
        Sprite(bloodMist).color = new Color(1, 0, 0, 0.5f);
        Trigger<CircleCollider2D>(bloodMist, new Vector2(4f, 4f));
        bloodMistDagger = SkillProjectile("BloodMistDagger", 50f, typeof(Rigidbody2D), typeof(BleedingStatusEffectSource));
        // The blood mist daggers stop after 6 units.
        Set(bloodMistDagger.GetComponent<Projectile>(), "projectileRange", 6f);
        chainDashTrail = Prefab("ChainDashTrail", typeof(TrailRenderer));
        chainDashCollider = SkillDamage(Prefab("ChainDashCollider", typeof(BleedingStatusEffectSource)), 100f);
        Trigger<CapsuleCollider2D>(chainDashCollider, new Vector2(1f, 1f));
    }

    /// <summary>
    /// Expects the skill component to be on the skills object already; this only fills in the two
    /// fields shared by all skills, with hasDuration false unless asked.
    /// </summary>
    static T SkillFields<T>(GameObject skills, float cooldown, bool hasDuration = false) where T : Skill
    {
        var skill = skills.GetComponent<T>();
        Set(Set(skill, "cooldown", cooldown), "hasDuration", hasDuration);
        return skill;
    }

    static partial void SetSkillFields(GameObject skills)
    {
        var swordSpin = SkillFields<SwordSpin>(skills, 8f, true);
        Set(Set(Set(swordSpin, "skillPrefab", swordSpinSword), "clothingInfo", clothing), "weaponInfo", sword);
        Set(swordSpin, "numberOfSpins", 2);
        var explosion = SkillFields<OrangeExplosion>(skills, 6f);
        // The explosion gets all four level prefabs, a one-element fire array and the three
        // echoes.
        Set(Set(Set(explosion, "skillPrefabs", explosions), "firesToSpawn", new[] { explosionFire }), "echoPrefabs", explosionEchoes);
        var flameDash = SkillFields<FlameDash>(skills, 5f, true);
        // These fields take components, not objects, so the prefabs' TrailRenderer and
        // CapsuleCollider2D are what get passed.
        Set(flameDash, "flameDashTrailRendererPrefab", flameDashTrail.GetComponent<TrailRenderer>());
        Set(flameDash, "flameDashColliderPrefab", flameDashCollider.GetComponent<CapsuleCollider2D>());
        Set(Set(flameDash, "firePrefabs", flameDashFires), "clothingInfo", clothing);

        var salvo = SkillFields<Salvo>(skills, 8f, true);
        // The fire sound is an AudioClip made in code that only carries a name.
        Set(Set(Set(salvo, "arrowPrefabs", salvoArrows), "weaponInfo", bow), "salvoFireSounds", new[] { new AudioClip { name = "SalvoFire" } });
        Set(Set(Set(SkillFields<Snipe>(skills, 10f, true), "arrowPrefab", snipeArrow), "animPrefab", snipeChargeAnim), "weaponInfo", bow);
        // The trap skill has a 12 s cooldown and no duration, and gets the four level prefabs plus
        // the shared trap animation.
        Set(Set(SkillFields<Trap>(skills, 12f), "trapPrefabs", traps), "trapAnimPrefab", trapAnim);

        // Vortex lasts 5 s on a 12 s cooldown.
        Set(Set(SkillFields<Vortex>(skills, 12f), "vortexPrefab", vortex), "duration", 5f);
        Set(Set(SkillFields<Storm>(skills, 15f, true), "boundsPrefab", stormBounds), "lightningPrefab", stormLightning);
        Set(SkillFields<StormStep>(skills, 6f), "lightningPrefab", stormStepLightning);

        Set(SkillFields<VampiricCurse>(skills, 10f), "skillPrefab", vampiricCurse);
        var mist = SkillFields<BloodMist>(skills, 15f, true);
        Set(Set(mist, "skillPrefab", bloodMist), "daggerPrefab", bloodMistDagger);
        // Blood mist throws eight daggers and lasts 5 s.
        Set(Set(mist, "numberOfDaggers", 8), "skillDuration", 5f);
        var chainDash = SkillFields<ChainDash>(skills, 3f);
        // Chain dash has a 3 s cooldown and uses charges.
        Set(chainDash, "hasCharges", true);
        Set(chainDash, "chainDashTrailRendererPrefab", chainDashTrail.GetComponent<TrailRenderer>());
        Set(chainDash, "chainDashColliderPrefab", chainDashCollider.GetComponent<CapsuleCollider2D>());

        // Passives: no message on cooldown. Berserk is gated by PlayerHealth.InBerserk, which its
        // own routine clears after 5 s, so it has no cooldown of its own.
        Set(SkillFields<SecondChance>(skills, 60f), "isPassive", true);
        var berserk = SkillFields<Berserk>(skills, 0f);
        // The berserk look is a new material on the "Sprites/Default" shader, looked up by name at
        // setup.
        Set(Set(berserk, "isPassive", true), "berserkMaterial", new Material(Shader.Find("Sprites/Default")));
        // Berserk is given all four weapon infos.
        Set(Set(Set(Set(berserk, "swordWeaponInfo", sword), "bowWeaponInfo", bow), "staffWeaponInfo", staff), "daggersWeaponInfo", daggers);
    }
}
