/*
 * Registers the Travel Chest, an active item that can never be activated. Its whole effect is the
 * passive stat modifiers it carries while held: three more active item slots and slower movement.
 * Init builds the prefab once and keeps it in the static item field.
 */
using Gungeon;
using UnityEngine;
using Alexandria.ItemAPI;
using MonoMod.RuntimeDetour;

namespace CyroTor.Items.Actives
{
    public class Travel_Chest : PlayerItem
    {
        public static Travel_Chest item;
        public static int metaCost = 10;
        private static string itemTrueName = "Travel Chest";

        public static void Init()
        {
            string name = "travel_chest";
            string shortdesc = "Upright Storage";
            string longdesc =
            "Greatly increases active item capacity, but reduces movement speed.\n\n" + 
            "A small, vertical chest to keep your goods in. It was created as a method to store three additional active items for the gungeoneer that created it.\n" + 
            "She liked to stockpile goods, and built this as a solution. She was unsuccessful at creating storage with unlimited space, so settled on this.\n\n" + 
            "Unfortunatly, while the stylish luggage was made travel-size, it is still somewhat heavy, which slows down travel speed.\n";


            GameObject obj = new GameObject(name);

            var sprite = obj.AddComponent<tk2dSprite>();
            sprite.SetSprite(ItemPack0.SpriteSet, CyroTor.Resources.Actives.Travel_Chest.IconID);

            item = obj.AddComponent<Travel_Chest>();

            ItemBuilder.SetupItem(item, shortdesc, longdesc, ItemPack0.pre0);

            item.SetName(itemTrueName);
            // Shares the exact Ammonomicon slot of "torlavik:tarnisher_bag", with no offset.
            item.ForcedPositionInAmmonomicon = Game.Items.Get("torlavik:tarnisher_bag").ForcedPositionInAmmonomicon;

            FakePrefab.MarkAsFakePrefab(item.gameObject);
            item.gameObject.SetActive(false);

            item.AddPassiveStatModifier(PlayerStats.StatType.Coolness, 2f);
            // Three extra active item slots for as long as the chest is carried.
            item.AddPassiveStatModifier(PlayerStats.StatType.AdditionalItemCapacity, 3f);
            // Multiplicative, so speed becomes 84 percent of its current value; a speed of 7 drops
            // to 5.88.
            item.AddPassiveStatModifier(PlayerStats.StatType.MovementSpeed, 0.84f, StatModifier.ModifyMethod.MULTIPLICATIVE);
            AlexandriaTags.SetTag(item, "container");

            item.quality = PickupObject.ItemQuality.B;

            item.ItemSpansBaseQualityTiers = false;
            item.ItemRespectsHeartMagnificence = false;
            // Unlike the other items here, this one is flagged as ignored by the rat.
            item.IgnoredByRat = true;
            item.ClearIgnoredByRatFlagOnPickup = false;
            item.ShouldBeExcludedFromShops = false;
            ItemBuilder.AddToSubShop(item, ItemBuilder.ShopType.Flynt);
            ItemBuilder.AddToSubShop(item, ItemBuilder.ShopType.Cursula);
            item.CanBeDropped = true;
            item.encounterTrackable.SuppressInInventory = false;
            item.encounterTrackable.journalData.SuppressInAmmonomicon = false;
        }
        /// <summary>
        /// Always false, so using the item does nothing. The capacity and speed changes apply just
        /// from holding it.
        /// </summary>
        public override bool CanBeUsed(PlayerController user)
        {
            return false;
        }
    }
}
