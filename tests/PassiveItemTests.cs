/*
 * Tests the pack's gun, its passive items and the BannerItem base on fresh players, using the
 * World and Engine helpers to give items and advance time. The tests read stat values and count
 * projectiles, keys and posted sound cues. They also check the sprites parented to the player for
 * each facing and for rolling, falling and foyer states. Chance-based results use seeded Random
 * rolls. A private BannerItem subclass built in code lets the banner sprite logic be tested
 * without any pack item.
 */
using System.Collections.Generic;
using System.Linq;
using CyroTor.Items.Guns;
using CyroTor.Items.Passives;
using Lorlerio.Inheritable;
using UnityEngine;
using Xunit;
using Stat = PlayerStats.StatType;
using Buff = CyroTor.Resources.Passives.Realm_Shard.Stat_Buff;
using Bag = CyroTor.Resources.Passives.Tarnisher_Bag;
using Bullet = CyroTor.Resources.Projectiles.Dark_Violet;

namespace ItemPack0.Tests
{
    public class PassiveItemTests
    {
        [Fact]
        public void SnarkyFiftySevemIsAPistolWithItsOwnHardHittingBullet()
        {
            var gun = (Gun)Gungeon.Game.Items["torlavik:snark_57"];
            ProjectileModule module = gun.DefaultModule;
            // Clip of 7, 0.22 s between shots, 4.3 s reload and 356 max ammo.
            Assert.Equal((7, 0.22f, 4.3f, 356), (module.numberOfShotsInClip, module.cooldownTime, gun.reloadTime, gun.maxAmmo));
            Assert.Equal((ProjectileModule.ShootStyle.SemiAutomatic, GunClass.PISTOL), (module.shootStyle, gun.gunClass));
            // The bullets of items 35 and 56 deal 6 and 5 damage and carry no pierce modifier. The
            // gun's own projectile does carry one, so it is neither of them.
            Projectile[] own = new[] { 35, 56 }.Select(id => ((Gun)PickupObjectDatabase.GetById(id)).DefaultModule.projectiles[0]).ToArray();
            Assert.Equal((6f, 5f), (own[0].baseData.damage, own[1].baseData.damage));
            Assert.All(own, p => Assert.Null(p.GetComponent<PierceProjModifier>()));
            // 5 × 7.3 = 36.5 damage.
            Assert.Equal(own[1].baseData.damage * 7.3f, module.projectiles[0].baseData.damage, 3);
            var pierce = module.projectiles[0].GetComponent<PierceProjModifier>();
            // The bullet pierces three targets and breakables.
            Assert.Equal((3, true), (pierce.penetration, pierce.penetratesBreakables));
            PlayerController player = World.NewPlayer();
            World.Give<Gun>(gun, player);
            // Holding the gun gives Coolness 5.7.
            Assert.Equal(5.7f, player.stats.GetStatValue(Stat.Coolness), 3);
        }

        [Fact]
        public void HeartChestAddsOneHeartWhileHeld()
        {
            PlayerController player = World.NewPlayer();
            var chest = World.Give<Heart_Chest>(Heart_Chest.item, player);
            // Base max health is 3, and 4 while the chest is held.
            Assert.Equal(4f, player.healthHaver.GetMaxHealth());
            player.DropPassiveItem(chest);
            Assert.Equal(3f, player.healthHaver.GetMaxHealth());
        }

        [Fact]
        public void RealmShardRollsABoostWithIconAndCueAndDroppingClearsIt()
        {
            PlayerController player = World.NewPlayer();
            var shard = World.Give<Realm_Shard>(Realm_Shard.item, player);
            int cues = Cues();
            // Seeded before the first update so the shard's first roll is known.
            Random.InitState(9); // a first roll of 0.428: the reload speed band
            Engine.Step();
            // The reload speed band sets ReloadSpeed to 45/99, about 0.4545, and posts one pickup
            // cue.
            Assert.Equal(45f / 99f, player.stats.GetStatValue(Stat.ReloadSpeed), 4);
            Assert.Equal(cues + 1, Cues());
            tk2dSprite icon = Assert.Single(Icons(player, Buff.ReloadSpeedID1));
            // The icon floats above the top of the player's collider.
            Assert.True(icon.transform.position.y > player.specRigidbody.UnitTopRight.y);
            Engine.Run(1.4f);
            Assert.True(icon);
            // The icon lasts between 1.4 and 1.6 s.
            Engine.Run(0.2f);
            Assert.False(icon);
            player.DropPassiveItem(shard);
            Assert.Equal(1f, player.stats.GetStatValue(Stat.ReloadSpeed));
            // Dropping the shard restores ReloadSpeed to 1 and shows the None icon.
            Assert.Single(Icons(player, Buff.NoneID1));
        }

        [Fact]
        public void RealmShardRerollsEveryTwentySecondsAndFreezesInTheFoyer()
        {
            PlayerController player = World.NewPlayer();
            var shard = World.Give<Realm_Shard>(Realm_Shard.item, player);
            int cues = Cues();
            Engine.Step();
            // The first roll comes on the first step; 19.5 s later there is still only that one
            // cue.
            Engine.Run(19.5f);
            Assert.Equal(cues + 1, Cues());
            GameManager.Instance.IsFoyer = true;
            // 30 s in the foyer adds no cue, so the timer is frozen there rather than reset.
            Engine.Run(30f);
            GameManager.Instance.IsFoyer = false;
            Assert.Equal(cues + 1, Cues());
            // Counting on from 19.5 s, 0.3 s more is still short, and 0.6 s crosses 20 s and
            // brings the second cue.
            Engine.Run(0.3f);
            Assert.Equal(cues + 1, Cues());
            Engine.Run(0.3f);
            Assert.Equal(cues + 2, Cues());
            player.DropPassiveItem(shard);
        }

        [Fact]
        public void TarnisherKnapsackChangesStatsAndWearsASpriteByFacing()
        {
            PlayerController player = World.NewPlayer();
            var bag = World.Give<Tarnisher_Bag>(Tarnisher_Bag.item, player);
            // While held, the bag sets AdditionalItemCapacity 6, RateOfFire 0.6, ReloadSpeed 1.4
            // and Coolness 2.
            Assert.Equal(new[] { 6f, 0.6f, 1.4f, 2f }, new[] { Stat.AdditionalItemCapacity, Stat.RateOfFire, Stat.ReloadSpeed, Stat.Coolness }
                .Select(player.stats.GetStatValue));
            Engine.Step();
            // The worn sprite is the only sprite parented to the player other than the bag's own.
            tk2dSprite worn = Assert.Single(OnPlayer(player).Where(s => s != bag.sprite));
            // Each facing angle with its expected sprite id and local offset; -170 falls in the
            // same left sector as 180.
            var facings = new (float angle, int id, Vector2 offset)[]
            {
                (90f, Bag.EquipID1, bag.upOffset), (-90f, Bag.EquipID2, bag.downOffset), (180f, Bag.EquipID3, bag.leftOffset),
                (-170f, Bag.EquipID3, bag.leftOffset), (0f, Bag.EquipID4, bag.rightOffset), (135f, Bag.EquipID5, bag.upLeftOffset),
                (45f, Bag.EquipID6, bag.uprightOffset), (-135f, Bag.EquipID7, bag.downLeftOffset), (-45f, Bag.EquipID8, bag.downRightOffset),
            };
            foreach ((float angle, int id, Vector2 offset) in facings)
            {
                player.FacingDirection = angle;
                Engine.Step();
                Assert.Equal(id, worn.spriteId);
                Assert.Equal((offset.x, offset.y), (worn.transform.localPosition.x, worn.transform.localPosition.y));
            }
            // Rolling hides the worn sprite until the roll ends, within a second. Falling and the
            // foyer hide it too.
            player.StartDodgeRoll(Vector2.up);
            Engine.Step();
            Assert.False(worn.renderer.enabled);
            Engine.Run(1f);
            Assert.True(worn.renderer.enabled);
            player.IsFalling = true;
            Engine.Step();
            Assert.False(worn.renderer.enabled);
            player.IsFalling = false;
            GameManager.Instance.IsFoyer = true;
            Engine.Step();
            GameManager.Instance.IsFoyer = false;
            // No step has run since leaving the foyer, so the sprite is still hidden from the
            // foyer step.
            Assert.False(worn.renderer.enabled);
            player.DropPassiveItem(bag);
            // Dropping the bag destroys the worn sprite.
            Assert.False(worn);
        }

        [Fact]
        public void ViolenceBandanaRollFiresEightOwnedBulletsUntilDropped()
        {
            PlayerController player = World.NewPlayer();
            var bandana = World.Give<Violent_Cloth>(Violent_Cloth.item, player);
            player.StartDodgeRoll(Vector2.up);
            // One roll fires eight shots owned by the player, each a clone of the pack's small
            // bullet.
            Projectile[] shots = Shots(player);
            Assert.Equal(8, shots.Length);
            Assert.All(shots, shot => Assert.Equal(Bullet.SmallBulletBullet.name + "(Clone)", shot.name));
            // Speed is 4.5 / 0.7 × 1.44, about 9.257.
            Assert.All(shots, shot => Assert.Equal(4.5f / 0.7f * 1.44f, shot.Speed, 3));
            Engine.Run(2.5f);
            player.DropPassiveItem(bandana);
            player.StartDodgeRoll(Vector2.up);
            // After the bandana is dropped, a roll adds nothing past eight.
            Assert.Equal(8, Shots(player).Length);
        }

        [Fact]
        public void ViolenceBandanaFanIsBehindTheRollAndWaitsTwoSecondsAndNotInTheFoyer()
        {
            PlayerController player = World.NewPlayer();
            World.Give<Violent_Cloth>(Violent_Cloth.item, player);
            var right = new Vector2(1f, 0f);
            player.StartDodgeRoll(right);
            // Directions are folded into 0 to 360, so -22.5 becomes 337.5, then sorted.
            float[] angles = Shots(player).Select(s => (s.Direction % 360f + 360f) % 360f).OrderBy(a => a).ToArray();
            // A roll to the right gives eight shots 45° apart starting at 22.5°, so none flies
            // straight along 0°.
            Assert.Equal(Enumerable.Range(0, 8).Select(i => 22.5f + 45f * i), angles);
            // At 1.9 s the two-second wait hasn't passed, so the roll fires nothing.
            Engine.Run(1.9f);
            player.StartDodgeRoll(right);
            Assert.Equal(8, Shots(player).Length);
            Engine.Run(0.2f);
            // At 2.1 s the wait is over, but a roll in the foyer still fires nothing. The next
            // roll outside the foyer brings the total to 16.
            GameManager.Instance.IsFoyer = true;
            player.StartDodgeRoll(right);
            GameManager.Instance.IsFoyer = false;
            Assert.Equal(8, Shots(player).Length);
            player.StartDodgeRoll(right);
            Assert.Equal(16, Shots(player).Length);
        }

        [Fact]
        public void VioletGuonStoneOrbitsAndBoostsOnceUnlocked()
        {
            EncounterTrackable encounter = Violet_Guon_Stone.item.encounterTrackable;
            // The stone stays locked until the flag is set. The flag is cleared right after the
            // check so other tests still see the stone locked.
            Assert.False(encounter.PrerequisitesMet());
            GameStatsManager.Instance.SetFlag(GungeonFlags.ITEMSPECIAL_BLASTMASTER_DAY_FIREWORKS, true);
            bool unlocked = encounter.PrerequisitesMet();
            GameStatsManager.Instance.SetFlag(GungeonFlags.ITEMSPECIAL_BLASTMASTER_DAY_FIREWORKS, false);
            Assert.True(unlocked);
            PlayerController player = World.NewPlayer();
            World.Give<Violet_Guon_Stone>(Violet_Guon_Stone.item, player);
            PlayerOrbital orbital = Assert.Single(Object.FindObjectsOfType<PlayerOrbital>().Where(o => o.owner == player));
            // The orbital blocks enemy bullets.
            Assert.Equal(CollisionLayer.EnemyBulletBlocker, orbital.specRigidbody.PrimaryPixelCollider.CollisionLayer);
            Vector2 before = orbital.transform.position;
            Engine.Run(1f);
            Assert.NotEqual(before, (Vector2)orbital.transform.position);
            // After one second the orbital has moved and circles 2.5 units from the player's
            // center.
            Assert.Equal(2.5f, ((Vector2)orbital.transform.position - player.CenterPosition).magnitude, 3);
            // Stat values expected while the stone is held.
            var boosts = new (Stat stat, float value)[]
            {
                (Stat.Health, 5f), (Stat.AdditionalShotBounces, 5f), (Stat.AdditionalShotPiercing, 5f), (Stat.RangeMultiplier, 5.5f), (Stat.ProjectileSpeed, 5.5f),
                (Stat.RateOfFire, 5.5f), (Stat.ReloadSpeed, 0.27f), (Stat.MoneyMultiplierFromEnemyDrops, 2.6f), (Stat.Curse, 4.5f),
            };
            foreach ((Stat stat, float value) in boosts)
                Assert.Equal(value, player.stats.GetStatValue(stat), 4);
        }

        [Fact]
        public void VioletGuonStoneBreaksOnTheFirstHitTakingEveryBoost()
        {
            PlayerController player = World.NewPlayer();
            var guon = World.Give<Violet_Guon_Stone>(Violet_Guon_Stone.item, player);
            PlayerOrbital orbital = Object.FindObjectsOfType<PlayerOrbital>().Single(o => o.owner == player);
            // One point of damage breaks both the stone and its orbital.
            player.healthHaver.ApplyDamage(1f, Vector2.zero, "test");
            Assert.False(guon);
            Assert.False(orbital);
            // Every boost is gone: max health is back to 3, Curse to 0 and RateOfFire to 1.
            Assert.Equal((3f, 0f, 1f), (player.healthHaver.GetMaxHealth(), player.stats.GetStatValue(Stat.Curse), player.stats.GetStatValue(Stat.RateOfFire)));
        }

        [Fact]
        public void VioletGuonStoneDropsAKeyOnOneCleanRoomInSevenAndAHalf()
        {
            // The key threshold lies between these two rolls. A room where the player was already
            // hit gives no key, even with the lower roll.
            Assert.Equal(1, KeysAfterClearing(420, false)); // a roll of 0.14488
            Assert.Equal(0, KeysAfterClearing(41, false));  // a roll of 0.14568
            Assert.Equal(0, KeysAfterClearing(420, true));
        }

        [Fact]
        public void BannerItemShowsItsBannerWhileHeldAndStandingUp()
        {
            PlayerController player = World.NewPlayer();
            TestBanner banner = World.Give<TestBanner>(NewBanner(), player);
            tk2dSprite shown = Assert.Single(Shown(player, banner));
            player.StartDodgeRoll(Vector2.up);
            Engine.Step();
            Assert.False(shown.renderer.enabled);
            Engine.Run(1f);
            Assert.True(shown.renderer.enabled);
            player.IsFalling = true;
            Engine.Step();
            Assert.False(shown.renderer.enabled);
            player.DropActiveItem(banner);
            Assert.False(shown);
        }

        [Fact]
        public void BannerItemPicksOneOfSixSpritesByFacingSector()
        {
            PlayerController player = World.NewPlayer();
            TestBanner banner = World.Give<TestBanner>(NewBanner(), player);
            tk2dSprite shown = Shown(player, banner).Single();
            var sectors = new (float angle, string name)[]
            {
                (-150f, "left"), (-120f, "down"), (-60f, "right"), (25f, "upright"), (60f, "up"), (120f, "upleft"), (155f, "left"),
            };
            foreach ((float angle, string name) in sectors)
            {
                player.FacingDirection = angle;
                Engine.Step();
                Assert.Equal(name, shown.CurrentSprite.name);
                Vector2 offset = banner.offsetMapping[name];
                Assert.Equal((offset.x, offset.y), (shown.transform.localPosition.x, shown.transform.localPosition.y));
            }
            player.RemoveActiveItem(banner);
            Assert.False(shown);
        }

        /// <summary>
        /// An empty subclass, so that a BannerItem can be added as a component in these tests.
        /// </summary>
        private class TestBanner : BannerItem
        {
        }

        // An active item derived from BannerItem, set up as an item's Init would.
        private static TestBanner NewBanner()
        {
            var obj = new GameObject("test_banner");
            var banner = obj.AddComponent<TestBanner>();
            // Names for the up, down, left, right, up-left and up-right sprites, in the same order
            // SetupBannerSprites takes their art.
            banner.SetSpriteNames("up", "down", "left", "right", "upleft", "upright");
            // Reuses the knapsack's six worn-art frames, with suffixes 1 to 6.
            string[] art = Enumerable.Range(1, 6).Select(i => "Resources/Passives/Tarnisher_Knapsack/Equip/tarnisherbag-by-fenritro_00" + i).ToArray();
            banner.SetupBannerSprites("test_banner", art[0], art[1], art[2], art[3], art[4], art[5]);
            // Left inactive, as the template that World.Give receives.
            obj.SetActive(false);
            return banner;
        }

        private static int KeysAfterClearing(int seed, bool hitEarlier)
        {
            PlayerController player = World.NewPlayer();
            AIActor enemy = World.NewEnemy();
            // The flag on the entered room decides whether the player counts as hit before the
            // room is cleared.
            World.EnterRoom(player, enemy).PlayerHasTakenDamageInThisRoom = hitEarlier;
            World.Give<Violet_Guon_Stone>(Violet_Guon_Stone.item, player);
            int keys = Keys();
            // Seeded right before the kill, so the stone's key roll comes from this seed.
            Random.InitState(seed);
            enemy.healthHaver.ApplyDamage(100f, Vector2.zero, "test");
            return Keys() - keys;
        }

        private static int Keys() => Object.FindObjectsOfType<PickupObject>().Count(p => p.PickupObjectId == 67);

        private static Projectile[] Shots(PlayerController player) => Object.FindObjectsOfType<Projectile>().Where(p => p.Owner == player).ToArray();

        private static IEnumerable<tk2dSprite> OnPlayer(PlayerController player) =>
            Object.FindObjectsOfType<tk2dSprite>().Where(s => s.transform.parent == player.transform);

        private static IEnumerable<tk2dSprite> Shown(PlayerController player, BannerItem banner) =>
            OnPlayer(player).Where(s => s.collection == banner.backpackVfx.GetComponent<tk2dSprite>().collection);

        /// <summary>
        /// Counts every time this sound event was posted, so callers compare against an earlier
        /// count.
        /// </summary>
        private static int Cues() => AkSoundEngine.PostedEvents.Count(e => e == "Play_OBJ_passive_get_01");

        private static IEnumerable<tk2dSprite> Icons(PlayerController player, int id) =>
            OnPlayer(player).Where(s => s.collection == CyroTor.ItemPack0.SpriteSet && s.spriteId == id);
    }
}
