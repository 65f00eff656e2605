/*
 * Defines the Snarky Fifty-Sevem pistol. Init clones the gun with id 35, takes its projectile
 * module from the gun with id 56, and replaces the module's first projectile with a stronger,
 * piercing copy. The behaviour component adds nothing at runtime, so all setup happens in Init,
 * which must run before the static item field is read.
 */
using System;
using Gungeon;
using Alexandria.ItemAPI;
using Alexandria.Misc;
using MonoMod.RuntimeDetour;
using UnityEngine;

namespace CyroTor.Items.Guns
{
    public class Snark57 : GunBehaviour
    {
        public static PickupObject item;
        public static int metaCost = 13;
        private static string itemTrueName = "Snarky Fifty-Sevem";
        private static string itemAltKey0 = ItemPack0.pre0+":"+itemTrueName.ToLower().Replace(" ", "_");
        private static string itemAltKey1 = ItemPack0.pre0+":snarky_57";
        private static string itemAltKey2 = ItemPack0.pre0+":snark57";
        private static string itemAltKey3 = ItemPack0.pre0+":snarky57";

        public static void Init()
        {
            string name = "snark_57";
            string shortdesc = "Ass Biter";
            string longdesc =
                "A seven-shooter pistol that packs quite a punch and a hefty magazine.\n" +
                "However, this weapon takes effort to reload, and could leave you open in the process.\n\n" +
                "At the ready or on your hip, it's pretty stylish either way, though.\n";
            string sprite = "snarkgun";
            int spriteFPS = 5;
            int fireFPS = 10;
            int reloadFPS = 5;

            Gun gun = ETGMod.Databases.Items.NewGun(name, PickupObjectDatabase.GetById(35) as Gun, "rxmi0:"+sprite);
            // Moves the new gun's item key from the outdated_gun_mods prefix to the pack prefix,
            // so lookups use ItemPack0.pre0.
            Game.Items.Rename("outdated_gun_mods:" + name, ItemPack0.pre0+":" + name);
            gun.gameObject.AddComponent<Snark57>();
            //Action-Adjustment
            gun.SetShortDescription(shortdesc);
            // Descriptions and name are set directly on the gun rather than through
            // ItemBuilder.SetupItem as the other items here do.
            gun.SetLongDescription(longdesc);
            gun.SetName(itemTrueName);
            gun.ForcedPositionInAmmonomicon = Game.Items.Get("m1911").ForcedPositionInAmmonomicon - 1;
            //Sprite-Setting
            gun.gunSwitchGroup = (PickupObjectDatabase.GetById(81) as Gun).gunSwitchGroup;
            gun.SetupSprite(null, "rxmi0:snarkgun_idle_001", spriteFPS);
            gun.SetAnimationFPS(gun.shootAnimation, fireFPS);
            gun.SetAnimationFPS(gun.reloadAnimation, reloadFPS);
            //Gun-Mechanics
            gun.AddProjectileModuleFrom((PickupObjectDatabase.GetById(56) as Gun), true, false);
            gun.InfiniteAmmo = false;
            gun.DefaultModule.ammoCost = 1;
            gun.DefaultModule.shootStyle = ProjectileModule.ShootStyle.SemiAutomatic; // SemiAutomatic, Automatic, Burst , Charged
            gun.DefaultModule.sequenceStyle = ProjectileModule.ProjectileSequenceStyle.Random;
            // With seven shots and a 0.22 s cooldown, the first and seventh shots are at least
            // 1.32 s apart. Each clip is then followed by a 4.3 s reload.
            gun.reloadTime = 4.3f;
            gun.DefaultModule.cooldownTime = 0.22f;
            gun.DefaultModule.numberOfShotsInClip = 7;
            gun.barrelOffset.transform.localPosition = new Vector3(1.35f, 0.75f, 0f); // float for right or left, float for up or down
            gun.SetBaseMaxAmmo(356);
            gun.gunClass = GunClass.PISTOL;

            //Custom-Bullet-Stuff
            Projectile bullet = UnityEngine.Object.Instantiate<Projectile>(gun.DefaultModule.projectiles[0]); //projectile
            // The copy cloned just above is the default module's first projectile as it stands
            // after the module copy, so the edits below touch only this copy. It is deactivated,
            // marked as a fake prefab and kept across scene loads because the module keeps
            // pointing at it.
            bullet.gameObject.SetActive(false);
            FakePrefab.MarkAsFakePrefab(bullet.gameObject);
            UnityEngine.Object.DontDestroyOnLoad(bullet.gameObject);
            // Multiplies the copied damage by 7.3; a base of 10 would become 73.
            bullet.baseData.damage *= 730.0f/100.0f;
            bullet.transform.parent = gun.barrelOffset;
            var pierceModifier = bullet.gameObject.GetOrAddComponent<PierceProjModifier>();
            pierceModifier.penetratesBreakables = true;
            // Each shot passes through up to three enemies and also through breakables.
            pierceModifier.penetration = 3;
            gun.DefaultModule.ammoType = GameUIAmmoType.AmmoType.SKULL;
            // Only slot 0 is swapped. With the Random sequence style, any other projectiles in the
            // module keep their copied stats.
            gun.DefaultModule.projectiles[0] = bullet;

            ETGMod.Databases.Items.Add(gun, null, "ANY");
            // PickupObjectId is assigned by the Add call, so this lookup has to come after it.
            item = PickupObjectDatabase.GetById(gun.PickupObjectId);

            gun.AddPassiveStatModifier(PlayerStats.StatType.Coolness, 5.7f);
        
            gun.quality = PickupObject.ItemQuality.C;

            gun.ItemSpansBaseQualityTiers = false;
            gun.ItemRespectsHeartMagnificence = false;
            gun.IgnoredByRat = false;
            gun.ClearIgnoredByRatFlagOnPickup = false;
            gun.ShouldBeExcludedFromShops = false;
            gun.AddToSubShop(ItemBuilder.ShopType.Trorc);
            gun.CanBeDropped = true;
            gun.encounterTrackable.SuppressInInventory = false;
            gun.encounterTrackable.journalData.SuppressInAmmonomicon = false;
        }
    }
}
