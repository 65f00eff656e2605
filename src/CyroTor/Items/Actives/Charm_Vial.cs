/*
 * Builds the Charm Vial active item once at load. It is a throwable that copies the object thrown
 * by the item with id 205, swaps that object's goop for charm goop and gives it new toss and burst
 * animations. Init does all of this in one pass and stores the prefab in the static item field.
 * The class adds nothing to SpawnObjectPlayerItem, which spawns objectToSpawn when the item is
 * used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Gungeon;
using Alexandria.ItemAPI;
using UnityEngine;
using System.Runtime;
using Alexandria.Misc;
using Dungeonator;

namespace CyroTor.Items.Actives
{
    public class Charm_Vial: SpawnObjectPlayerItem
    {
        public Charm_Vial() : base() {}

        public static Charm_Vial item;
        public static int metaCost = 9;
        private static string itemTrueName = "Charm Vial";
        /// <summary>
        /// Seconds of timed cooldown, passed to SetCooldownType in Init.
        /// </summary>
        private static float cooldownTimeMax = 22f;

        public static void Init()
        {
            string name = "charm_vial";
            string shortdesc = "Fairy Fluid";
            string longdesc = "Creates a pool of charming goop.\n\nThe excreted ooze of a spine fly.\nAfter burrowing into the spinal column of a vertebrate, the spine fly will expel this charming slime when the host rolls through the air.\n";

            GameObject obj = new GameObject(name);

            var sprite = obj.AddComponent<tk2dSprite>();
            sprite.SetSprite(ItemPack0.SpriteSet, CyroTor.Resources.Actives.Charm_Vial.IconID);

            item = obj.AddComponent<Charm_Vial>();

            ItemBuilder.SetupItem(item, shortdesc, longdesc, ItemPack0.pre0);

            item.SetName(itemTrueName);
            // Takes the Ammonomicon position of the item keyed potion_of_lead_skin and subtracts
            // one. That item must already be registered when Init runs.
            item.ForcedPositionInAmmonomicon = Game.Items.Get("potion_of_lead_skin").ForcedPositionInAmmonomicon - 1;

            FakePrefab.MarkAsFakePrefab(item.gameObject);
            item.gameObject.SetActive(false);

            item.AddPassiveStatModifier(PlayerStats.StatType.Coolness, 4f);

            AlexandriaTags.SetTag(item, "goop_puddler");
            ItemBuilder.SetCooldownType(item, ItemBuilder.CooldownType.Timed, cooldownTimeMax);
            item.tossForce = 9f;

            // Clones the spawned object of the item with id 205 rather than editing it, so that
            // item keeps its own goop. The clone is marked as a fake prefab and deactivated, so it
            // stays a template that the item instantiates on use.
            GameObject throwObj = item.objectToSpawn = UnityEngine.Object.Instantiate<GameObject>(PickupObjectDatabase.GetById(205).gameObject.GetComponent<SpawnObjectPlayerItem>().objectToSpawn);
            FakePrefab.MarkAsFakePrefab(throwObj);
            throwObj.SetActive(false);

            ThrownGoopItem goopCreator = throwObj.GetComponent<ThrownGoopItem>();
            // Only the goop definition is replaced; every other ThrownGoopItem setting comes from
            // the cloned object.
            goopCreator.goop = GoopUtility.CharmGoopDef;

            var tossSpriteAnimator = throwObj.GetComponent<tk2dSpriteAnimator>();
                tk2dSpriteAnimationClip toss = SpriteBuilder.AddAnimation(tossSpriteAnimator, ItemPack0.SpriteSet,
                        new List<int>{
                            CyroTor.Resources.Actives.Charm_Vial.ThrowID1, 
                            CyroTor.Resources.Actives.Charm_Vial.ThrowID2, 
                            CyroTor.Resources.Actives.Charm_Vial.ThrowID3, 
                            CyroTor.Resources.Actives.Charm_Vial.ThrowID4,
                            CyroTor.Resources.Actives.Charm_Vial.ThrowID5,
                            CyroTor.Resources.Actives.Charm_Vial.ThrowID6, 
                            CyroTor.Resources.Actives.Charm_Vial.ThrowID7 },
                            "Toss", tk2dSpriteAnimationClip.WrapMode.Loop, 15);
                // Overrides the 15 fps passed to AddAnimation, so the toss loop plays at 6 fps.
                toss.fps = 6f;
            
                tossSpriteAnimator.defaultClipId = tossSpriteAnimator.Library.clips.IndexOf(toss); //stopping toss anim from being just idle i guess

            tk2dSpriteAnimationClip burst = SpriteBuilder.AddAnimation(tossSpriteAnimator, ItemPack0.SpriteSet,
                        new List<int>{
                            CyroTor.Resources.Actives.Charm_Vial.SmashID1,
                            CyroTor.Resources.Actives.Charm_Vial.SmashID2, 
                            CyroTor.Resources.Actives.Charm_Vial.SmashID3, 
                            CyroTor.Resources.Actives.Charm_Vial.SmashID4, 
                            CyroTor.Resources.Actives.Charm_Vial.SmashID5 },
                            "Burst", tk2dSpriteAnimationClip.WrapMode.Once, 15);
                burst.fps = 9f;

            // Must match the "Burst" clip name given to AddAnimation above, because the goop item
            // refers to the clip by this string.
            goopCreator.burstAnim = "Burst";

            foreach (tk2dSpriteAnimationFrame frame in burst.frames)
            {
                // Rebuilds each burst frame's sprite offsets around its middle center anchor. This
                // writes into the sprite definitions held by the collection itself, so anything
                // else drawing these sprite ids sees the same offsets.
                GunTools.ConstructOffsetsFromAnchor(frame.spriteCollection.spriteDefinitions[frame.spriteId], tk2dBaseSprite.Anchor.MiddleCenter, null, false, true);
            }

            item.quality = PickupObject.ItemQuality.C;

            item.ItemSpansBaseQualityTiers = false;
            item.ItemRespectsHeartMagnificence = false;
            item.IgnoredByRat = false;
            item.ClearIgnoredByRatFlagOnPickup = false;
            item.ShouldBeExcludedFromShops = false;
            // Sold by both the Goopton and Cursula shops.
            ItemBuilder.AddToSubShop(item, ItemBuilder.ShopType.Goopton);
            ItemBuilder.AddToSubShop(item, ItemBuilder.ShopType.Cursula);
            item.CanBeDropped = true;
            item.encounterTrackable.SuppressInInventory = false;
            item.encounterTrackable.journalData.SuppressInAmmonomicon = false;
        }
    }
}
