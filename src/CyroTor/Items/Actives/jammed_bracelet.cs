/*
 * Defines an active item that, when used in a room holding non-boss enemies, kills every living
 * non-boss enemy and raises the user's curse in return. CanBeUsed gathers the room's active
 * enemies into enemyList and counts bosses in bossCount. DoEffect then works from that same list,
 * so it relies on CanBeUsed having run just before. Above 20 curse, each use may kill the player
 * instead. Init builds the item once, and its quality and shop entries depend on one config
 * toggle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dungeonator;
using Gungeon;
using UnityEngine;

using BepInEx;

using Alexandria.ItemAPI;

using CyroTor.Resources;
using RalreTec;
using static RalreTec.Utility;

namespace CyroTor.Items.Actives
{
    public class Jammed_Bracelet : PlayerItem
    {
        public static int metaCost = 50;
        private static string itemTrueName = "Death Band";
        private static string itemAltKey0 = ItemPack0.pre0 + ":" + itemTrueName.ToLower().Replace(" ", "_");


        /// <summary>
        /// Seconds of timed cooldown after each use, passed to SetCooldownType in Init.
        /// </summary>
        private static float cooldownTimeMax = 15.3f;

        /// <summary>
        /// Damage sent with every kill; the target's NextShotKills is set before ApplyDamage so the
        /// hit is meant to be lethal.
        /// </summary>
        private static float JammedBraceletKill = 9999f;

        public static Jammed_Bracelet item;

        /// <summary>
        /// Filled by CanBeUsed with the current room's active enemies and read back by DoEffect;
        /// stays null until CanBeUsed first runs.
        /// </summary>
        private List<AIActor> enemyList;
        /// <summary>
        /// Number of bosses in enemyList at the last CanBeUsed check, used to tell whether any
        /// non-boss target is left.
        /// </summary>
        private int bossCount;

        public static void Init()
        {
            string name = "jammed_bracelet";
            string shortDesc = "Let the Bodies Hit the Floor";
            string longDesc = "Rubbing this bracelet, while wearing it, kills all enemies in the room. Mostly. Floor bosses are immune to it." +
				"\nHowever, you become more cursed every time you do, and killing mini bosses result in heftier curses." +
				"\nIf you use this item with a high curse concentration, there is a growing chance of it killing you instead." +
				"\n\nIt was created by a stylish gungeoneer in an attempt to create an easy way to traverse the Gungeon to kill her past, but there's no 'free win' to be found here.\n";

			GameObject obj = new GameObject(name);
    		obj.AddComponent<tk2dSprite>().SetSprite(ItemPack0.SpriteSet, CyroTor.Resources.Actives.Jammed_Bracelet.IconID);

			item = obj.AddComponent<Jammed_Bracelet>();
        	item.SetupItem(shortDesc, longDesc, ItemPack0.pre0);

			item.SetName(itemTrueName);

			item.ForcedPositionInAmmonomicon = Game.Items.Get("bracket_key").ForcedPositionInAmmonomicon;

			FakePrefab.MarkAsFakePrefab(item.gameObject);
            item.gameObject.SetActive(false);
			

			// Passive +9 Coolness while the item is held.
			item.AddPassiveStatModifier(PlayerStats.StatType.Coolness, 9f, StatModifier.ModifyMethod.ADDITIVE);
			
			AlexandriaTags.SetTag(item, "lethal_backfire");
			AlexandriaTags.SetTag(item, "unlucky");
			AlexandriaTags.SetTag(item, "jewelery");
			AlexandriaTags.SetTag(item, "accessory");
			AlexandriaTags.SetTag(item, "wristwear");

            // Timed cooldown of cooldownTimeMax seconds, not a per-room one.
            item.SetCooldownType(ItemBuilder.CooldownType.Timed, cooldownTimeMax);


            // The same config toggle decides both the quality here and the shop setup below: with
            // it off the item is EXCLUDED and kept out of shops.
            if (GunfigConfig._Gunfig.Enabled(GunfigConfig.Jammed_Bracelet_GunfigInclusionToggle))
			{
                item.quality = PickupObject.ItemQuality.C;
			}
            else
			{
                item.quality = PickupObject.ItemQuality.EXCLUDED;
			}

            item.ItemSpansBaseQualityTiers = false;

            item.ItemRespectsHeartMagnificence = false;

			item.IgnoredByRat = false;
			item.ClearIgnoredByRatFlagOnPickup = false;

            
            if(GunfigConfig._Gunfig.Enabled(GunfigConfig.Jammed_Bracelet_GunfigInclusionToggle))
            {
                item.ShouldBeExcludedFromShops = false;
                item.AddToSubShop(ItemBuilder.ShopType.Trorc);
                item.AddToSubShop(ItemBuilder.ShopType.Cursula);
                item.AddToSubShop(ItemBuilder.ShopType.Cursula);
                item.UsesCustomCost = true;
                item.CustomCost = 10;
            }
			else
			{
				item.ShouldBeExcludedFromShops = true;
			}


			// =============
			// Visibility /
			// ==============

			item.CanBeDropped = true;
			item.encounterTrackable.SuppressInInventory = false;
            item.encounterTrackable.journalData.SuppressInAmmonomicon = false;
        }

        /// <summary>
        /// Kills the non-boss enemies cached by CanBeUsed, or kills the player on a backfire roll.
        /// When the list is null or empty it only calls the base effect.
        /// </summary>
        public override void DoEffect(PlayerController player)
        {
            if(player.CurrentRoom == null)
                return;

            if(enemyList is not null && enemyList.Count > 0)
            {
                bool flag_KillByBackfire = false;


                // Backfire is rolled only above 20 curse, with chance curse/150. At 30 curse that
                // is 0.2, and at 150 or more Random.value can never exceed it, so the player
                // always dies.
                if(player.stats.GetStatValue(PlayerStats.StatType.Curse) > 20f)
                {
                    flag_KillByBackfire = UnityEngine.Random.value <= player.stats.GetStatValue(PlayerStats.StatType.Curse) / 150f;
                }

                
                if(flag_KillByBackfire)
                {
                    // On backfire the method returns at once, so no enemy dies, no curse is added
                    // and base.DoEffect is skipped.
                    player.healthHaver.NextShotKills = true;
                    player.healthHaver.ApplyDamage(JammedBraceletKill, Vector2.zero, "Curse backfire from " + itemTrueName, CoreDamageTypes.None, DamageCategory.Normal, false, null, false);
                    return;
                }
                foreach (var enemy in enemyList)
                {
                    // Skips destroyed entries and enemies whose health already reached zero since
                    // CanBeUsed built the list.
                    if(enemy != null && enemy.healthHaver != null && enemy.healthHaver.currentHealth > 0)
                    {
                        // Bosses are left untouched. Mini bosses (IsSubboss) die too, but each one
                        // first adds 4.8 curse.
                        if(!enemy.healthHaver.IsBoss)
                        {
                            if(enemy.healthHaver.IsSubboss)
                                player.ownerlessStatModifiers.Add(StatModifier.Create(PlayerStats.StatType.Curse, StatModifier.ModifyMethod.ADDITIVE, 4.8f));
                            enemy.healthHaver.NextShotKills = true;
                            enemy.healthHaver.ApplyDamage(JammedBraceletKill, Vector2.zero, itemTrueName ?? "", CoreDamageTypes.None, DamageCategory.Normal, true, null, false);
                        }
                    }
                }
                
                // Flat 1.2 curse per successful use, on top of the mini boss charges; two mini
                // bosses give 4.8 + 4.8 + 1.2 = 10.8.
                player.ownerlessStatModifiers.Add(StatModifier.Create(PlayerStats.StatType.Curse, StatModifier.ModifyMethod.ADDITIVE, 1.2f));

                // Recalculates so the curse just added to ownerlessStatModifiers applies now; the
                // next backfire roll reads it.
                player.stats.RecalculateStats(player, false, false);
            }

            base.DoEffect(player);
        }

        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Refreshes enemyList and bossCount for DoEffect, then allows use only when the list holds
        /// more entries than bosses, deferring to the base check. Three enemies with one boss give
        /// 3 - 1 = 2, so it is usable; a lone boss gives 1 - 1 = 0, so it is not.
        /// </summary>
        public override bool CanBeUsed(PlayerController player)
        {
            if(player.CurrentRoom == null)
                return false;
            else
                enemyList = player.CurrentRoom.GetActiveEnemies(RoomHandler.ActiveEnemyType.All);
            if(enemyList == null)
                return false;

            bossCount = 0;
            foreach (var enemy in enemyList)
            {
                if(enemy != null && enemy.healthHaver && enemy.healthHaver.IsBoss)
                    bossCount++;
            }
            
            // only usable while enemies other than bosses remain
            if (enemyList is not null && enemyList.Count > 0 && (enemyList.Count - bossCount) > 0)
            {
                return base.CanBeUsed(player);
            }
            
            return false;
        }
    }
}
