// Stand-in for the game's own item and gun prefabs: only those the plug-in names, with plain
// made-up stats. Not the game's content.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills the pickup database with placeholder guns, a key, a goop vial and named passives, each an
/// inactive object whose id is its slot in the list; every slot between them holds null, so GetById
/// gives null there.
/// </summary>
public static class BaseItems
{
    private static readonly string[] s_passives =
    {
        "backpack", "hidden_compartment", "utility_belt", "loot_bag", "resourceful_sack", "battle_standard", "heart_purse",
        "hegemony_credit", "ancient_heros_bandana", "glass_guon_stone", "old_crest", "bracket_key", "rolling_eye", "space_friend",
    };

    internal static void Build(PickupObjectDatabase database)
    {
        var byId = new SortedDictionary<int, PickupObject>
        {
            { 35, MakeGun("gun_35", 6f) }, { 56, MakeGun("gun_56", 5f) }, { 81, MakeGun("gun_81", 7f) },
            { 67, Make<PickupObject>("key") }, { 205, MakeGoopVial() },
        };
        int next = 300;
        foreach (string name in s_passives)
            byId[next++] = Make<PassiveItem>(name);
        byId[next++] = Make<DownwellBootsItem>("gunboots");
        byId[next++] = Make<PlayerItem>("potion_of_lead_skin");
        byId[next++] = MakeGun("m1911", 5f);
        for (int id = 0; id < next; id++)
        {
            PickupObject po = byId.TryGetValue(id, out PickupObject p) ? p : null;
            if (po == null)
            {
                database.Objects.Add(null);
                continue;
            }
            database.Add(po);
            po.ForcedPositionInAmmonomicon = id;
        }
    }

    private static T Make<T>(string name) where T : PickupObject
    {
        var obj = new GameObject(name);
        obj.SetActive(false);
        obj.AddComponent<tk2dSprite>();
        obj.AddComponent<EncounterTrackable>();
        T po = obj.AddComponent<T>();
        po.itemName = name;
        po.quality = PickupObject.ItemQuality.C;
        return po;
    }

    private static Gun MakeGun(string name, float damage)
    {
        Gun gun = Make<Gun>(name);
        gun.gunSwitchGroup = name;
        var barrel = new GameObject("Barrel");
        barrel.transform.parent = gun.transform;
        gun.barrelOffset = barrel.transform;
        var bullet = new GameObject(name + "_bullet");
        bullet.SetActive(false);
        bullet.AddComponent<SpeculativeRigidbody>();
        Projectile projectile = bullet.AddComponent<Projectile>();
        projectile.baseData.damage = damage;
        gun.Volley.projectiles.Add(new ProjectileModule { projectiles = { projectile } });
        return gun;
    }

    private static SpawnObjectPlayerItem MakeGoopVial()
    {
        var flask = new GameObject("goop_vial_thrown");
        flask.SetActive(false);
        flask.AddComponent<tk2dSprite>();
        var animation = flask.AddComponent<tk2dSpriteAnimation>();
        foreach (string clip in new[] { "vial_toss", "vial_burst" })
            animation.clips.Add(new tk2dSpriteAnimationClip { name = clip, frames = new tk2dSpriteAnimationFrame[0], fps = 10f });
        var animator = flask.AddComponent<tk2dSpriteAnimator>();
        animator.Library = animation;
        animator.playAutomatically = true;
        var goop = flask.AddComponent<ThrownGoopItem>();
        goop.goop = ResourceManager.LoadAssetBundle("shared_auto_001").LoadAsset<GoopDefinition>("poison_goop");
        goop.burstAnim = "vial_burst";
        SpawnObjectPlayerItem vial = Make<SpawnObjectPlayerItem>("goop_vial");
        vial.objectToSpawn = flask;
        vial.tossForce = 6f;
        return vial;
    }
}
