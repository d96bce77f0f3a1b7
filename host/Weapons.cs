// The weapons' prefabs: the scripts the inventory spawns, with their WeaponInfo and what they fire.
using UnityEngine;

public static partial class GameScenes
{
    static partial void MakeWeaponPrefabs()
    {
        sword.weaponPrefab = Prefab("Sword", typeof(Sword));
        Sprite(sword.weaponPrefab);
        sword.weaponPrefab.AddComponent<Animator>();
        Set(sword.weaponPrefab.GetComponent<Sword>(), "weaponInfo", sword);

        bow.weaponPrefab = Prefab("Bow", typeof(Bow));
        Sprite(bow.weaponPrefab);
        bow.weaponPrefab.AddComponent<Animator>();
        Transform arrowSpawn = Obj("ArrowSpawnPoint", bow.weaponPrefab.transform).transform;
        arrowSpawn.localPosition = new Vector3(0.6f, 0);
        Set(bow.weaponPrefab.GetComponent<Bow>(), "weaponInfo", bow);
        Set(bow.weaponPrefab.GetComponent<Bow>(), "arrowSpawnPoint", arrowSpawn);

        staff.weaponPrefab = Prefab("Staff", typeof(Staff));
        Sprite(staff.weaponPrefab);
        staff.weaponPrefab.AddComponent<Animator>();
        Set(staff.weaponPrefab.GetComponent<Staff>(), "weaponInfo", staff);

        daggers.weaponPrefab = Prefab("Daggers", typeof(Daggers));
        Sprite(daggers.weaponPrefab);
        daggers.weaponPrefab.AddComponent<Animator>();
        Set(daggers.weaponPrefab.GetComponent<Daggers>(), "weaponInfo", daggers);
    }
}
