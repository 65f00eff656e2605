/*
 * Defines a guon stone that orbits the player, grants many strong stat boosts plus curse, and
 * breaks when its owner takes damage. Init builds the pickup, builds the shared orbital prefab
 * once through BuildPrefab, attaches it and applies the modifiers. While the stone is held, each
 * cleared room in which the player took no damage has a 14.5 percent chance to drop a fixed pickup
 * beside the player. Pickup hooks the room-clear event and OnDestroy unhooks it.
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
using Alexandria.ChestAPI;
using Alexandria.EnemyAPI;
using static Alexandria.ItemAPI.ItemBuilder;

using Gunfiguration;
using Dungeonator;
using ModTheGungeonAPI;
using CyroTor.Resources;

using November__23.SaveAPI;
using Alexandria.Assetbundle;
using CyroTor.Items.Actives;

namespace CyroTor.Items.Passives
{
    public class Violet_Guon_Stone : AdvancedPlayerOrbitalItem
    {
        public static Violet_Guon_Stone item;
        /// <summary>
        /// One orbital prefab shared by every copy of the item; BuildPrefab fills it once.
        /// </summary>
        public static PlayerOrbital orbitalPrefab;

        public static void Init()
        {
            string itemName = "violet_guon_stone";

            GameObject obj = new GameObject(itemName);

            var sprites = obj.AddComponent<tk2dSprite>();
            sprites.SetSprite(ItemPack0.SpriteSet, CyroTor.Resources.Passives.Violet_Guon_Stone.IconID);
            item = obj.AddComponent<Violet_Guon_Stone>();

            var shortDesc = "... Power Overwhelming...";


            var itemLongDesc = "This violet shard of a Gungeon from a reality that once existed, but never did, makes you incredibly powerful." +
                "\nTwo additional hearts, wildly bouncing, piercing bullets that travel far at high speed, enemies drop more casings, you reload and fire faster, and even have a high chance of finding keys when clearing a room!" +
                "\n... But you also get a hefty dose of curse as well." +
                "\n\nTaking a hit will free you of all this power.\n";
            SetupItem(item, shortDesc, itemLongDesc, ItemPack0.pre0);

            GunExt.SetName(item, itemTrueName);
            // Placed one slot before the base game's glass_guon_stone entry in the Ammonomicon.
            item.ForcedPositionInAmmonomicon = Gungeon.Game.Items["glass_guon_stone"].ForcedPositionInAmmonomicon - 1;

            FakePrefab.MarkAsFakePrefab(item.gameObject);
            item.gameObject.SetActive(false);

            // Has to run before the next line, which hands the built prefab to the item.
            BuildPrefab();

            item.OrbitalPrefab = orbitalPrefab;
            // The long description presents breaking on damage as losing all of this power.
            item.BreaksUponOwnerDamage = true;

            ItemBuilder.AddPassiveStatModifier(item, PlayerStats.StatType.Health, 2, StatModifier.ModifyMethod.ADDITIVE);
            ItemBuilder.AddPassiveStatModifier(item, PlayerStats.StatType.AdditionalShotBounces, 5, StatModifier.ModifyMethod.ADDITIVE);
            ItemBuilder.AddPassiveStatModifier(item, PlayerStats.StatType.AdditionalShotPiercing, 5f, StatModifier.ModifyMethod.ADDITIVE);
            // RangeMultiplier, ProjectileSpeed and RateOfFire are raised additively by 4.5, so a
            // stat sitting at 1 becomes 5.5, while reload is scaled multiplicatively to 27
            // percent.
            ItemBuilder.AddPassiveStatModifier(item, PlayerStats.StatType.RangeMultiplier, 4.5f, StatModifier.ModifyMethod.ADDITIVE);
            ItemBuilder.AddPassiveStatModifier(item, PlayerStats.StatType.ProjectileSpeed, 4.5f, StatModifier.ModifyMethod.ADDITIVE);
            ItemBuilder.AddPassiveStatModifier(item, PlayerStats.StatType.MoneyMultiplierFromEnemyDrops, 1.60f, StatModifier.ModifyMethod.ADDITIVE);
            ItemBuilder.AddPassiveStatModifier(item, PlayerStats.StatType.ReloadSpeed, 0.27f, StatModifier.ModifyMethod.MULTIPLICATIVE);
            ItemBuilder.AddPassiveStatModifier(item, PlayerStats.StatType.RateOfFire, 4.50f, StatModifier.ModifyMethod.ADDITIVE);
            ItemBuilder.AddPassiveStatModifier(item, PlayerStats.StatType.Curse, 4.5f, StatModifier.ModifyMethod.ADDITIVE);

            AlexandriaTags.SetTag(item, "guon_stone");
            AlexandriaTags.SetTag(item, "orbital");
            AlexandriaTags.SetTag(item, "curtain_piece");
            item.quality = ItemQuality.A;
            item.ItemSpansBaseQualityTiers = false;
            item.ItemRespectsHeartMagnificence = false;
            item.IgnoredByRat = false;
            item.ClearIgnoredByRatFlagOnPickup = false;
            item.ShouldBeExcludedFromShops = false;
            item.AddToSubShop(ItemBuilder.ShopType.Flynt, 1.0f);
            item.AddToSubShop(ItemBuilder.ShopType.OldRed, 1.0f);
            // Shop price is fixed at 65 rather than taken from the item's quality.
            item.UsesCustomCost = true;
            item.CustomCost = 65;
            item.CanBeDropped = false;
            item.encounterTrackable.SuppressInInventory = false;
            item.encounterTrackable.journalData.SuppressInAmmonomicon = false;
            // Stays locked until the named game flag is set.
            SaveTools.SetupUnlockOnFlag(item, GungeonFlags.ITEMSPECIAL_BLASTMASTER_DAY_FIREWORKS, true);
        }
        public static void BuildPrefab()
        {
            // Returns early when the prefab already exists, so repeated Init calls reuse one
            // orbital object.
            if (orbitalPrefab != null) return;

            var guon = new GameObject();
            var sprite = guon.AddComponent<tk2dSprite>();
            sprite.SetSprite(ItemPack0.SpriteSet, CyroTor.Resources.Passives.Violet_Guon_Stone.IdleID1);
            guon.name = itemTrueName;

            // Gives the orbital a 5 by 9 collider at zero offset.
            SpeculativeRigidbody body = SpriteBuilder.SetUpSpeculativeRigidbody(guon.GetComponent<tk2dSprite>(), new IntVector2(), new IntVector2(5, 9));
            body.CollideWithTileMap = false;
            body.CollideWithOthers = true;
            // On the EnemyBulletBlocker layer and colliding with others but not with walls, so the
            // stone can stop enemy bullets as it circles; the bandana's bullets in Violent_Cloth
            // ignore this layer.
            body.PrimaryPixelCollider.CollisionLayer = CollisionLayer.EnemyBulletBlocker;

            orbitalPrefab = guon.AddComponent<PlayerOrbital>();
            orbitalPrefab.motionStyle = PlayerOrbital.OrbitalMotionStyle.ORBIT_PLAYER_ALWAYS;
            orbitalPrefab.shouldRotate = false;
            // A radius of 2.5 at 60 degrees per second gives one full lap every 6 seconds.
            orbitalPrefab.orbitRadius = 2.5f;
            orbitalPrefab.orbitDegreesPerSecond = 60f;
            orbitalPrefab.perfectOrbitalFactor = 0f;
            orbitalPrefab.SetOrbitalTier(0);

            // Kept across scene loads and deactivated as a fake prefab, so it serves as a template
            // rather than a live object.
            GameObject.DontDestroyOnLoad(guon);
            FakePrefab.MarkAsFakePrefab(guon);
            guon.SetActive(false);
        }

        //Needed flags

        public bool requirePlayerDamaged = false;

        //Custom starting Flags below:
        [PickupIdentifier] private int spawnItemId = 67;
        /// <summary>
        /// Percent chance per qualifying room clear; RoomCleared compares 14.5 / 100 = 0.145
        /// against a random value between 0 and 1.
        /// </summary>
        public float chanceToSpawn = 14.5f;

        public override void Pickup(PlayerController player)
        {
            if (!m_pickedUp)
            {
                // Removing before adding keeps one subscription per player even if Pickup runs
                // again.
                player.OnRoomClearEvent -= RoomCleared;
                player.OnRoomClearEvent += RoomCleared;

                // Writes a line to the mod console on each first pickup.
                ETGModConsole.Log($"OrbitalPickedUp");
            }
            base.Pickup(player);
        }
        private void RoomCleared(PlayerController player)
        {
            // The random value is drawn before the checks, so one is consumed even for rooms that
            // do not qualify.
            float randomValue = UnityEngine.Random.value;
            // With requirePlayerDamaged false, as it is by default, this check always passes; if
            // it were true, a drop would also need health below full.
            if (!requirePlayerDamaged || player.healthHaver.GetCurrentHealthPercentage() < 1f)
            {
                // No drop if the player was hit in the room just cleared.
                if (!player.CurrentRoom.PlayerHasTakenDamageInThisRoom)
                {
                    if (randomValue <= (chanceToSpawn / 100f))
                    {
                        // Looks up the pickup by spawnItemId and drops it at the player's center,
                        // pushed upward.
                        PickupObject itemToBeSpawned = PickupObjectDatabase.GetById(spawnItemId);
                        LootEngine.SpawnItem(itemToBeSpawned.gameObject, player.specRigidbody.UnitCenter, Vector2.up, 1f, false, true, false);
                    }
                }
            }
        }
        public override void OnDestroy()
        {
            if (m_owner != null)
            {
                // Unhooks from the current owner when the stone is destroyed, so room clears stop
                // calling into it.
                m_owner.OnRoomClearEvent -= RoomCleared;
            }
            base.OnDestroy();
        }
        public static float shopTableWeight = 0.182f;
        private static string itemTrueName = "Violet Guon Stone";
    }

}
