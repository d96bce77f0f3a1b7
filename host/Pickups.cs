// The drops (gold coin, heart, stamina globe) that PickupSpawner instantiates, and the scenery:
// destructibles that drop them when hit, and scenery that fades while the player is behind it.
using UnityEngine;

public static partial class GameScenes
{
    static GameObject destroyVFX;

    static GameObject Pickup(string type, int amount)
    {
        GameObject pickup = Prefab(type, typeof(Rigidbody2D));
        Sprite(pickup);
        Trigger<CircleCollider2D>(pickup, new Vector2(0.5f, 0.5f));
        Set(Set(pickup.AddComponent<PickupItem>(), "pickupType", type), "amount", amount);
        return pickup;
    }

    static partial void MakePickupPrefabs()
    {
        goldCoin = Pickup("GoldCoin", 5);
        healthHeart = Pickup("HealthHeart", 20);
        staminaGlobe = Pickup("StaminaGlobe", 1);
        destroyVFX = Fading("DestroyVFX", 1f);
    }

    static partial void PlaceScenery(string scene)
    {
        GameObject tree = Obj("Tree", new Vector2(-3, 3));
        Sprite(tree);
        Trigger<BoxCollider2D>(tree, new Vector2(1, 2));
        tree.AddComponent<TransparentDetection>();
        if (scene != Area) return;

        GameObject pot = Obj("Pot", new Vector2(-1.5f, 8));
        Sprite(pot);
        pot.AddComponent<BoxCollider2D>();
        Set(pot.AddComponent<Destructible>(), "destroyVFX", destroyVFX);
        Drops(pot);
    }

    /// <summary>What a destroyed pot or a killed enemy leaves: one to three random pickups.</summary>
    static void Drops(GameObject go)
    {
        var spawner = go.AddComponent<PickupSpawner>();
        Set(Set(Set(spawner, "goldCoin", goldCoin), "healthHeart", healthHeart), "staminaGlobe", staminaGlobe);
        Set(Set(spawner, "randomRangeMin", 1), "randomRangeMax", 3);
    }
}
