/*
 * Places the mod's items in the game's shops once at startup. Each meta-shop item is first tied to
 * a custom unlock flag through SaveTools, then listed in a breach shop at its own meta cost.
 * addToShopTablePool appends an item to the run shop's round-table loot table. Two listings depend
 * on Gunfig toggles read when Init runs, so changing them takes effect only after a restart,
 * matching the OnRestart mode set in GunfigConfig.
 */
using CyroTor.Items.Actives;
using CyroTor.Items.Guns;
using CyroTor.Items.Passives;

namespace CyroTor.Items
{
    using Alexandria;
    using Alexandria.ItemAPI;
    using November__23.SaveAPI;
    using RalreTec;            //GunfigConfig

    using CyroTor.Items.Guns;
    using CyroTor.Items.Actives;
    using CyroTor.Items.Passives;
    using UnityEngine;

    public static class ShopManager
    {
        
        /// <summary>
        /// Appends po to the base-game shop round-table loot table with the given drop weight
        /// (not a price). Each call adds another entry.
        /// </summary>
        internal static void addToShopTablePool(PickupObject po, float weight, DungeonPrerequisite[] prereq = null)
        {   //root/shared_auto_002/shop_gungeon_table_items_01.prefab
            // Looks the table up by bundle and asset name on every call.
            GenericLootTable shopTable = ResourceManager.LoadAssetBundle("shared_auto_002").LoadAsset<GenericLootTable>("shop_gungeon_table_items_01");
            
            // Callers may omit prereq; an empty array means the entry carries no extra
            // prerequisites.
            if (prereq == null) prereq = new DungeonPrerequisite[] { };
            
            // The weight is relative to the other entries: an item at weight 1 beside one at
            // weight 4 gets about 1 in 5 of the picks between those two.
            shopTable.defaultItemDrops.Add(new WeightedGameObject()
            {
                rawGameObject = po.gameObject,
                pickupId = po.PickupObjectId,
                weight = weight,
                forceDuplicatesPossible = true,
                additionalPrerequisites = prereq
            });
        }
        
        internal static void Init()
        {
            /*Goopton*/
            SaveTools.SetupUnlockOnCustomFlag(Charm_Vial.item, CustomDungeonFlags.BLUEPRINTGOOP_CHARM_VIAL, true);
            
            // The Goopton listing uses the item's own metaCost.
            BreachShopTool.AddItemToGooptonMetaShop(Charm_Vial.item, Charm_Vial.metaCost);
            
            /*Base meta shop*/
            SaveTools.SetupUnlockOnCustomFlag(Nexeye.item, CustomDungeonFlags.BLUEPRINTMETA_NEXEYE, true);
            
            SaveTools.SetupUnlockOnCustomFlag(Violent_Cloth.item, CustomDungeonFlags.BLUEPRINTMETA_VIOLENT_CLOTH, true);
            SaveTools.SetupUnlockOnCustomFlag(Heart_Chest.item  , CustomDungeonFlags.BLUEPRINTMETA_HEART_CHEST, true);
            
            // Arguments alternate pickup ID then cost, so each ID must be followed by its own
            // item's cost.
            BreachShopTool.AddBaseMetaShopTier(
                
                Nexeye.item.PickupObjectId,             Nexeye.metaCost,
                Violent_Cloth.item.PickupObjectId,      Violent_Cloth.metaCost,
                Heart_Chest.item.PickupObjectId,        Heart_Chest.metaCost
            );
            
            /*Trorc*/
            SaveTools.SetupUnlockOnCustomFlag(Snark57.item,         CustomDungeonFlags.BLUEPRINTTRUCK_SNARK57,       true);
            SaveTools.SetupUnlockOnCustomFlag(Jammed_Bracelet.item, CustomDungeonFlags.BLUEPRINTTRUCK_JAMMED_BRACELET, true);
            SaveTools.SetupUnlockOnCustomFlag(Tarnisher_Bag.item,   CustomDungeonFlags.BLUEPRINTTRUCK_TARNISHER_BAG,    true);
            
            BreachShopTool.AddItemToTrorcMetaShop(Snark57.item,     Snark57.metaCost);

            // The bracelet's unlock flag is set above either way; only this Trorc listing depends
            // on the toggle, which defaults to off.
            if (RalreTec.GunfigConfig._Gunfig.Enabled(RalreTec.GunfigConfig.Jammed_Bracelet_GunfigInclusionToggle))
                BreachShopTool.AddItemToTrorcMetaShop(Jammed_Bracelet.item,   Jammed_Bracelet.metaCost);
            
            
            BreachShopTool.AddItemToTrorcMetaShop(Tarnisher_Bag.item,   Tarnisher_Bag.metaCost);

            
            /*Doug*/
            SaveTools.SetupUnlockOnCustomFlag(Travel_Chest.item,    CustomDungeonFlags.BLUEPRINTBEETLE_TRAVEL_CHEST,     true);
            SaveTools.SetupUnlockOnCustomFlag(Piko_Pip.item,        CustomDungeonFlags.BLUEPRINTBEETLE_PIKO_PIP,        true);
            
            // Doug's shop lists both items unconditionally, each at its own metaCost.
            BreachShopTool.AddItemToDougMetaShop(Travel_Chest.item,     Travel_Chest.metaCost);
            BreachShopTool.AddItemToDougMetaShop(Piko_Pip.item,         Piko_Pip.metaCost);
            
            
            /*Round-Table(s)*/
            if (RalreTec.GunfigConfig._Gunfig.Enabled(RalreTec.GunfigConfig.Violet_Guon_Stone_GunfigShopTableToggle))
                addToShopTablePool(Violet_Guon_Stone.item, Violet_Guon_Stone.shopTableWeight);
        }
    }
}
