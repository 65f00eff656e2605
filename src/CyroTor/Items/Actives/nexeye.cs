/*
 * Defines a consumable orbital active item whose reward grows with the boss and mini boss kills it
 * witnesses. KilledBoss is hooked to the owner's OnAnyEnemyReceivedDamage on pickup and unhooked
 * on drop, and it raises the static bossesSeenKilled counter. DoEffect maps that counter to a
 * chest tier and spawns one chest near the player. bossesSeenKilled, mimicMode and chestTier are
 * static, so every instance shares them. CanBeUsed allows use only once no living enemy remains in
 * the room, and BuildPrefab creates the shared orbital once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dungeonator;
using Gungeon;
using UnityEngine;

using BepInEx;

using Alexandria.ItemAPI;
using Alexandria.ChestAPI;

using November__23.Inheritable;
using CyroTor.Resources;
using RalreTec;
using static RalreTec.Utility;

namespace CyroTor.Items.Actives
{
    class Nexeye : ActivePlayerOrbital
	{
        public static int metaCost = 16;
        private static string itemTrueName = "Nexeye";

        /// <summary>
        /// Kill tally shared by all instances; it is reset on a run's first pickup and read by
        /// DoEffect to pick the chest tier.
        /// </summary>
        static int bossesSeenKilled = 0;

        /// <summary>
        /// Scratch values that DoEffect writes right before spawning the chest.
        /// </summary>
        static Alexandria.Misc.ThreeStateValue mimicMode;
        static ChestUtility.ChestTier chestTier;

        public static Nexeye item;

        public static PlayerOrbital orbitalPrefab;

        /// <summary>
        /// Refreshed by CanBeUsed with the room's active enemies.
        /// </summary>
        private List<AIActor> enemyList;

        public static void Init()
		{
			string name = "nexeye";
			string shortDesc = "A watchful eye";
			string longDesc = "This ever watchful eye watches your boss fights if it is in your inventory.\nThe more bosses it sees you take down, the better the reward it will give you when you use it.\n\nIt seems to grant a larger reward if you are in possession of an old crest when dealing a killing blow on a boss.\n";

			GameObject obj = new GameObject(name);
    		obj.AddComponent<tk2dSprite>().SetSprite(ItemPack0.SpriteSet, CyroTor.Resources.Actives.Nexeye.IdleID1);

			var animator = obj.AddComponent<tk2dSpriteAnimator>();
            var animation = SpriteBuilder.AddAnimation(animator, ItemPack0.SpriteSet, new List<int>
            {
                CyroTor.Resources.Actives.Nexeye.IdleID1,
                CyroTor.Resources.Actives.Nexeye.IdleID2,
                CyroTor.Resources.Actives.Nexeye.IdleID3,
                CyroTor.Resources.Actives.Nexeye.IdleID4,
                CyroTor.Resources.Actives.Nexeye.IdleID5,
                CyroTor.Resources.Actives.Nexeye.IdleID6,
                CyroTor.Resources.Actives.Nexeye.IdleID7,
                CyroTor.Resources.Actives.Nexeye.IdleID8,
                CyroTor.Resources.Actives.Nexeye.IdleID9,
                CyroTor.Resources.Actives.Nexeye.IdleID10
            }, "Idle", tk2dSpriteAnimationClip.WrapMode.Loop, 5);
            // Makes the ten-frame idle clip the default, played automatically at 5 fps.
            animator.defaultClipId = animator.Library.clips.IndexOf(animation);
            animator.playAutomatically = true;

			item = obj.AddComponent<Nexeye>();
        	item.SetupItem(shortDesc, longDesc, ItemPack0.pre0);

			item.SetName(itemTrueName);

			item.ForcedPositionInAmmonomicon = Game.Items.Get("rolling_eye").ForcedPositionInAmmonomicon;

			FakePrefab.MarkAsFakePrefab(item.gameObject);
            item.gameObject.SetActive(false);

			
			// No cooldown: the item is consumable, so CanBeUsed alone gates its single use.
			item.SetCooldownType(ItemBuilder.CooldownType.None, 0f);

			
			// Must run before OrbitalPrefab is assigned below; any later calls reuse the existing
			// orbital.
			BuildPrefab();


			item.consumable = true;
			item.OrbitalPrefab = orbitalPrefab;
			item.BreaksUponOwnerDamage = false;
			
			
			// =================
			// orbital related /
			// =================
			
			
			AlexandriaTags.SetTag(item, "nonguon");
			AlexandriaTags.SetTag(item, "orbital");
			
			
			item.quality = PickupObject.ItemQuality.C;
            item.ItemSpansBaseQualityTiers = false;

            item.ItemRespectsHeartMagnificence = false;

			item.IgnoredByRat = true;
			item.ClearIgnoredByRatFlagOnPickup = false;

			item.ShouldBeExcludedFromShops = false;


			// =============
			// Visibility /
			// ==============

			item.CanBeDropped = true;
			item.encounterTrackable.SuppressInInventory = false;
            item.encounterTrackable.journalData.SuppressInAmmonomicon = false;
		}

		/// <summary>
		/// Creates the hidden, persistent orbital once; the null check on orbitalPrefab makes
		/// repeat calls return early. The sprite gets a 5x9 speculative rigidbody that ignores
		/// tiles and other bodies. The orbital circles the player at radius 1.17 and 41 degrees per
		/// second.
		/// </summary>
		public static void BuildPrefab()
		{
			if(orbitalPrefab != null)
                return;

            GameObject eye = new GameObject(); // the parent to store it in without affecting sprite

            eye.gameObject.AddComponent<tk2dSprite>().SetSprite(ItemPack0.SpriteSet, CyroTor.Resources.Actives.Nexeye.OrbitalID1);

            tk2dSpriteAnimator animator = eye.AddComponent<tk2dSpriteAnimator>();
            var clip = SpriteBuilder.AddAnimation(animator, ItemPack0.SpriteSet, new List<int>
            {
                CyroTor.Resources.Actives.Nexeye.OrbitalID1,
                CyroTor.Resources.Actives.Nexeye.OrbitalID2,
                CyroTor.Resources.Actives.Nexeye.OrbitalID3,
                CyroTor.Resources.Actives.Nexeye.OrbitalID4,
                CyroTor.Resources.Actives.Nexeye.OrbitalID5,
                CyroTor.Resources.Actives.Nexeye.OrbitalID6,
                CyroTor.Resources.Actives.Nexeye.OrbitalID7,
                CyroTor.Resources.Actives.Nexeye.OrbitalID8,
                CyroTor.Resources.Actives.Nexeye.OrbitalID9,
                CyroTor.Resources.Actives.Nexeye.OrbitalID10
            }, "Orbital", tk2dSpriteAnimationClip.WrapMode.Loop, 5);
            animator.defaultClipId = animator.Library.clips.IndexOf(clip);
            animator.playAutomatically = true;

            eye.name = itemTrueName;


            var rigidbody = SpriteBuilder.SetUpSpeculativeRigidbody(eye.GetComponent<tk2dSprite>(), IntVector2.Zero, new IntVector2(5, 9));

            rigidbody.CollideWithTileMap = false;
            rigidbody.CollideWithOthers = false;


            orbitalPrefab = eye.AddComponent<PlayerOrbital>();

            orbitalPrefab.motionStyle = PlayerOrbital.OrbitalMotionStyle.ORBIT_PLAYER_ALWAYS;
            orbitalPrefab.shouldRotate = false;
            orbitalPrefab.orbitRadius = 1.17f;
            orbitalPrefab.orbitDegreesPerSecond = 41f;
            orbitalPrefab.perfectOrbitalFactor = 0.66f;
            orbitalPrefab.SetOrbitalTier(1);


            // Keeps the object alive across scene loads; marking it a fake prefab and deactivating
            // it keeps it from acting in the world itself.
            UnityEngine.Object.DontDestroyOnLoad(eye);

            FakePrefab.MarkAsFakePrefab(eye);

            eye.SetActive(false);
		}

		/// <summary>
		/// Tier ladder: 7 or more kills gives a synergy chest, 4 to 6 black, 3 red, 2 green and 1
		/// blue, all with mimics forced off. With no kills (zero or below) it forces a brown mimic.
		/// The chest lands at the room's best 2x1 reward spot around the player.
		/// </summary>
		public override void DoEffect(PlayerController player)
		{
			// CurrentRoom is read without a check here; CanBeUsed has already returned false when
			// it is null.
			IntVector2 bestRewardLocation = player.CurrentRoom.GetBestRewardLocation(new IntVector2(2, 1), RoomHandler.RewardLocationStyle.PlayerCenter, true);

			if(bossesSeenKilled > 0)
			{
				mimicMode = Alexandria.Misc.ThreeStateValue.FORCENO;
				if(bossesSeenKilled >= 7)
				{
					chestTier = ChestUtility.ChestTier.SYNERGY;
				}
				else if(bossesSeenKilled >= 4)
				{
					chestTier = ChestUtility.ChestTier.BLACK;
				}
				else if(bossesSeenKilled == 3)
				{
					chestTier = ChestUtility.ChestTier.RED;
				}
				else if(bossesSeenKilled == 2)
				{
					chestTier = ChestUtility.ChestTier.GREEN;
				}
				else
				{
					chestTier = ChestUtility.ChestTier.BLUE;
				}
			}
			else
			{
				//? To make sure this last priority is first, in the event of an interesting set of conditions.
				bossesSeenKilled = 0;

				mimicMode = Alexandria.Misc.ThreeStateValue.FORCEYES;
				chestTier = ChestUtility.ChestTier.BROWN;
			}

			ChestUtility.SpawnChestEasy(
				bestRewardLocation,
				chestTier,
				false,
				Chest.GeneralChestType.UNSPECIFIED,
				mimicMode,
				Alexandria.Misc.ThreeStateValue.FORCENO
			);

            base.DoEffect(player);
        }

		/// <summary>
		/// Subscribes KilledBoss while m_pickedUp is false; removing the handler before adding it
		/// keeps a single subscription. The tally reset and the -7.77 curse and +7.77 coolness
		/// modifiers run only while m_pickedUpThisRun is false. OnPreDrop sets that flag, so
		/// picking up a dropped Nexeye again neither clears kills nor stacks the bonus.
		/// </summary>
		public override void Pickup(PlayerController player)
		{
			if(!m_pickedUp)
			{
				player.OnAnyEnemyReceivedDamage -= this.KilledBoss;
				player.OnAnyEnemyReceivedDamage += this.KilledBoss;
			}

			if(!m_pickedUpThisRun)
			{ 
				bossesSeenKilled = 0;

				StatModifier curse = new StatModifier {
                    statToBoost = PlayerStats.StatType.Curse,
                    amount = -7.77f,
                    modifyType = StatModifier.ModifyMethod.ADDITIVE
                };
				StatModifier coolness = new StatModifier {
                    statToBoost = PlayerStats.StatType.Coolness,
                    amount = 7.77f,
                    modifyType = StatModifier.ModifyMethod.ADDITIVE
                };

				player.ownerlessStatModifiers.Add(curse);
				player.ownerlessStatModifiers.Add(coolness);
			}

			base.Pickup(player);
		}

		/// <summary>
		/// Marks the run pickup as spent and unhooks KilledBoss, so a dropped Nexeye stops counting
		/// kills.
		/// </summary>
		public override void OnPreDrop(PlayerController player)
		{
			if(!m_pickedUpThisRun)
				m_pickedUpThisRun = true;

			player.OnAnyEnemyReceivedDamage -= this.KilledBoss;

			base.OnPreDrop(player);
		}

		public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Usable with no enemy list, an empty one, or only dead or null entries. Any living enemy
        /// blocks use, so the chest can only be claimed in a cleared room.
        /// </summary>
        public override bool CanBeUsed(PlayerController player)
        {
            if(player.CurrentRoom == null)
                return false;
            else
                enemyList = player.CurrentRoom.GetActiveEnemies(RoomHandler.ActiveEnemyType.All);
            if(enemyList == null || enemyList.Count == 0)
                return true;

            foreach (var enemy in enemyList)
            {
                if(enemy != null && enemy.healthHaver.currentHealth > 0)
                    return false;
            }

            return true;
        }



		/// <summary>
		/// Runs for every damage event on any enemy, but only a fatal hit on a boss or mini boss
		/// counts. Each such kill adds 1, a 3.2% roll adds 1 more, and holding a crest adds 3. A
		/// crest kill is therefore worth 4 or 5, so a single one already reaches the black tier.
		/// </summary>
		private void KilledBoss(float damage, bool fatal, HealthHaver target)
        {
            // Logic: Only bosses, only with fatal hits
            if((target.IsBoss || target.IsSubboss) && fatal)
            {
                // Clamps a negative tally to zero before counting.
                if(bossesSeenKilled < 0)
                    bossesSeenKilled = 0;

                float chance = UnityEngine.Random.value;
                
                bossesSeenKilled++;

                if(chance <= 0.032f)
                    bossesSeenKilled++;

                if(LastOwner.healthHaver.HasCrest)
                    bossesSeenKilled += 3;
            }
        }
	}
}
