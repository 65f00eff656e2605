/*
 * Runs the pack's active items on a fresh player in each test, using the World and Engine helpers
 * to give items, enter rooms and advance game time. Each test gives an item, calls Use, and checks
 * the result against stat values, spawned objects and cooldown timing. Where an outcome depends on
 * chance, the test seeds Random first. Private helpers read stats, add curse, find the player's
 * orbitals, deal damage and count key pickups. xUnit builds one instance per test and disposes it
 * afterwards, so each test's player is destroyed before the next test starts.
 */
using System;
using System.Linq;
using Alexandria.Misc;
using CyroTor.Items.Actives;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Stat = PlayerStats.StatType;

namespace ItemPack0.Tests
{
    public class ActiveItemTests : IDisposable
    {
        /// <summary>
        /// A new player is created for every test, because xUnit constructs this class once per
        /// test method.
        /// </summary>
        private readonly PlayerController player = World.NewPlayer();

        public void Dispose()
        {
            // Runs after each test so that players don't pile up in the scene, where the
            // FindObjectsOfType-based helpers would still see them.
            Object.Destroy(player.gameObject);
        }

        private float Get(Stat stat)
        {
            return player.stats.GetStatValue(stat);
        }

        private void AddCurse(float amount)
        {
            // The modifier belongs to no item, so it stays for the rest of the test.
            // RecalculateStats is called so that stat values read afterwards include the new
            // amount.
            player.ownerlessStatModifiers.Add(StatModifier.Create(Stat.Curse, StatModifier.ModifyMethod.ADDITIVE, amount));
            player.stats.RecalculateStats(player);
        }

        private PlayerOrbital[] Orbitals()
        {
            // Filters by owner because other players in the same scene may have orbitals of their
            // own.
            return Object.FindObjectsOfType<PlayerOrbital>().Where(o => o.owner == player).ToArray();
        }

        private static void Hit(HealthHaver health, float damage = 100f)
        {
            // The default of 100 is used where a test expects a kill; tests pass 1 or 0.5 where
            // the hit must not kill.
            health.ApplyDamage(damage, Vector2.zero, "test");
        }

        private static int Keys()
        {
            // Counts every pickup with id 67 in the scene, so callers compare counts before and
            // after an action rather than expect a fixed number.
            return Object.FindObjectsOfType<PickupObject>().Count(p => p.PickupObjectId == 67);
        }

        [Fact]
        public void CharmVialThrowsACharmGoopVialOnA22SecondCooldown()
        {
            var vial = World.Give<Charm_Vial>(Charm_Vial.item, player);
            // Holding the vial raises Coolness to 4.
            Assert.Equal(4f, Get(Stat.Coolness));
            DeadlyDeadlyGoopManager charm = DeadlyDeadlyGoopManager.GetGoopManagerForGoopType(GoopUtility.CharmGoopDef);
            // Counted before use so the burst can be checked as adding exactly one circle.
            int puddles = charm.goopCircles.Count;

            Assert.True(vial.Use(player, out _));
            ThrownGoopItem thrown = Assert.Single(Object.FindObjectsOfType<ThrownGoopItem>());
            // One step lets the thrown object start its first clip.
            Engine.Step();
            Assert.Equal("Toss", thrown.spriteAnimator.CurrentClip.name);
            Engine.Run(1.2f);
            Assert.Equal("Burst", thrown.spriteAnimator.CurrentClip.name);
            // The burst, 1.2 s after use, adds exactly one circle of charm goop.
            Assert.Equal(puddles + 1, charm.goopCircles.Count);
            Engine.Run(1f);
            // A destroyed Unity object compares as false, so this checks that the thrown vial is
            // gone 2.2 s after use.
            Assert.False(thrown);

            // Item 205's prefab must still hold its poison goop, its burst animation name and its
            // clip names, which shows the vial's charm setup left that prefab unchanged.
            ThrownGoopItem original = ((SpawnObjectPlayerItem)PickupObjectDatabase.GetById(205)).objectToSpawn.GetComponent<ThrownGoopItem>();
            Assert.Equal("poison_goop", original.goop.name);
            Assert.Equal("vial_burst", original.burstAnim);
            Assert.Equal(new[] { "vial_toss", "vial_burst" }, original.spriteAnimator.Library.clips.Select(c => c.name));

            // Worked timing: 1.2 + 1 + 19.5 = 21.7 s after use is still inside the 22 s cooldown,
            // and 0.4 s more (22.1 s) ends it.
            Engine.Run(19.5f);
            Assert.False(vial.Use(player, out _));
            Engine.Run(0.4f);
            Assert.True(vial.Use(player, out _));
        }

        [Fact]
        public void TravelChestCannotBeUsedAndGivesItsStatsOnlyWhileHeld()
        {
            var chest = World.Give<Travel_Chest>(Travel_Chest.item, player);
            World.EnterRoom(player);
            Assert.False(chest.Use(player, out _));
            // While held, the chest gives Coolness 2 and AdditionalItemCapacity 3, and scales
            // MovementSpeed by 0.84, from 7 to 5.88.
            Assert.Equal(2f, Get(Stat.Coolness));
            Assert.Equal(3f, Get(Stat.AdditionalItemCapacity));
            Assert.Equal(7f * 0.84f, Get(Stat.MovementSpeed), 4);

            // Dropping the chest must take back every bonus and return the stats to their base
            // values.
            player.DropActiveItem(chest);
            Assert.Equal(0f, Get(Stat.Coolness));
            Assert.Equal(0f, Get(Stat.AdditionalItemCapacity));
            Assert.Equal(7f, Get(Stat.MovementSpeed));
        }

        [Fact]
        public void DeathBandKillsEveryEnemyButTheBossAndAddsCurse()
        {
            var band = World.Give<Jammed_Bracelet>(Jammed_Bracelet.item, player);
            AIActor[] enemies = { World.NewEnemy(), World.NewEnemy(), World.NewEnemy() };
            AIActor boss = World.NewEnemy(boss: true);
            // The boss joins the room's enemies but is expected to survive the use.
            World.EnterRoom(player, enemies.Append(boss).ToArray());

            Assert.True(band.Use(player, out _));
            Assert.All(enemies, e => Assert.True(e.healthHaver.IsDead));
            Assert.False(boss.healthHaver.IsDead);
            // One successful use adds 1.2 Curse.
            Assert.Equal(1.2f, Get(Stat.Curse), 4);
        }

        [Fact]
        public void DeathBandNeedsANonBossTargetWeighsMiniBossesAndCoolsDown()
        {
            var band = World.Give<Jammed_Bracelet>(Jammed_Bracelet.item, player);
            // Use fails with no room, in an empty room, and in a room that holds only a boss.
            Assert.False(band.Use(player, out _));
            World.EnterRoom(player);
            Assert.False(band.Use(player, out _));
            World.EnterRoom(player, World.NewEnemy(boss: true));
            Assert.False(band.Use(player, out _));

            AIActor miniBoss = World.NewEnemy(subboss: true);
            World.EnterRoom(player, World.NewEnemy(), miniBoss);
            Assert.True(band.Use(player, out _));
            Assert.True(miniBoss.healthHaver.IsDead);
            // A room with one normal enemy and one mini boss leaves Curse at 6 after a single use,
            // more than the 1.2 from a room of normal enemies.
            Assert.Equal(6f, Get(Stat.Curse), 4);

            World.EnterRoom(player, World.NewEnemy());
            // At 15 s the band is still cooling down; by 15.4 s it is ready. The second use adds
            // the usual 1.2, taking Curse from 6 to 7.2.
            Engine.Run(15f);
            Assert.False(band.Use(player, out _));
            Engine.Run(0.4f);
            Assert.True(band.Use(player, out _));
            Assert.Equal(7.2f, Get(Stat.Curse), 4);
        }

        [Fact]
        public void DeathBandAboveTwentyCurseCanKillItsHolderInstead()
        {
            var band = World.Give<Jammed_Bracelet>(Jammed_Bracelet.item, player);
            // At exactly 20 Curse the seeded roll falls under 20/150, yet the enemy dies and the
            // holder lives. So the risk to the holder applies only above 20.
            AddCurse(20f);
            UnityEngine.Random.InitState(16); // first roll 0.085, under 20/150
            AIActor enemy = World.NewEnemy();
            World.EnterRoom(player, enemy);
            Assert.True(band.Use(player, out _));
            Assert.True(enemy.healthHaver.IsDead);
            Assert.False(player.healthHaver.IsDead);

            // Curse is now 20 + 1.2 + 150 = 171.2, well past 150. This use kills the player,
            // spares the enemy and adds no further Curse.
            AddCurse(150f);
            enemy = World.NewEnemy();
            World.EnterRoom(player, enemy);
            // 15.4 s clears the cooldown left over from the first use.
            Engine.Run(15.4f);
            Assert.True(band.Use(player, out _));
            Assert.True(player.healthHaver.IsDead);
            Assert.False(enemy.healthHaver.IsDead);
            Assert.Equal(171.2f, Get(Stat.Curse), 3);
        }

        [Fact]
        public void NexeyeOrbitsCountsABossKillAndIsTradedForAChest()
        {
            UnityEngine.Random.InitState(0);
            var eye = World.Give<Nexeye>(Nexeye.item, player);
            // Being given the eye sets Curse to -7.77 and Coolness to 7.77.
            Assert.Equal(-7.77f, Get(Stat.Curse), 4);
            Assert.Equal(7.77f, Get(Stat.Coolness), 4);
            PlayerOrbital orbital = Assert.Single(Orbitals());
            player.transform.position = new Vector3(3f, 4f, 0f);
            Engine.Run(1f);
            // After one second of orbiting, the orbital sits 1.17 units from the player's center.
            Assert.Equal(1.17f, ((Vector2)orbital.transform.position - player.CenterPosition).magnitude, 3);

            AIActor boss = World.NewEnemy(boss: true);
            AIActor grunt = World.NewEnemy();
            World.EnterRoom(player, boss, grunt);
            // Killing only the boss is not enough: Use fails while the grunt still lives, and
            // works once both are dead.
            Hit(boss.healthHaver);
            Assert.False(eye.Use(player, out _));
            Hit(grunt.healthHaver);
            Assert.True(eye.Use(player, out _));

            Chest chest = Object.FindObjectsOfType<Chest>().Last();
            Assert.Equal("C_Chest(Clone)", chest.name);
            Assert.False(chest.IsMimic);
            // The chest appears 2 units to the right of the player's position at (3, 4).
            Assert.Equal(new Vector3(5f, 4f, 0f), chest.transform.position);
            // Using the eye spends it: the item is destroyed, leaves the active list and takes its
            // orbital with it.
            Assert.False(eye);
            Assert.Empty(player.activeItems);
            Assert.Empty(Orbitals());
        }

        [Fact]
        public void NexeyeChestTierFollowsTheCountedKills()
        {
            // With no counted kills, the chest is a D tier mimic.
            Chest empty = UseEyeAfter();
            Assert.Equal("D_Chest(Clone)", empty.name);
            Assert.True(empty.IsMimic);

            AIActor boss = World.NewEnemy(boss: true);
            // The tier rises with the kills: a boss and a grunt give C, a boss and a mini boss
            // give B, and three bosses give A.
            Chest blue = UseEyeAfter(boss, World.NewEnemy());
            Assert.Equal("C_Chest(Clone)", blue.name);
            Assert.False(blue.IsMimic);
            Assert.Equal("B_Chest(Clone)", UseEyeAfter(World.NewEnemy(boss: true), World.NewEnemy(subboss: true)).name);
            Assert.Equal("A_Chest(Clone)", UseEyeAfter(World.NewEnemy(boss: true), World.NewEnemy(boss: true), World.NewEnemy(boss: true)).name);

            // Holding this passive shifts the results: one boss now gives S, and a boss plus a
            // mini boss gives a synergy chest.
            World.Give<PassiveItem>(Gungeon.Game.Items["old_crest"], player);
            Assert.Equal("S_Chest(Clone)", UseEyeAfter(World.NewEnemy(boss: true)).name);
            Assert.Equal("Synergy_Chest(Clone)", UseEyeAfter(World.NewEnemy(boss: true), World.NewEnemy(subboss: true)).name);
        }

        /// <summary>
        /// A new eye, a room whose enemies are first grazed then killed, and the eye used.
        /// </summary>
        private Chest UseEyeAfter(params AIActor[] enemies)
        {
            UnityEngine.Random.InitState(0); // rolls above 0.032: no bonus kill
            var eye = World.Give<Nexeye>(Nexeye.item, player);
            World.EnterRoom(player, enemies);
            foreach (AIActor enemy in enemies)
            {
                // The 1-damage graze lands before the killing hit, so each kill happens on an
                // enemy that was already damaged once.
                Hit(enemy.healthHaver, 1f);
                Hit(enemy.healthHaver);
            }
            Assert.True(eye.Use(player, out _));
            // The newest chest in the scene is the one this use spawned.
            return Object.FindObjectsOfType<Chest>().Last();
        }

        [Fact]
        public void PikoPipOrbitsAndDropsAKeySevenRoomsAfterItsFirstPickup()
        {
            var pip = World.Give<Piko_Pip>(Piko_Pip.item, player);
            Assert.Single(Orbitals());
            // For each of seven rooms, the test enters the room, checks that the pip can't be used
            // yet, then kills the enemy.
            for (int room = 0; room < 7; room++)
            {
                AIActor enemy = World.NewEnemy();
                World.EnterRoom(player, enemy);
                Assert.False(pip.Use(player, out _));
                Hit(enemy.healthHaver);
            }
            int keys = Keys();
            // After the seventh room the pip can be used once. It drops a new key at the player's
            // center and then can't be used again.
            Assert.True(pip.Use(player, out _));
            Assert.True(Keys() > keys);
            PickupObject key = Object.FindObjectsOfType<PickupObject>().Last(p => p.PickupObjectId == 67);
            Assert.Equal((Vector3)player.CenterPosition, key.transform.position);
            Assert.False(pip.Use(player, out _));
        }

        [Fact]
        public void AnOrbitalGoesOnDropAndAFragileItemBreaksOnItsHoldersHit()
        {
            var pip = World.Give<Piko_Pip>(Piko_Pip.item, player);
            // Dropping the pip removes its orbital, and picking it up restores it.
            player.DropActiveItem(pip);
            Assert.Empty(Orbitals());
            pip.Pickup(player);
            Assert.Single(Orbitals());
            // Half a point of damage doesn't take the pip from its holder.
            Hit(player.healthHaver, 0.5f);
            Assert.Contains(pip, player.activeItems);

            // A copy of the eye prefab with BreaksUponOwnerDamage set. The copy is destroyed once
            // the player holds an instance of its own.
            Nexeye copy = Object.Instantiate(Nexeye.item);
            copy.BreaksUponOwnerDamage = true;
            var fragile = (Nexeye)LootEngine.GivePrefabToPlayer(copy.gameObject, player);
            Object.Destroy(copy.gameObject);
            Assert.Equal(2, Orbitals().Length);
            // The same kind of hit now breaks the fragile eye, removing it and its orbital and
            // leaving only the pip.
            Hit(player.healthHaver, 0.5f);
            Assert.False(fragile);
            Assert.Equal(new PlayerItem[] { pip }, player.activeItems);
            Assert.Single(Orbitals());
        }
    }
}
