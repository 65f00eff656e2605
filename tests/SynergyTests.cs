/*
 * Tests the item pack's synergies by giving a fresh player items, then reading the player's active
 * synergies, stats and the projectiles or pickups spawned in the scene. Each test builds its own
 * player and destroys it, plus any dropped items and spawned shots, so scene state does not leak
 * between tests. Fired and UseAndCountKeys diff scene objects before and after an action to find
 * what that action spawned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyroTor;
using CyroTor.Items.Actives;
using CyroTor.Items.Guns;
using CyroTor.Items.Passives;
using HarmonyLib;
using UnityEngine;
using Xunit;
using Comradery = CustomSynergies.Synergies.Synergies.EntombedComradery;

namespace ItemPack0.Tests
{
    public class SynergyTests
    {
        [Fact]
        public void EachSynergyTurnsOnWithItsItemsAndShowsItsName()
        {
            // Each entry maps a synergy's displayed name to a set of item ids that should turn it
            // on, and that name alone.
            var needs = new Dictionary<string, string[]>
            {
                { "Traveler's Heart", new[] { "torlavik:travel_chest", "torlavik:heart_chest" } },
                { "Tarnished Traveler", new[] { "torlavik:tarnisher_bag", "torlavik:travel_chest" } },
                { "Bag of Holding", new[] { "torlavik:tarnisher_bag", "hidden_compartment" } },
                { "Bullets, Bullets Everywhere", new[] { "torlavik:violent_cloth", "gunboots" } },
                { "Snarky Stash", new[] { "torlavik:snark_57", "utility_belt", "loot_bag", "resourceful_sack" } },
                { "Slip of the Pip", new[] { "torlavik:piko_pip", "battle_standard" } },
                { "Snarky Pip", new[] { "torlavik:snark_57", "torlavik:piko_pip" } },
            };
            foreach (KeyValuePair<string, string[]> synergy in needs)
            {
                // A new player per entry keeps items from earlier entries from adding up into
                // other synergies.
                PlayerController player = World.NewPlayer();
                foreach (string id in synergy.Value)
                    World.Give<PickupObject>(Gungeon.Game.Items[id], player);
                // The exact array makes the test fail if the items also turn on any other synergy.
                Assert.Equal(new[] { synergy.Key }, ActiveNames(player));
                UnityEngine.Object.Destroy(player.gameObject);
            }
        }

        [Fact]
        public void TravelersHeartAppliesItsModifiersUntilAnItemIsDropped()
        {
            PlayerController player = World.NewPlayer();
            World.Give<PlayerItem>(Travel_Chest.item, player);
            PassiveItem heart = World.Give<PassiveItem>(Heart_Chest.item, player);
            Assert.Equal(new[] { "Traveler's Heart" }, ActiveNames(player));
            // The product 0.84 × 1.1904762 is about 1.0, so with the synergy the speed is back
            // near 7, while the chest alone leaves 7 × 0.84 = 5.88.
            Assert.Equal(7f * 0.84f * 1.1904762f, player.stats.GetStatValue(PlayerStats.StatType.MovementSpeed), 4);
            Assert.Equal(5f, player.stats.GetStatValue(PlayerStats.StatType.Coolness));
            Assert.Equal(4f, player.stats.GetStatValue(PlayerStats.StatType.Health));

            DebrisObject dropped = player.DropPassiveItem(heart);
            Assert.Empty(ActiveNames(player));
            Assert.Equal(7f * 0.84f, player.stats.GetStatValue(PlayerStats.StatType.MovementSpeed), 4);
            // Coolness falls from 5 to 2, so the synergy accounted for 3 of it.
            Assert.Equal(2f, player.stats.GetStatValue(PlayerStats.StatType.Coolness));
            UnityEngine.Object.Destroy(dropped.gameObject);
            UnityEngine.Object.Destroy(player.gameObject);
        }

        [Fact]
        public void RequiredItemsMustAllBeHeldAndOptionalOnesCountTowardsTheNumberNeeded()
        {
            PlayerController player = World.NewPlayer();
            foreach (string id in new[] { "backpack", "loot_bag", "resourceful_sack" })
                World.Give<PassiveItem>(Gungeon.Game.Items[id], player);
            // The three passives are not enough without the Snark 57, so the gun is required.
            Assert.Empty(ActiveNames(player));

            World.Give<Gun>(Snark57.item, player);
            Assert.Equal(new[] { "Snarky Stash" }, ActiveNames(player));
            Assert.Equal(3.77f, player.stats.GetStatValue(PlayerStats.StatType.Damage), 4);

            // Dropping one of the three passives leaves too few items, and the synergy turns off
            // even though the gun is still held.
            DebrisObject dropped = player.DropPassiveItem(player.passiveItems[0]);
            Assert.Empty(ActiveNames(player));
            Assert.Equal(1f, player.stats.GetStatValue(PlayerStats.StatType.Damage));

            // A different bag takes the dropped passive's place and brings the count back up, so
            // any item on the synergy's list counts towards the number needed.
            World.Give<PassiveItem>(Tarnisher_Bag.item, player);
            Assert.Equal(new[] { "Snarky Stash" }, ActiveNames(player));
            UnityEngine.Object.Destroy(dropped.gameObject);
            UnityEngine.Object.Destroy(player.gameObject);
        }

        [Fact]
        public void PikoPipDropsAtLeastOneMoreKeyWithEitherSynergy()
        {
            PlayerController player = World.NewPlayer();
            World.EnterRoom(player);
            PlayerItem pip = World.Give<PlayerItem>(Piko_Pip.item, player);
            // The count without a synergy is the baseline both later uses are compared against.
            int alone = UseAndCountKeys(pip, player);

            PassiveItem backpack = World.Give<PassiveItem>(Gungeon.Game.Items["backpack"], player);
            Assert.Equal(new[] { "Slip of the Pip" }, ActiveNames(player));
            // Every call reseeds Random the same way, so a difference in the count comes from the
            // synergy and not from different rolls.
            Assert.True(UseAndCountKeys(pip, player) >= alone + 1);

            // The backpack is dropped first so that only Snarky Pip, not Slip of the Pip, is
            // active for the second check.
            DebrisObject dropped = player.DropPassiveItem(backpack);
            World.Give<Gun>(Snark57.item, player);
            Assert.Equal(new[] { "Snarky Pip" }, ActiveNames(player));
            Assert.True(UseAndCountKeys(pip, player) >= alone + 1);
            UnityEngine.Object.Destroy(dropped.gameObject);
            UnityEngine.Object.Destroy(player.gameObject);
        }

        [Fact]
        public void BandanaWithBulletsEverywhereFiresSixteenAndAgainWithEntombedComradery()
        {
            PlayerController player = World.NewPlayer();
            World.Give<PassiveItem>(Violent_Cloth.item, player);
            World.Give<PassiveItem>(Gungeon.Game.Items["gunboots"], player);
            Projectile bullet = CyroTor.Resources.Projectiles.Dark_Violet.SmallBulletBullet;
            var mine = new List<Projectile>();

            List<Projectile> burst = Fired(bullet, mine, () => player.StartDodgeRoll(new Vector2(1f, 0f)));
            Assert.Equal(16, burst.Count);
            // Directions are folded into [0, 360) so negative and wrapped angles sort correctly.
            List<float> angles = burst.Select(p => (p.Direction % 360f + 360f) % 360f).OrderBy(a => a).ToList();
            // Sixteen shots spaced 22.5° apart span 15 × 22.5 = 337.5°, centred on 180° when
            // rolling towards 0°. The first shot is at 11.25° and the last at 348.75°.
            Assert.Equal(180f - 337.5f / 2f, angles.First(), 3);
            Assert.Equal(180f + 337.5f / 2f, angles.Last(), 3);
            // With no extra synergy, the roll fires only one burst.
            Assert.Empty(Fired(bullet, mine, () => Engine.Run(1f)));

            // A synergy that needs only space_friend is added to the live database and grants
            // Comradery's custom bonus.
            var comradery = new AdvancedSynergyEntry { MandatoryItemIds = { Gungeon.Game.Items["space_friend"].PickupObjectId }, NumberObjectsRequired = 1 };
            comradery.bonusSynergies.Add(Comradery.CustomTypeID);
            AdvancedSynergyDatabase database = GameManager.Instance.SynergyManager;
            database.synergies = database.synergies.Append(comradery).ToArray();
            try
            {
                World.Give<PassiveItem>(Gungeon.Game.Items["space_friend"], player);
                Assert.Equal(16, Fired(bullet, mine, () => player.StartDodgeRoll(new Vector2(1f, 0f))).Count);
                // No shots in the first 0.6 s, then 16 in the next 0.2 s, so the repeat burst
                // comes between 0.6 and 0.8 s after the roll.
                Assert.Empty(Fired(bullet, mine, () => Engine.Run(0.6f)));
                Assert.Equal(16, Fired(bullet, mine, () => Engine.Run(0.2f)).Count);
            }
            finally
            {
                // Removing the added entry keeps later tests from seeing this synergy, even when
                // an assertion above throws.
                database.synergies = database.synergies.Where(s => s != comradery).ToArray();
                mine.ForEach(p => UnityEngine.Object.Destroy(p.gameObject));
                UnityEngine.Object.Destroy(player.gameObject);
            }
        }

        [Fact]
        public void GunbootsRollEffectRunsUnlessBulletsEverywhereIsActive()
        {
            // The roll handler of DownwellBootsItem must carry a Harmony patch owned by this pack,
            // since that is what this test exercises.
            Assert.Contains(CyroTor.ItemPack0.GUID, Harmony.GetPatchInfo(AccessTools.Method(typeof(DownwellBootsItem), "OnRollStarted")).Owners);
            PlayerController player = World.NewPlayer();
            World.Give<PassiveItem>(Gungeon.Game.Items["gunboots"], player);
            // Shots of the gun with id 56 are the ones this test counts for the gunboots roll.
            Projectile shot = ((Gun)PickupObjectDatabase.GetById(56)).DefaultModule.projectiles[0];
            var mine = new List<Projectile>();

            Assert.Single(Fired(shot, mine, () => player.StartDodgeRoll(new Vector2(1f, 0f))));

            PassiveItem cloth = World.Give<PassiveItem>(Violent_Cloth.item, player);
            // When the cloth turns on Bullets Everywhere, the gunboots' own shot is no longer
            // fired.
            Assert.Empty(Fired(shot, mine, () => player.StartDodgeRoll(new Vector2(1f, 0f))));

            DebrisObject dropped = player.DropPassiveItem(cloth);
            // Dropping the cloth brings back the single gunboots shot.
            Assert.Single(Fired(shot, mine, () => player.StartDodgeRoll(new Vector2(1f, 0f))));
            mine.ForEach(p => UnityEngine.Object.Destroy(p.gameObject));
            UnityEngine.Object.Destroy(dropped.gameObject);
            UnityEngine.Object.Destroy(player.gameObject);
        }

        private static string[] ActiveNames(PlayerController player)
        {
            // Synergy names are looked up by key, so results compare against display names such as
            // "Snarky Stash".
            return player.ActiveExtraSynergies.Select(s => StringTableManager.GetSynergyString(s.NameKey)).ToArray();
        }

        /// <summary>
        /// The shots of the prefab that appear while the action runs; every new shot is kept in mine.
        /// </summary>
        private static List<Projectile> Fired(Projectile prefab, List<Projectile> mine, Action action)
        {
            // The snapshot lets Except, which compares by reference, keep only projectiles created
            // during the action.
            Projectile[] before = UnityEngine.Object.FindObjectsOfType<Projectile>();
            action();
            List<Projectile> fired = UnityEngine.Object.FindObjectsOfType<Projectile>().Except(before).ToList();
            // Every new projectile goes into mine, even ones from other prefabs, so the test can
            // destroy all of them afterwards.
            mine.AddRange(fired);
            // Instantiated copies get the prefab name plus "(Clone)", which picks out shots of the
            // given prefab.
            return fired.Where(p => p.name == prefab.name + "(Clone)").ToList();
        }

        /// <summary>
        /// Uses the pip off cooldown with the same rolls each time and counts the keys it drops.
        /// </summary>
        private static int UseAndCountKeys(PlayerItem pip, PlayerController player)
        {
            // Clearing the room cooldown lets the item be used again in the same room.
            pip.remainingRoomCooldown = 0;
            // A fixed seed gives every call the same random rolls, so counts from different calls
            // can be compared.
            UnityEngine.Random.InitState(5);
            PickupObject[] before = UnityEngine.Object.FindObjectsOfType<PickupObject>();
            Assert.True(pip.Use(player, out _));
            // Only pickups with id 67 that appeared during the use are counted.
            List<PickupObject> keys = UnityEngine.Object.FindObjectsOfType<PickupObject>().Except(before).Where(p => p.PickupObjectId == 67).ToList();
            // Destroying the counted pickups leaves the scene as it was before the use.
            keys.ForEach(k => UnityEngine.Object.Destroy(k.gameObject));
            return keys.Count;
        }
    }
}
