/*
 * Grants a passive item that, while owned outside the foyer, rolls one of ten temporary stat
 * boosts every twenty seconds and shows a matching icon over the player. Update counts m_cooldown
 * down and calls startEffect once it reaches zero. startEffect replaces passiveStatModifiers with
 * the rolled modifier, recalculates stats and resets the timer, so boosts never stack. Dropping,
 * disabling or destroying the item goes through DisableEffect to EndEffect, which clears the
 * modifier and shows the blank icon. The icon templates are static and built once in Init.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Gungeon;
using UnityEngine;
using Alexandria.ItemAPI;
using MonoMod.RuntimeDetour;

namespace CyroTor.Items.Passives
{
    public class Realm_Shard : PassiveItem
    {
        public Realm_Shard() : base() {}

        public static Realm_Shard item;
        private static string itemTrueName = "Realm Shard";
        /// <summary>
        /// The modifier set currently applied: either a one-element array or null.
        /// </summary>
        private StatModifier[] activeStat = null;
        /// <summary>
        /// Seconds until the next roll. It starts at -2, so the first Update with an owner outside
        /// the foyer rolls at once.
        /// </summary>
        private float m_cooldown = -2;
        /// <summary>
        /// Static icon templates built once in Init. newVFX is set by startEffect or EndEffect just
        /// before being passed to ShowNewStat; being static, it is shared by every instance.
        /// </summary>
        private static GameObject noneVFX;
            private static GameObject curseVFX;
            private static GameObject thrownGunDamageVFX;
            private static GameObject coolnessVFX;
            private static GameObject exShadowBulletVFX;
            private static GameObject reloadSpeedVFX;
            private static GameObject rangeVFX;
            private static GameObject bouncesVFX;
            private static GameObject piercesVFX;
            private static GameObject fireRateVFX;
            private static GameObject damageVFX;
            private static GameObject newVFX;

        public static void Init()
        {
            string name = "realm_shard";
            string shortdesc = "Oohh, shiny";
            string longdesc = "A stylish gungeoneer shattered open a wall between realities to get to the Gungeon.\n" +
            "The hole in reality has been repaired, but fragments of her realm can still be found across the dungeon.\n\n" +
            "The shard fuses onto whomever initially touches it, and the fabric of reality twists around said person, " +
            "granting them a twenty second increase to one of their abilities every twenty seconds.\n\n" +
            "<There is usually a soft sound cue when the buff changes>\n";

            GameObject obj = new GameObject(name);

            var sprite = obj.AddComponent<tk2dSprite>();
            sprite.SetSprite(ItemPack0.SpriteSet, CyroTor.Resources.Passives.Realm_Shard.IconID);

            item = obj.AddComponent<Realm_Shard>();

            ItemBuilder.SetupItem(item, shortdesc, longdesc, ItemPack0.pre0);

            item.SetName(itemTrueName);
            item.ForcedPositionInAmmonomicon = Game.Items.Get("hegemony_credit").ForcedPositionInAmmonomicon - 1;

            FakePrefab.MarkAsFakePrefab(item.gameObject);
            item.gameObject.SetActive(false);

            AlexandriaTags.SetTag (item, "curtain_piece");
            AlexandriaTags.SetTag (item, "shifting_stats");

            item.quality = ItemQuality.C;

            item.ItemSpansBaseQualityTiers = true;
            item.ItemRespectsHeartMagnificence = false;
            item.IgnoredByRat = false;
            item.ClearIgnoredByRatFlagOnPickup = false;
            item.ShouldBeExcludedFromShops = true;
            item.CanBeDropped = true;
            item.encounterTrackable.SuppressInInventory = false;
            item.encounterTrackable.journalData.SuppressInAmmonomicon = true;

            // Each icon comes from a single sprite id; noneVFX is the one shown when the effect
            // ends.
            noneVFX = BuildStatVfx(ItemPack0.SpriteSet, CyroTor.Resources.Passives.Realm_Shard.Stat_Buff.NoneID1);
                curseVFX = BuildStatVfx(ItemPack0.SpriteSet, CyroTor.Resources.Passives.Realm_Shard.Stat_Buff.CurseID1);
                thrownGunDamageVFX = BuildStatVfx(ItemPack0.SpriteSet, CyroTor.Resources.Passives.Realm_Shard.Stat_Buff.ThrownGunDamageID1);
                coolnessVFX = BuildStatVfx(ItemPack0.SpriteSet, CyroTor.Resources.Passives.Realm_Shard.Stat_Buff.CoolnessID1);
                exShadowBulletVFX = BuildStatVfx(ItemPack0.SpriteSet, CyroTor.Resources.Passives.Realm_Shard.Stat_Buff.ExShadowBulletID1);
                reloadSpeedVFX = BuildStatVfx(ItemPack0.SpriteSet, CyroTor.Resources.Passives.Realm_Shard.Stat_Buff.ReloadSpeedID1);
                rangeVFX = BuildStatVfx(ItemPack0.SpriteSet, CyroTor.Resources.Passives.Realm_Shard.Stat_Buff.RangeID1);
                bouncesVFX = BuildStatVfx(ItemPack0.SpriteSet, CyroTor.Resources.Passives.Realm_Shard.Stat_Buff.BouncesID1);
                piercesVFX = BuildStatVfx(ItemPack0.SpriteSet, CyroTor.Resources.Passives.Realm_Shard.Stat_Buff.PiercesID1);
                fireRateVFX = BuildStatVfx(ItemPack0.SpriteSet, CyroTor.Resources.Passives.Realm_Shard.Stat_Buff.FireRateID1);
                damageVFX = BuildStatVfx(ItemPack0.SpriteSet, CyroTor.Resources.Passives.Realm_Shard.Stat_Buff.DamageID1);
        }

        public override void Update()
        {
            // Both the countdown and the roll require an owner and a room outside the foyer, so
            // the timer pauses in the foyer and while the item lies on the ground.
            if (m_cooldown > 0 && Owner != null && !GameManager.Instance.IsFoyer)
                m_cooldown -= BraveTime.DeltaTime;
            // The check runs after the decrement, so the roll fires on the same frame the timer
            // crosses zero, then resets it to 20.
            if (m_cooldown <= 0 && Owner != null && !GameManager.Instance.IsFoyer)
                startEffect(Owner);

            base.Update();
        }
        public void startEffect(PlayerController player)
        {
            // Random.value lies in 0 to 1 inclusive, so this spans 0 to 10. Each band below covers
            // one unit, giving about a one in ten chance per stat. For example, 0.43 becomes 4.3
            // and lands in the reload speed band.
            float randomNumber = UnityEngine.Random.value * 10f;
            if (randomNumber <= 1f) /*Curse Vfx*/{
                // The curse band also takes an exact 0; the player's curse is multiplied by 2.2.
                activeStat = new StatModifier[]{ new StatModifier() { statToBoost = PlayerStats.StatType.Curse, modifyType = StatModifier.ModifyMethod.MULTIPLICATIVE, amount = 2.20f } };
                newVFX = curseVFX;
            } else if (randomNumber <= 2f) /* Thrown Gun Damage*/{
                activeStat = new StatModifier[] { new StatModifier() { statToBoost = PlayerStats.StatType.ThrownGunDamage, modifyType = StatModifier.ModifyMethod.MULTIPLICATIVE, amount = 2.20f } };
                newVFX = thrownGunDamageVFX;
            } else if (randomNumber <= 3f) /* Cool-ness*/{
                activeStat = new StatModifier[] { new StatModifier() { statToBoost = PlayerStats.StatType.Coolness, modifyType = StatModifier.ModifyMethod.MULTIPLICATIVE, amount = 2.20f } };
                newVFX = coolnessVFX;
            } else if (randomNumber <= 4f) /* Ex-Shadow Bullets*/{
                // An additive chance of 0.22 rather than a multiplier.
                activeStat = new StatModifier[] { new StatModifier() { statToBoost = PlayerStats.StatType.ExtremeShadowBulletChance, modifyType = StatModifier.ModifyMethod.ADDITIVE, amount = 0.22f } };
                newVFX = exShadowBulletVFX;
            } else if (randomNumber <= 5f) /* Reload Speed*/{
                // Multiplies the reload speed stat by 45/99, about 0.455.
                activeStat = new StatModifier[] { new StatModifier() { statToBoost = PlayerStats.StatType.ReloadSpeed, modifyType = StatModifier.ModifyMethod.MULTIPLICATIVE, amount = (45.0f/99.0f) } };
                newVFX = reloadSpeedVFX;
            } else if (randomNumber <= 6f) /* Range*/{
                // Adds 2.22 to the range multiplier stat instead of multiplying it.
                activeStat = new StatModifier[] { new StatModifier() { statToBoost = PlayerStats.StatType.RangeMultiplier, modifyType = StatModifier.ModifyMethod.ADDITIVE, amount = 2.22f } };
                newVFX = rangeVFX;
            } else if (randomNumber <= 7f) /* Bounces*/{
                activeStat = new StatModifier[] { new StatModifier() { statToBoost = PlayerStats.StatType.AdditionalShotBounces, modifyType = StatModifier.ModifyMethod.ADDITIVE, amount = 6.00f } };
                newVFX = bouncesVFX;
            } else if (randomNumber <= 8f) /* Pierces*/{
                activeStat = new StatModifier[] { new StatModifier() { statToBoost = PlayerStats.StatType.AdditionalShotPiercing, modifyType = StatModifier.ModifyMethod.ADDITIVE, amount = 6.00f } };
                newVFX = piercesVFX;
            } else if (randomNumber <= 9f) /* Fire Rate*/{
                activeStat = new StatModifier[] {new StatModifier() { statToBoost = PlayerStats.StatType.RateOfFire, modifyType = StatModifier.ModifyMethod.MULTIPLICATIVE, amount = 2.20f }};
                newVFX = fireRateVFX;
            } else /* Damage*/{
                // Values above 9, up to and including 10, land here.
                activeStat = new StatModifier[]{ new StatModifier() { statToBoost = PlayerStats.StatType.Damage, modifyType = StatModifier.ModifyMethod.MULTIPLICATIVE, amount = 2.20f } };
                newVFX = damageVFX;
            }

            // Assigning replaces the previous roll instead of adding to it. The recalculation that
            // follows is what applies the change to the player.
            passiveStatModifiers = activeStat;
            player.stats.RecalculateStats(player, false, false);

            // The sound plays for every roll except a curse roll that leaves the player's curse
            // above zero.
            if (randomNumber > 1f || (randomNumber <= 1f && player.stats.GetStatValue(PlayerStats.StatType.Curse) <= 0f)) {
                AkSoundEngine.PostEvent("Play_OBJ_passive_get_01", gameObject);
            }
            // Runs on the player, so the icon coroutine is tied to the player object rather than
            // to the item.
            player.StartCoroutine(ShowNewStat(newVFX, player, 1.5f));
            // Resets the timer for the next roll.
            m_cooldown = 20f;
        }
        public void EndEffect(PlayerController player)
        {
            // Clears the modifier and recalculates so the rolled boost stops applying. m_cooldown
            // is left alone, so the timing of the next roll is set by Pickup.
            activeStat = null;
            passiveStatModifiers = activeStat;
            player.stats.RecalculateStats(player, false, false);

            newVFX = noneVFX;
            player.StartCoroutine(ShowNewStat(newVFX, player, 1.5f));
        }

        public override void Pickup(PlayerController player)
        {
            if (!GameManager.Instance.IsFoyer)
            {
                // Outside the foyer, pickup forces a roll on the next Update; in the foyer the
                // previous timer value is kept.
                m_cooldown = -2f;
            }
            base.Pickup(player);
        }

        public override DebrisObject Drop(PlayerController player)
        {
            var debris = base.Drop(player);
            // Marks the dropped copy as already picked up this run.
            debris.GetComponent<Realm_Shard>().m_pickedUpThisRun = true;
            if (player != null)
                DisableEffect(player);
            return debris;
        }

        public override void DisableEffect(PlayerController player)
        {
            if (player != null)
                EndEffect(player);
            base.DisableEffect(player);
        }

        public override void OnDestroy()
        {
            // Clears the boost from the current owner before the item is destroyed.
            if (Owner != null)
                DisableEffect(Owner);
            base.OnDestroy();
        }

        private IEnumerator ShowNewStat(GameObject prefab, PlayerController player, float seconds)
        {
            GameObject vfx = UnityEngine.Object.Instantiate<GameObject>(prefab);
            vfx.SetActive(true);
            // Placed 0.3125 units above the top right of the player's hitbox and parented to the
            // player so it follows them. After the wait, only this copy is destroyed, not the
            // template.
            vfx.transform.position = player.specRigidbody.UnitTopRight + new Vector2(0, 0.3125f);
            vfx.transform.parent = player.transform;
            yield return new WaitForSeconds(seconds);
            UnityEngine.Object.Destroy(vfx);
        }

        internal static GameObject BuildStatVfx(tk2dSpriteCollectionData collection, int id)
        {
            // Creates an inactive single-sprite template, marked as a fake prefab and kept across
            // scene loads so ShowNewStat can instantiate it at any time.
            GameObject vfx = new GameObject();
            tk2dSprite vfxSprite = vfx.AddComponent<tk2dSprite>();
            vfxSprite.SetSprite(collection, id);
            FakePrefab.MarkAsFakePrefab(vfx);
            UnityEngine.Object.DontDestroyOnLoad(vfx);
            vfx.SetActive(false);
            return vfx;
        }

    }
}
