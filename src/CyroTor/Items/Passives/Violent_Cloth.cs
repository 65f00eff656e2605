/*
 * Defines a passive bandana that, when a dodge roll starts, fans small bullets out around the
 * player, centred opposite the roll direction, normally at most once every two seconds. Pickup
 * hooks the roll-start event. The handler picks burst size and spread from the active synergies,
 * spawns and speeds up the bullets, then starts the cooldown that Update counts down. With both
 * required synergies the cooldown is skipped and a second identical burst is queued: the handler
 * stores the player, the direction and the roll time, and Update fires that burst once the timer
 * runs out. Drop and OnDestroy unhook the event again.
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
using Alexandria.BreakableAPI;

namespace CyroTor.Items.Passives
{
    public class Violent_Cloth : PassiveItem
    {
        public static void Init()
        {
            string itemName = "violent_cloth";

            GameObject obj = new GameObject(itemName);

            var sprites = obj.AddComponent<tk2dSprite>();
            sprites.SetSprite(ItemPack0.SpriteSet, CyroTor.Resources.Passives.Violent_Cloth.IconID);
            item = obj.AddComponent<Violent_Cloth>();

            var shortDesc = "Wake Up, Choose Violence";
            var itemLongDesc = "A fashionable gungeoneer crafted a strip of cloth out of the physical manifestations of frustration and stress." +
                "\n\nThe desire to retaliate against the gundead, and the gungeon itself, allows this cloth to fire manifested bullets of revenge outward in several directions when the wearer dodgerolls." +
                "\n\nIt also looks a little cool.\n";
            SetupItem(item, shortDesc, itemLongDesc, ItemPack0.pre0);

            GunExt.SetName(item, itemTrueName);
            item.ForcedPositionInAmmonomicon = Gungeon.Game.Items["ancient_heros_bandana"].ForcedPositionInAmmonomicon;

            FakePrefab.MarkAsFakePrefab(item.gameObject);
            item.gameObject.SetActive(false);

            ItemBuilder.AddPassiveStatModifier(item, PlayerStats.StatType.Coolness, 1f, StatModifier.ModifyMethod.ADDITIVE);

            AlexandriaTags.SetTag(item, "dodge_shooter");
            AlexandriaTags.SetTag(item, "headwear");
            item.quality = ItemQuality.S;
            item.ItemSpansBaseQualityTiers = false;
            item.ItemRespectsHeartMagnificence = false;
            item.IgnoredByRat = false;
            item.ClearIgnoredByRatFlagOnPickup = false;
            item.ShouldBeExcludedFromShops = false;
            item.AddToSubShop(ItemBuilder.ShopType.OldRed, 1.0f);
            item.AddToSubShop(ItemBuilder.ShopType.Cursula, 1.0f);
            item.CanBeDropped = true;
            item.encounterTrackable.SuppressInInventory = false;
            item.encounterTrackable.journalData.SuppressInAmmonomicon = false;
        }
        public override void Pickup(PlayerController player)
        {
            // Hooks only while the item is not yet picked up; removing before adding keeps the
            // handler from being subscribed twice to the same player.
            if (!m_pickedUp)
            {
                player.OnRollStarted -= OnRollStarted;
                player.OnRollStarted += OnRollStarted;
            }
            base.Pickup(player);
        }

        /// <summary>
        /// Burst size and spread for the current roll, chosen by OnRollStarted from the normal or
        /// synergy values below and reused by DoSecondBurst.
        /// </summary>
        public int NumProjectilesToFire;
        public float ProjectileArcAngle;
        public int NormNumProjectilesToFire = 8;
        public int BBENumProjectilesToFire = 16;
        public float NormProjectileArcAngle = 315f;
        public float BBEProjectileArcAngle = 337.5f;
        /// <summary>
        /// Seconds between bursts; m_cooldown is set to this after each burst and counted down in
        /// Update.
        /// </summary>
        public float FireCooldown = 2f;
        /// <summary>
        /// Set when a synergy roll queues a delayed second burst; cleared when that burst fires or
        /// when a roll finds the cooldown still running.
        /// </summary>
        private bool SecondBurst = false;
        private void OnRollStarted(PlayerController sourcePlayer, Vector2 dirVec)
        {
            // Saved so that Update can later fire the queued second burst from the same player in
            // the same direction.
            violentPlayer = sourcePlayer;
            ViolentDirection = dirVec;

            // With the BulletsBulletsEverywhere synergy the burst doubles from 8 to 16 bullets,
            // spread over 337.5 degrees instead of 315.
            if (sourcePlayer && sourcePlayer.HasActiveBonusSynergy(Synergies.BulletsBulletsEverywhere.keyID))
            {
                NumProjectilesToFire = BBENumProjectilesToFire;
                ProjectileArcAngle = BBEProjectileArcAngle;

                // Only with both synergies: the cooldown is zeroed so this roll can fire, and a
                // second burst is timed to go off once the roll's modified duration has passed.
                if(sourcePlayer && sourcePlayer.HasActiveBonusSynergy(CustomSynergies.Synergies.Synergies.EntombedComradery.CustomTypeID))
                {
                    m_cooldown = 0f;
                    SecondBurst = true;
                    SecondTimer = sourcePlayer.rollStats.GetModifiedTime(sourcePlayer);
                }
            }
            else
            {
                NumProjectilesToFire = NormNumProjectilesToFire;
                ProjectileArcAngle = NormProjectileArcAngle;
            }

            if (m_cooldown <= 0 && !GameManager.Instance.IsFoyer)
            {
                AkSoundEngine.PostEvent("Play_WPN_shotgun_shot_01", base.gameObject);

                for (int i = 0; i < this.NumProjectilesToFire; i++)
                {
                    float angleOffset = 0f;
                    
                    if (this.NumProjectilesToFire > 1)
                    {
                        // Spreads bullets evenly from -arc/2 to +arc/2 around the backward
                        // direction. With 8 bullets over 315 degrees the step is 315/7 = 45,
                        // giving -157.5 to 157.5, so the 45-degree gap on the roll side matches
                        // the spacing and the ring is even. With 16 bullets over 337.5 degrees the
                        // step is 22.5, again equal to the remaining gap.
                        angleOffset = (this.ProjectileArcAngle / -2f) + (this.ProjectileArcAngle / (this.NumProjectilesToFire - 1)) * i;
                    }
                    
                    // Aims each bullet at the reversed roll direction plus its offset, spawning it
                    // at the player's center.
                    Projectile projectile = ((GameObject)SpawnManager.SpawnProjectile(CyroTor.Resources.Projectiles.Dark_Violet.SmallBulletBullet.gameObject, 
                        sourcePlayer.CenterPosition, Quaternion.Euler(0f, 0f, BraveMathCollege.Atan2Degrees(dirVec * -1f) + angleOffset), false)).GetComponent<Projectile>();
                    
                    if (projectile)
                    {
                        projectile.Shooter = sourcePlayer.specRigidbody;
                        projectile.Owner = sourcePlayer;
                        projectile.SpawnedFromNonChallengeItem = true;

                        if(projectile.specRigidbody)
                        {
                            // Adds the EnemyBulletBlocker layer to the layers this bullet ignores,
                            // so it passes through colliders on that layer, such as the orbital
                            // built in Violet_Guon_Stone.
                            projectile.specRigidbody.PrimaryPixelCollider.CollisionLayerIgnoreOverride |= CollisionMask.LayerToMask(CollisionLayer.EnemyBulletBlocker);

                            var rollLength = sourcePlayer.rollStats.GetModifiedDistance(sourcePlayer);
                            var rollTime = sourcePlayer.rollStats.GetModifiedTime(sourcePlayer);

                            // Bullet speed follows the player's roll speed: distance over
                            // duration, times 1.2 here and 1.2 again in ModifyProjSpeedForPlayer.
                            // A roll of 3 units in 0.5 seconds gives 6, then 7.2, then a final
                            // speed of 8.64.
                            var dodgeRollSpeed = ((rollLength / rollTime) * 1.2f);

                            ModifyProjSpeedForPlayer(projectile, dodgeRollSpeed);
                        }
                    }

                    // Runs the player's projectile post-processing on each bullet, as with shots
                    // fired from a gun.
                    sourcePlayer.DoPostProcessProjectile(projectile);
                }
                // Restarts the cooldown; with both synergies, the next roll zeroes it again before
                // the check above.
                m_cooldown = FireCooldown;
            }
            else
            {
                
                // A roll that cannot fire also cancels any pending second burst.
                SecondBurst = false;
            }
        }
        /// <summary>
        /// Counts down both timers every frame; between rolls they keep going negative, which
        /// leaves the cooldown counted as expired.
        /// </summary>
        public override void Update()
        {
            m_cooldown -= BraveTime.DeltaTime;
            SecondTimer -= BraveTime.DeltaTime;

            // The queued burst fires on the first frame after the roll's duration has elapsed.
            if(SecondTimer <= 0 && SecondBurst)
            {
                DoSecondBurst(violentPlayer, ViolentDirection);
            }

            base.Update();
        }

        /// <summary>
        /// Repeats the burst from OnRollStarted using the stored size, spread, player and
        /// direction, but without the cooldown or foyer checks.
        /// </summary>
        private void DoSecondBurst(PlayerController sourcePlayer, Vector2 dirVec)
        {
            // Cleared before firing so that the next Update does not start this burst again.
            SecondBurst = false; //Needs to be here to avoid being in both doubles

            AkSoundEngine.PostEvent("Play_WPN_shotgun_shot_01", base.gameObject);

            for (int i = 0; i < this.NumProjectilesToFire; i++)
            {
                float angleOffset = 0f;

                if (this.NumProjectilesToFire > 1)
                {
                    angleOffset = (this.ProjectileArcAngle / -2f) + (this.ProjectileArcAngle / (this.NumProjectilesToFire - 1)) * i;
                }

                Projectile projectile = ((GameObject)SpawnManager.SpawnProjectile(CyroTor.Resources.Projectiles.Dark_Violet.SmallBulletBullet.gameObject,
                    sourcePlayer.CenterPosition, Quaternion.Euler(0f, 0f, BraveMathCollege.Atan2Degrees(dirVec * -1f) + angleOffset), false)).GetComponent<Projectile>();

                if (projectile)
                {
                    projectile.Shooter = sourcePlayer.specRigidbody;
                    projectile.Owner = sourcePlayer;
                    projectile.SpawnedFromNonChallengeItem = true;

                    if (projectile.specRigidbody)
                    {
                        projectile.specRigidbody.PrimaryPixelCollider.CollisionLayerIgnoreOverride |= CollisionMask.LayerToMask(CollisionLayer.EnemyBulletBlocker);

                        var rollLength = sourcePlayer.rollStats.GetModifiedDistance(sourcePlayer);
                        var rollTime = sourcePlayer.rollStats.GetModifiedTime(sourcePlayer);
                        var dodgeRollSpeed = ((rollLength / rollTime) * 1.2f);
                        ModifyProjSpeedForPlayer(projectile, dodgeRollSpeed);
                    }
                }

                sourcePlayer.DoPostProcessProjectile(projectile);
            }
        }

        public enum Condition
        {
            WhileDodgeRolling
        }

        /// <summary>
        /// Marks the dropped copy as already picked up this run and unhooks the roll handler from
        /// the player who dropped it.
        /// </summary>
        public override DebrisObject Drop(PlayerController player)
        {
            DebrisObject debrisObject = base.Drop(player);
            debrisObject.GetComponent<Violent_Cloth>().m_pickedUpThisRun = true;
            player.OnRollStarted -= OnRollStarted;
            return debrisObject;
        }
        /// <summary>
        /// Unhooks from the current owner if the item is destroyed while held, so the player's
        /// event no longer points at a destroyed item.
        /// </summary>
        public override void OnDestroy()
        {
            if (m_owner != null)
            {
                m_owner.OnRollStarted -= OnRollStarted;
            }
            base.OnDestroy();
        }
        /// <summary>
        /// Sets the bullet's base speed to the given speed times 1.2 and applies it; callers
        /// already pass a value scaled by 1.2.
        /// </summary>
        internal static void ModifyProjSpeedForPlayer(Projectile p, float dodgeRollSpeed)
        {
            p.baseData.speed = dodgeRollSpeed * 1.2f;
            p.UpdateSpeed();
        }
        public static int metaCost = 8;
        private static string itemTrueName = "Violence Bandana";
        /// <summary>
        /// Prefix plus ":violence_bandana", the true name lower-cased with spaces replaced; the
        /// keys below cover other spellings.
        /// </summary>
        private static string itemAltKey0 = ItemPack0.pre0 + ":" + itemTrueName.ToLower().Replace(" ", "_");
        private static string itemAltKey1 = ItemPack0.pre0 + ":violence_bandanna";
        private static string itemAltKey2 = ItemPack0.pre0 + ":violence_cloth";
        private static string itemAltKey3 = ItemPack0.pre0 + ":violent_bandana";
        private static string itemAltKey4 = ItemPack0.pre0 + ":violent_bandanna";
        public static new Violent_Cloth item;

        /// <summary>
        /// Seconds left before the queued second burst; set from the roll duration in
        /// OnRollStarted.
        /// </summary>
        private float SecondTimer = 0;
        private float m_cooldown;
        /// <summary>
        /// Player and direction of the roll that queued the second burst, read by Update.
        /// </summary>
        private PlayerController violentPlayer;
        private Vector2 ViolentDirection;
    }

}
