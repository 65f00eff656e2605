/*
 * Defines a passive pickup whose one gameplay effect is an extra heart container. Init builds it
 * once as an inactive template object and sets it up for loot pools and shops. Init has to run
 * before anything reads the static item field.
 */
using MonoMod.RuntimeDetour;

using UnityEngine;

using Alexandria.VfxAPI;
using Alexandria.ItemAPI;
using Alexandria.Misc;
using Alexandria.CharacterAPI;
using Alexandria.DungeonAPI;
using Alexandria.PrefabAPI;
using Alexandria.BossAPI;
using Alexandria.NPCAPI;
using Alexandria.ItemAPI.MinimapAPI;
using static Alexandria.ItemAPI.ItemBuilder;
using Alexandria.ChestAPI;
using Alexandria.EnemyAPI;
using Alexandria.EnemyTierAPI;

using Gunfiguration;
using Dungeonator;
using ModTheGungeonAPI;
using CyroTor.Resources;

namespace CyroTor.Items.Passives
{
    public class Heart_Chest : BasicStatPickup
    {
        public static void Init()
        {
            string itemName = "heart_chest";

            GameObject obj = new GameObject(itemName);

            var sprites = obj.AddComponent<tk2dSprite>();
            sprites.SetSprite(ItemPack0.SpriteSet, CyroTor.Resources.Passives.Heart_Chest.IconID);
            item = obj.AddComponent<Heart_Chest>();

            var shortDesc = "Where the Heart Is";
            var itemLongDesc = "Adds one heart container.\n\nYou can usually find a heart inside a person's chest, but this likely isn't what they meant.\n";
            SetupItem(item, shortDesc, itemLongDesc, ItemPack0.pre0);

            GunExt.SetName(item, itemTrueName);
            // Takes the Ammonomicon slot number of the base game's heart_purse entry, so this item
            // is listed at that same position; the lookup needs that item to be registered
            // already.
            item.ForcedPositionInAmmonomicon = Gungeon.Game.Items["heart_purse"].ForcedPositionInAmmonomicon;

            // Marking the object as a fake prefab and deactivating it keeps this template out of
            // play while it stays the source that copies are made from.
            FakePrefab.MarkAsFakePrefab(item.gameObject);
            item.gameObject.SetActive(false);

            // Adds 1 to Health additively, which is one extra heart container while the item is
            // held.
            item.AddPassiveStatModifier(PlayerStats.StatType.Health, 1f, StatModifier.ModifyMethod.ADDITIVE);

            AlexandriaTags.SetTag(item, "treasure");
            AlexandriaTags.SetTag(item, "container");
            item.quality = ItemQuality.B;
            item.ItemSpansBaseQualityTiers = true;
            item.ItemRespectsHeartMagnificence = true;
            item.IgnoredByRat = true;
            item.ClearIgnoredByRatFlagOnPickup = true;
            item.ShouldBeExcludedFromShops = false;
            item.AddToSubShop(ItemBuilder.ShopType.Flynt, 1.0f);
            item.CanBeDropped = true;
            item.encounterTrackable.SuppressInInventory = false;
            item.encounterTrackable.journalData.SuppressInAmmonomicon = false;
        }
        public static int metaCost = 6;
        /// <summary>
        /// Hides the inherited static item field with a reference typed to this class, assigned in
        /// Init.
        /// </summary>
        public static new Heart_Chest item;
        private static string itemTrueName = "Heart Chest";
    }
}
