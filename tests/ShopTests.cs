/*
 * Checks what the mod adds to shops and to its options page. That covers the blueprint stock and
 * costs of the four meta shops, and the save flags that lock each blueprint's item until it is
 * bought. It also covers the weights in the in-run merchant and round-table loot tables, and how
 * the Death Band and Violet Guon Stone options change all of these. Flag and option effects are
 * read again inside a fresh start from World.NextStart, so saved values are seen as a new start
 * loads them. Tests that change flags or options restore the defaults in finally blocks.
 */
using System.IO;
using System.Linq;
using CyroTor.Items.Actives;
using CyroTor.Items.Guns;
using CyroTor.Items.Passives;
using Gunfiguration;
using OptionsPage = Gunfiguration.Gunfig;
using Plugin = CyroTor.ItemPack0;
using November__23.SaveAPI;
using RalreTec;
using UnityEngine;
using Xunit;

namespace ItemPack0.Tests
{
    public class ShopTests
    {
        /// <summary>
        /// The in-run merchant loot tables, in the order ListedIn reports them.
        /// </summary>
        private static readonly string[] s_merchantTables = { "shop_goop_items_01", "shop_curse_items_01", "shop_key_items_01", "shop_truck_items_01", "shop_blank_items_01" };

        [Fact]
        public void BlueprintsStandInTheirMetaShopsAtTheirCosts()
        {
            Assert.Contains("You have added", World.LoadLog);
            Assert.Equal(new (PickupObject, int)[] { (Charm_Vial.item, 9) }, Stock(MetaShop.Goopton));
            // Only the highest tier of the base shop holds the pack's blueprints.
            int top = MetaShop.Base.stock.Max(e => e.tier);
            Assert.Equal(new (PickupObject, int)[] { (Nexeye.item, 16), (Violent_Cloth.item, 8), (Heart_Chest.item, 6) },
                MetaShop.Base.stock.Where(e => e.tier == top).Select(e => (e.item, e.cost)));
            Assert.Equal(new (PickupObject, int)[] { (Snark57.item, 13), (Tarnisher_Bag.item, 15) }, Stock(MetaShop.Trorc));
            Assert.Equal(new (PickupObject, int)[] { (Travel_Chest.item, 10), (Piko_Pip.item, 18) }, Stock(MetaShop.Doug));
        }

        [Fact]
        public void ABlueprintLocksItsItemUntilBoughtAndTheFlagIsSavedForTheNextStart()
        {
            Assert.NotNull(World.LoadLog);
            MetaShop[] shops = { MetaShop.Goopton, MetaShop.Base, MetaShop.Trorc, MetaShop.Doug };
            try
            {
                foreach (MetaShop shop in shops)
                {
                    foreach (MetaShopItem entry in shop.stock)
                    {
                        // Each flag is cleared first so that every blueprint starts locked.
                        AdvancedGameStatsManager.Instance.SetFlag(FlagOf(entry.item), false);
                        Assert.False(entry.item.encounterTrackable.PrerequisitesMet());
                        // The vial is left unbought, so it alone should be locked at the next
                        // start.
                        if (entry.item == Charm_Vial.item)
                            continue;
                        shop.Buy(entry);
                        Assert.True(AdvancedGameStatsManager.Instance.GetFlag(FlagOf(entry.item)));
                        Assert.True(entry.item.encounterTrackable.PrerequisitesMet());
                    }
                }
                // Eight blueprints in all; the Death Band isn't among them while its option is
                // off.
                Assert.Equal(8, shops.Sum(s => s.stock.Count));
                // The next start reports only the vial's id as locked, which shows the bought
                // flags were saved.
                Assert.Equal(Charm_Vial.item.PickupObjectId.ToString(), World.NextStart(LockedBlueprints));
            }
            finally
            {
                // Clears every flag so that later starts find all blueprints locked again.
                foreach (MetaShopItem entry in shops.SelectMany(s => s.stock))
                    AdvancedGameStatsManager.Instance.SetFlag(FlagOf(entry.item), false);
            }
        }

        [Fact]
        public void EachItemIsListedInTheInRunShopsItsInitNames()
        {
            Assert.NotNull(World.LoadLog);
            Assert.Equal("shop_goop_items_01:1 shop_curse_items_01:1", ListedIn(Charm_Vial.item));
            Assert.Equal("shop_curse_items_01:1 shop_key_items_01:1", ListedIn(Travel_Chest.item));
            Assert.Equal("shop_key_items_01:1", ListedIn(Piko_Pip.item));
            Assert.Equal("shop_truck_items_01:1", ListedIn(Snark57.item));
            Assert.Equal("shop_key_items_01:1", ListedIn(Heart_Chest.item));
            Assert.Equal("shop_curse_items_01:1 shop_truck_items_01:1", ListedIn(Tarnisher_Bag.item));
            Assert.Equal("shop_curse_items_01:1 shop_blank_items_01:1", ListedIn(Violent_Cloth.item));
            Assert.Equal("shop_key_items_01:1 shop_blank_items_01:1", ListedIn(Violet_Guon_Stone.item));
            // The eye is listed in no merchant table.
            Assert.Equal("", ListedIn(Nexeye.item));
        }

        [Fact]
        public void OptionsPageIsTitledInTheModsColourWithItsDefaults()
        {
            Assert.Contains("You have added", World.LoadLog);
            // The page is the one fetched by the mod's name coloured (0.8, 0, 0).
            Assert.Same(OptionsPage.Get(Plugin.LOGNAME.WithColor(new Color(0.8f, 0f, 0f))), GunfigConfig._Gunfig);
            Assert.False(GunfigConfig._Gunfig.Enabled("Enable Death Band"));
            Assert.True(GunfigConfig._Gunfig.Enabled("Shop round tables can have Violet Guon Stones"));
            // Defaults: the band has EXCLUDED quality, is excluded from shops, has no blueprint
            // and no merchant listings (hence the double space), and the stone has weight 0.182 on
            // the round table.
            Assert.Equal("EXCLUDED True False  0.182", OptionEffects());
        }

        [Fact]
        public void ASavedOptionTakesEffectAtTheNextStartBothWays()
        {
            Assert.NotNull(World.LoadLog);
            OptionsPage page = GunfigConfig._Gunfig;
            try
            {
                page.SetToggle("Enable Death Band", true);
                page.SetToggle("Shop round tables can have Violet Guon Stones", false);
                // Changed toggles don't alter the current start.
                Assert.Equal("EXCLUDED True False  0.182", OptionEffects());
                // At the next start the band has C quality, is on sale and is a 50-cost Trorc
                // blueprint, listed twice in the curse table and once in the truck table. The
                // stone leaves the round table, which leaves a trailing space.
                Assert.Equal("C False True shop_curse_items_01:1 shop_curse_items_01:1 shop_truck_items_01:1 ", World.NextStart(OptionEffects));

                page.SetToggle("Enable Death Band", false);
                page.SetToggle("Shop round tables can have Violet Guon Stones", true);
                Assert.Equal("EXCLUDED True False  0.182", World.NextStart(OptionEffects));
            }
            finally
            {
                page.SetToggle("Enable Death Band", false);
                page.SetToggle("Shop round tables can have Violet Guon Stones", true);
                // Deletes the saved options file so that later starts fall back to the defaults.
                File.Delete(Path.Combine(Application.persistentDataPath, "gunfig", Plugin.LOGNAME + ".json"));
            }
        }

        /// <summary>
        /// The Death Band's quality, shop exclusion, Trorc blueprint at 50 and in-run shops, then
        /// the Violet Guon Stone's round-table weights, as this start set them up.
        /// </summary>
        private static string OptionEffects()
        {
            Assert.Contains("You have added", World.LoadLog);
            PickupObject band = Jammed_Bracelet.item;
            // The band counts as a blueprint only when Trorc sells it for 50.
            bool blueprint = MetaShop.Trorc.stock.Any(e => e.item == band && e.cost == 50);
            return $"{band.quality} {band.ShouldBeExcludedFromShops} {blueprint} {ListedIn(band)} {OnRoundTable(Violet_Guon_Stone.item)}";
        }

        private static string LockedBlueprints()
        {
            Assert.Contains("You have added", World.LoadLog);
            MetaShop[] shops = { MetaShop.Goopton, MetaShop.Base, MetaShop.Trorc, MetaShop.Doug };
            return string.Join(" ", shops.SelectMany(s => s.stock).Where(e => !e.item.encounterTrackable.PrerequisitesMet()).Select(e => e.item.PickupObjectId));
        }

        private static (PickupObject, int)[] Stock(MetaShop shop)
        {
            return shop.stock.Select(e => (e.item, e.cost)).ToArray();
        }

        private static CustomDungeonFlags FlagOf(PickupObject item)
        {
            // Single throws unless the item has exactly one custom prerequisite.
            return item.encounterTrackable.prerequisites.OfType<CustomDungeonPrerequisite>().Single().customFlagToCheck;
        }

        private static string ListedIn(PickupObject item)
        {
            // Each weight is written as table:weight, so an item listed twice in one table shows
            // up twice.
            return string.Join(" ", s_merchantTables.SelectMany(t => Weights("shared_auto_001", t, item).Select(w => t + ":" + w)));
        }

        private static string OnRoundTable(PickupObject item)
        {
            return string.Join(" ", Weights("shared_auto_002", "shop_gungeon_table_items_01", item));
        }

        private static string[] Weights(string bundle, string table, PickupObject item)
        {
            // An entry must match both the id and the game object. Weights are formatted with the
            // invariant culture so that 0.182 never prints as 0,182.
            return ResourceManager.LoadAssetBundle(bundle).LoadAsset<GenericLootTable>(table).defaultItemDrops.elements
                .Where(e => e.pickupId == item.PickupObjectId && e.rawGameObject == item.gameObject)
                .Select(e => e.weight.ToString(System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        }
    }
}
