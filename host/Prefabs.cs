// The prefabs the game instantiates (weapons, pop-ups, ...) as template objects, the skill
// components with their prefabs, and the combat area scene.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;

public static partial class GameScenes
{
    static WeaponInfo torch;
    static GameObject damagePopUp;

    static GameObject Prefab(string name, params Type[] components)
    {
        GameObject go = Obj(name, null, components);
        // As an asset the template is persistent, so loading a scene leaves it in place, and only
        // its copies are woken.
        Engine.MakeAsset(go);
        return go;
    }

    static void MakePrefabs()
    {
        damagePopUp = Prefab("DamagePopUp", typeof(DamagePopUpAnimation));
        Text("DamageText", damagePopUp.transform);
        // Over the pop-up's unit time the scale holds at 1, opacity falls from 1 to 0 and the
        // height rises from 0 to 0.5.
        var flat = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));
        Set(damagePopUp.GetComponent<DamagePopUpAnimation>(), "opacityCurve", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0)));
        Set(damagePopUp.GetComponent<DamagePopUpAnimation>(), "scaleCurve", flat);
        Set(damagePopUp.GetComponent<DamagePopUpAnimation>(), "heightCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0.5f)));

        torch = ScriptableObject.CreateInstance<WeaponInfo>();
        torch.name = "Torch";
        torch.playerMoveSpeed = 6;
        WeaponPrefab<TorchEquippable>(torch);

        MakeWeaponPrefabs();
        MakePickupPrefabs();
        MakeEnemyPrefabs();
        MakeSkillPrefabs();
    }

    static void BuildSkills(Transform root, TMP_Text[] cooldownTexts)
    {
        GameObject skills = Obj("SkillsManager", root, typeof(SkillsManager));
        Type[][] byKey =
        {
            new[] { typeof(SwordSpin), typeof(Salvo), typeof(Vortex), typeof(VampiricCurse) },
            new[] { typeof(OrangeExplosion), typeof(Snipe), typeof(Storm), typeof(BloodMist) },
            new[] { typeof(FlameDash), typeof(Trap), typeof(StormStep), typeof(ChainDash) },
        };
        // Row index is the key, and it picks that key's cooldown text, so cooldownTexts needs at
        // least three entries; the four skills in a row share one text.
        for (int key = 0; key < 3; key++)
            foreach (Type t in byKey[key]) Set(skills.AddComponent(t), "cooldownText", cooldownTexts[key]);
        // The passives get no cooldown text.
        skills.AddComponent<SecondChance>();
        skills.AddComponent<Berserk>();
        // Must come after the AddComponent calls above, since it looks each skill component up on
        // this object.
        SetSkillFields(skills);
    }

    // ---- the combat area ----

    static void BuildArea()
    {
        BuildCamera();
        Passage(10, Town, "FromArea", 8, "FromTown");
        Obj("Foreground", null, typeof(Tilemap));
        Tilemap water = Obj("Water", null, typeof(Tilemap)).GetComponent<Tilemap>();
        var tile = ScriptableObject.CreateInstance<Tile>();
        // Fills x 8 to 11 and y -2 to 1, 16 cells all sharing one Tile instance.
        for (int x = 8; x < 12; x++)
            for (int y = -2; y < 2; y++) water.SetTile(new Vector3Int(x, y, 0), tile);
        PlaceEnemies();
        PlaceScenery(Area);
    }
}
