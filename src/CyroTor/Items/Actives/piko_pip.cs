/*
 * Defines a reusable orbital companion active item that spawns keys at the player on each use.
 * Init sets a seven-room cooldown, passive coolness and accuracy modifiers and shop placement, and
 * it calls BuildPrefab, which makes the shared orbital once. DoEffect always drops one pickup of
 * spawnItemId and rolls chanceToSpawnExtra for a second; each of two synergies adds one more drop
 * with its own roll. Pickup starts a fresh owner on full cooldown, and CanBeUsed blocks use
 * outside a room.
 */
using System;
using System.Collections.Generic;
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
    class Piko_Pip : ActivePlayerOrbital
	{
        /// <summary>
        /// Pickup id that DoEffect spawns, looked up through PickupObjectDatabase on every use.
        /// </summary>
        [PickupIdentifier]
        int spawnItemId = 67; // Key
		/// <summary>
		/// Probability shared by all three extra-key rolls in DoEffect; at 0.22, each roll succeeds
		/// on roughly 22 of 100 uses.
		/// </summary>
		public float chanceToSpawnExtra = 0.22f;

        public static int metaCost = 18;
        private static string itemTrueName = "Piko Pip";

        /// <summary>
        /// Rooms per cooldown, used both by SetCooldownType and by Pickup.
        /// </summary>
        private static int cooldownRoomMax = 7;

        public static Piko_Pip item;

        public static PlayerOrbital orbitalPrefab;
        public static void Init()
		{
			string name = "piko_pip";
			string shortDesc = "what is this, even?";

			string longDesc = "Companion. This lil' guy will hover around you, and grant you keys if requested." +
				"\n\nHowever, for it to grant a key it requires souls of the gundead, so you will need to eliminate enemies between each request.\n";

			GameObject obj = new GameObject(name);
    		obj.AddComponent<tk2dSprite>().SetSprite(ItemPack0.SpriteSet, CyroTor.Resources.Actives.Piko_Pip.IdleID1);


			item = obj.AddComponent<Piko_Pip>();
        	item.SetupItem(shortDesc, longDesc, ItemPack0.pre0);

			item.SetName(itemTrueName);

			item.ForcedPositionInAmmonomicon = Game.Items.Get("space_friend").ForcedPositionInAmmonomicon;

			FakePrefab.MarkAsFakePrefab(item.gameObject);
            item.gameObject.SetActive(false);


			// PerRoom cooldown: it is counted in rooms rather than seconds, so enemies must be
			// cleared between uses.
			item.SetCooldownType(ItemBuilder.CooldownType.PerRoom, cooldownRoomMax);

			
			BuildPrefab();


			// Not consumable, so the item stays in the inventory after each use and becomes usable
			// again once its cooldown runs out.
			item.consumable = false;
			item.OrbitalPrefab = orbitalPrefab;
			item.BreaksUponOwnerDamage = false;


			// Passive bonuses while held: +7.7 Coolness, and Accuracy multiplied by 0.223.
			item.AddPassiveStatModifier(PlayerStats.StatType.Coolness, 7.7f, StatModifier.ModifyMethod.ADDITIVE);
			item.AddPassiveStatModifier(PlayerStats.StatType.Accuracy, 0.223f, StatModifier.ModifyMethod.MULTIPLICATIVE);
			
			// =================
			// orbital related /
			// =================
			
			
			AlexandriaTags.SetTag(item, "nonguon");
			AlexandriaTags.SetTag(item, "orbital");
			AlexandriaTags.SetTag(item, "companion");
			
			
			item.quality = PickupObject.ItemQuality.A;
            item.ItemSpansBaseQualityTiers = false;

            item.ItemRespectsHeartMagnificence = false;

			item.IgnoredByRat = false;
			item.ClearIgnoredByRatFlagOnPickup = false;

			item.ShouldBeExcludedFromShops = false;
			item.AddToSubShop(ItemBuilder.ShopType.Flynt);


			// =============
			// Visibility /
			// ==============

			item.CanBeDropped = true;
			item.encounterTrackable.SuppressInInventory = false;
            item.encounterTrackable.journalData.SuppressInAmmonomicon = false;
		}

		/// <summary>
		/// Builds the same orbit radius, speed and rigidbody size as the Nexeye orbital, but with a
		/// 36-frame clip at 6 fps. The null check on orbitalPrefab means the body runs only once.
		/// </summary>
		public static void BuildPrefab()
		{
			if(orbitalPrefab != null)
                return;

            GameObject pip = new GameObject(); // the parent to store it in without affecting sprite

            pip.gameObject.AddComponent<tk2dSprite>().SetSprite(ItemPack0.SpriteSet, CyroTor.Resources.Actives.Piko_Pip.IdleID1);

            tk2dSpriteAnimator animator = pip.AddComponent<tk2dSpriteAnimator>();
            var clip = SpriteBuilder.AddAnimation(animator, ItemPack0.SpriteSet, new List<int>
            {
                CyroTor.Resources.Actives.Piko_Pip.IdleID1,
                CyroTor.Resources.Actives.Piko_Pip.IdleID2,
                CyroTor.Resources.Actives.Piko_Pip.IdleID3,
                CyroTor.Resources.Actives.Piko_Pip.IdleID4,
                CyroTor.Resources.Actives.Piko_Pip.IdleID5,
                CyroTor.Resources.Actives.Piko_Pip.IdleID6,
                CyroTor.Resources.Actives.Piko_Pip.IdleID7,
                CyroTor.Resources.Actives.Piko_Pip.IdleID8,
                CyroTor.Resources.Actives.Piko_Pip.IdleID9,
                CyroTor.Resources.Actives.Piko_Pip.IdleID10,
                CyroTor.Resources.Actives.Piko_Pip.IdleID11,
                CyroTor.Resources.Actives.Piko_Pip.IdleID12,
                CyroTor.Resources.Actives.Piko_Pip.IdleID13,
                CyroTor.Resources.Actives.Piko_Pip.IdleID14,
                CyroTor.Resources.Actives.Piko_Pip.IdleID15,
                CyroTor.Resources.Actives.Piko_Pip.IdleID16,
                CyroTor.Resources.Actives.Piko_Pip.IdleID17,
                CyroTor.Resources.Actives.Piko_Pip.IdleID18,
                CyroTor.Resources.Actives.Piko_Pip.IdleID19,
                CyroTor.Resources.Actives.Piko_Pip.IdleID20,
                CyroTor.Resources.Actives.Piko_Pip.IdleID21,
                CyroTor.Resources.Actives.Piko_Pip.IdleID22,
                CyroTor.Resources.Actives.Piko_Pip.IdleID23,
                CyroTor.Resources.Actives.Piko_Pip.IdleID24,
                CyroTor.Resources.Actives.Piko_Pip.IdleID25,
                CyroTor.Resources.Actives.Piko_Pip.IdleID26,
                CyroTor.Resources.Actives.Piko_Pip.IdleID27,
                CyroTor.Resources.Actives.Piko_Pip.IdleID28,
                CyroTor.Resources.Actives.Piko_Pip.IdleID29,
                CyroTor.Resources.Actives.Piko_Pip.IdleID30,
                CyroTor.Resources.Actives.Piko_Pip.IdleID31,
                CyroTor.Resources.Actives.Piko_Pip.IdleID32,
                CyroTor.Resources.Actives.Piko_Pip.IdleID33,
                CyroTor.Resources.Actives.Piko_Pip.IdleID34,
                CyroTor.Resources.Actives.Piko_Pip.IdleID35,
                CyroTor.Resources.Actives.Piko_Pip.IdleID36,
            }, "Orbital", tk2dSpriteAnimationClip.WrapMode.Loop, 6);
            animator.defaultClipId = animator.Library.clips.IndexOf(clip);
            animator.playAutomatically = true;

            pip.name = itemTrueName;


            var rigidbody = SpriteBuilder.SetUpSpeculativeRigidbody(pip.GetComponent<tk2dSprite>(), IntVector2.Zero, new IntVector2(5, 9));

            rigidbody.CollideWithTileMap = false;
            rigidbody.CollideWithOthers = false;


            orbitalPrefab = pip.AddComponent<PlayerOrbital>();

            orbitalPrefab.motionStyle = PlayerOrbital.OrbitalMotionStyle.ORBIT_PLAYER_ALWAYS;
            orbitalPrefab.shouldRotate = false;
            orbitalPrefab.orbitRadius = 1.17f;
            orbitalPrefab.orbitDegreesPerSecond = 41f;
            orbitalPrefab.perfectOrbitalFactor = 0.66f;
            orbitalPrefab.SetOrbitalTier(1);


            // Keeps the object alive across scene loads; marking it a fake prefab and deactivating
            // it keeps it from acting in the world itself.
            UnityEngine.Object.DontDestroyOnLoad(pip);

            FakePrefab.MarkAsFakePrefab(pip);

            pip.SetActive(false);
		}

		/// <summary>
		/// All three rolls are drawn up front, so each extra key is decided independently. The
		/// count ranges from 1 (no synergy, failed roll) to 6 (both synergies, all three rolls
		/// under 0.22). With only the SlipOfThePikoPip synergy, rand = 0.1 and slipRoll = 0.5,
		/// three keys drop: 1 base, 1 from rand and 1 from the synergy.
		/// </summary>
		public override void DoEffect(PlayerController player)
		{
			var rand = UnityEngine.Random.value;
			var slipRoll = UnityEngine.Random.value;
			var snarkRoll = UnityEngine.Random.value;
			// Looked up once; every drop below reuses its gameObject.
			PickupObject itemToBeSpawned = PickupObjectDatabase.GetById(spawnItemId);


			// Each drop starts at the player's rigidbody center and is pushed upward.
			LootEngine.SpawnItem(itemToBeSpawned.gameObject, player.specRigidbody.UnitCenter, Vector2.up, 1f, false, true, false);

			if(rand < chanceToSpawnExtra)
			{
				LootEngine.SpawnItem(itemToBeSpawned.gameObject, player.specRigidbody.UnitCenter, Vector2.up, 1f, false, true, false);
			}

			// Each synergy grants one guaranteed extra key plus its own chance roll.
			if((player != null) && player.HasActiveBonusSynergy(Synergies.SlipOfThePikoPip.keyID))
			{
				LootEngine.SpawnItem(itemToBeSpawned.gameObject, player.specRigidbody.UnitCenter, Vector2.up, 1f, false, true, false);

				if(slipRoll < chanceToSpawnExtra)
				{
					LootEngine.SpawnItem(itemToBeSpawned.gameObject, player.specRigidbody.UnitCenter, Vector2.up, 1f, false, true, false);
				}
			}

			if((player != null) && player.HasActiveBonusSynergy(Synergies.SnarkyPip.keyID))
			{
				LootEngine.SpawnItem(itemToBeSpawned.gameObject, player.specRigidbody.UnitCenter, Vector2.up, 1f, false, true, false);

				if(snarkRoll < chanceToSpawnExtra)
				{
					LootEngine.SpawnItem(itemToBeSpawned.gameObject, player.specRigidbody.UnitCenter, Vector2.up, 1f, false, true, false);
				}
			}

            base.DoEffect(player);
        }

		/// <summary>
		/// On first pickup the cooldown is set to the full seven rooms, so a newly found Piko Pip
		/// cannot be used straight away.
		/// </summary>
		public override void Pickup(PlayerController player)
		{
			if(!m_pickedUp)
			{
				remainingRoomCooldown = cooldownRoomMax;
			}
			base.Pickup(player);
		}

		public override void OnPreDrop(PlayerController player)
		{
			base.OnPreDrop(player);
		}

		public override void Update()
        {
            base.Update();
        }

		/// <summary>
		/// Refuses use outside a room; otherwise the base check, including the room cooldown,
		/// decides.
		/// </summary>
		public override bool CanBeUsed(PlayerController player)
        {
			if(player.CurrentRoom == null)
                return false;

            return base.CanBeUsed(player);
        }
    }	
}
