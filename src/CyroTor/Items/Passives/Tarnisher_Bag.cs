/*
 * Defines a passive backpack that adds six active item slots and some coolness, at the cost of a
 * slower fire rate and slower reloads. It also carries the sprite data its banner base class uses
 * to show the bag on the player. Init first builds and registers the pickup and its stat
 * modifiers. It then fills the banner fields: the sprite collection, eight equip sprite ids, the
 * eight matching resource paths and one position offset per facing direction. Everything is set on
 * the static item template, so Init must run before that field is used.
 */
using System.Collections.Generic;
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
using Alexandria.ChestAPI;
using Alexandria.EnemyAPI;
using static Alexandria.ItemAPI.ItemBuilder;
using Gunfiguration;
using Dungeonator;
using ModTheGungeonAPI;
using CyroTor.Resources;
using Lorlerio.Inheritable;

namespace CyroTor.Items.Passives
{
    public class Tarnisher_Bag : BannerPassive
    {
        public static void Init()
        {
            string itemName = "tarnisher_bag";

            GameObject obj = new GameObject(itemName);

            var sprites = obj.AddComponent<tk2dSprite>();
            sprites.SetSprite(ItemPack0.SpriteSet, CyroTor.Resources.Passives.Tarnisher_Bag.IconID);
            item = obj.AddComponent<Tarnisher_Bag>();

            var shortDesc = "NSFG";
            var itemLongDesc = "Massively increases active item capacity, but reduces firing and reload speed.\n\nThis knapsack is made from the remains of a tarnisher by a Gungeoneer that " +
                "likes to stockpile goods.\nFashion is another passion of said Gungeoneer, and made this knapsack a stylish accessory she showed off while traversing the depths of the gungeon." +
                "\n\nUnfortunatly, while fashionable, light, and sturdy, it is still made from the remains of a tarnisher, and thus the wearer's weapons become a little rusty as a result...\n";
            SetupItem(item, shortDesc, itemLongDesc, ItemPack0.pre0);

            GunExt.SetName(item, itemTrueName);
            // Shares the Ammonomicon slot number of the base game's backpack entry.
            item.ForcedPositionInAmmonomicon = Gungeon.Game.Items["backpack"].ForcedPositionInAmmonomicon;

            FakePrefab.MarkAsFakePrefab(item.gameObject);
            item.gameObject.SetActive(false);

            item.AddPassiveStatModifier(PlayerStats.StatType.Coolness, 2f, StatModifier.ModifyMethod.ADDITIVE);
            // Six extra active item slots, added on top of whatever capacity the player already
            // has.
            item.AddPassiveStatModifier(PlayerStats.StatType.AdditionalItemCapacity, 6f, StatModifier.ModifyMethod.ADDITIVE);
            // Multiplicative 0.6 cuts the fire rate to 60 percent; for example, 10 shots per
            // second becomes 6.
            item.AddPassiveStatModifier(PlayerStats.StatType.RateOfFire, 0.6f, StatModifier.ModifyMethod.MULTIPLICATIVE);
            // Multiplicative 1.4 on the reload stat is the slower reloading the long description
            // warns of; this and the line above are the item's drawback.
            item.AddPassiveStatModifier(PlayerStats.StatType.ReloadSpeed, 1.4f, StatModifier.ModifyMethod.MULTIPLICATIVE);

            AlexandriaTags.SetTag(item, "fauna");
            AlexandriaTags.SetTag(item, "equipped");
            AlexandriaTags.SetTag(item, "container");
            AlexandriaTags.SetTag(item, "backwear");


            //Initialize variables required for setting up banners
            item.bannerSpriteSet = ItemPack0.SpriteSet; //The collection resource name
            // Eight equip sprite ids, listed in the same numeric order as the eight resource paths
            // below.
            item.SetSpriteIDs(
                CyroTor.Resources.Passives.Tarnisher_Bag.EquipID1,
                CyroTor.Resources.Passives.Tarnisher_Bag.EquipID2,
                CyroTor.Resources.Passives.Tarnisher_Bag.EquipID3,
                CyroTor.Resources.Passives.Tarnisher_Bag.EquipID4,
                CyroTor.Resources.Passives.Tarnisher_Bag.EquipID5,
                CyroTor.Resources.Passives.Tarnisher_Bag.EquipID6,
                CyroTor.Resources.Passives.Tarnisher_Bag.EquipID7,
                CyroTor.Resources.Passives.Tarnisher_Bag.EquipID8);

            List<string> spritePaths = new List<string>()
            {
                "Resources/Passives/Tarnisher_Knapsack/Equip/tarnisherbag-by-fenritro_001",
                "Resources/Passives/Tarnisher_Knapsack/Equip/tarnisherbag-by-fenritro_002",
                "Resources/Passives/Tarnisher_Knapsack/Equip/tarnisherbag-by-fenritro_003",
                "Resources/Passives/Tarnisher_Knapsack/Equip/tarnisherbag-by-fenritro_004",
                "Resources/Passives/Tarnisher_Knapsack/Equip/tarnisherbag-by-fenritro_005",
                "Resources/Passives/Tarnisher_Knapsack/Equip/tarnisherbag-by-fenritro_006",
                "Resources/Passives/Tarnisher_Knapsack/Equip/tarnisherbag-by-fenritro_007",
                "Resources/Passives/Tarnisher_Knapsack/Equip/tarnisherbag-by-fenritro_008",
            };

            // Called only after bannerSpriteSet and SetSpriteIDs have been filled; it passes the
            // frame paths under the name Tarnisher_bag.
            item.SetupBannerSprites("Tarnisher_bag", spritePaths);

            // Offsets for each of the eight facing directions; every value is a multiple of
            // 0.0625, one sixteenth of a unit, so tweaks should keep to that step.
            item.upOffset = new Vector2(0.25f, -0.0625f);
            item.downOffset = new Vector2(0.375f, 0.1875f);
            item.leftOffset = new Vector2(0.6875f, 0.0625f);
            item.rightOffset = new Vector2(-0.0625f, 0.0625f);
            item.upLeftOffset = new Vector2(0.5f, 0.00f);
            item.uprightOffset = new Vector2(0.00f, 0.00f);
            item.downLeftOffset = new Vector2(0.5f, 0.125f);
            item.downRightOffset = new Vector2(0.00f, 0.125f);
            // Height value for the bag sprite; the next line keeps the bag hidden during dodge
            // rolls.
            item.heightOffGround = 0.07f;
            item.visibleDuringRoll = false;
            item.quality = ItemQuality.A;
            item.ItemSpansBaseQualityTiers = false;
            item.ItemRespectsHeartMagnificence = false;
            item.IgnoredByRat = false;
            item.ClearIgnoredByRatFlagOnPickup = false;
            item.ShouldBeExcludedFromShops = false;
            // Offered with weight 1.0 in both the Trorc and the Cursula sub-shop pools.
            item.AddToSubShop(ItemBuilder.ShopType.Trorc, 1.0f);
            item.AddToSubShop(ItemBuilder.ShopType.Cursula, 1.0f);
            item.CanBeDropped = true;
            item.encounterTrackable.SuppressInInventory = false;
            item.encounterTrackable.journalData.SuppressInAmmonomicon = false;
        }
        public static int metaCost = 15;
        private static string itemTrueName = "Tarnisher Knapsack";
        /// <summary>
        /// Alternate id built from the prefix and the lower-cased true name, with spaces turned
        /// into underscores: "Tarnisher Knapsack" gives pre0 plus ":tarnisher_knapsack".
        /// </summary>
        private static string itemAltKey0 = ItemPack0.pre0 + ":" + itemTrueName.ToLower().Replace(" ", "_");
        private static string itemAltKey1 = ItemPack0.pre0 + ":tarnisher_backpack";
        /// <summary>
        /// Hides the inherited static item field with a reference typed to this class, assigned in
        /// Init.
        /// </summary>
        public static new Tarnisher_Bag item;
    }
}
