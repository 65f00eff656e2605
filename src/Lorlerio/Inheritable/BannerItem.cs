/*
 * Attaches a directional banner sprite to the player who holds this active item and swaps it as
 * they turn. SetSpriteNames must run before SetupBannerSprites, because the six stored names
 * become both the sprite names added to the prefab's collection and the keys of offsetMapping.
 * Pickup spawns the prefab as a child of the owner. Update then hides it while the owner falls or
 * dodge rolls, and otherwise picks the sprite and local offset from the facing angle. Dropping or
 * destroying the item destroys the spawned banner.
 */
using MarsItemShared;
using Gungeon;
using MonoMod.RuntimeDetour;
using MonoMod.RuntimeDetour.HookGen;
using ItemAPI;
using UnityEngine;
using System.Collections.Generic;
using Alexandria.BreakableAPI;
using Alexandria.VisualAPI;
using Alexandria.ItemAPI;
using ChaosBulletHell;

namespace Lorlerio.Inheritable
{
    public class BannerItem : PlayerItem
    {
        public string playerUpSpriteName;
        public string playerDownSpriteName;
        public string playerLeftSpriteName;
        public string playerRightSpriteName;
        public string playerUpLeftSpriteName;
        public string playerUpRightSpriteName;
        public GameObject backpackVfx;
        /// <summary>
        /// Live clone of backpackVfx parented to the owner; it stays null until EnableVisuals runs.
        /// </summary>
        private  GameObject backpackInstance;
        /// <summary>
        /// Sprite on backpackInstance; while it is null, Update only runs the base update.
        /// </summary>
        private tk2dSprite sprite_instance;
        /// <summary>
        /// Maps each direction's sprite name to the lower-left local position that sprite is placed
        /// at; built by SetSpriteNames.
        /// </summary>
        public Dictionary<string, Vector2> offsetMapping;

        /// <summary>
        /// Mirrors renderer.enabled so Update switches the renderer only on the frame the hide
        /// condition changes.
        /// </summary>
        private bool currentlyHidden = false;
        public void SetSpriteNames(string playerUpSprite, string playerDownSprite, string playerLeftSprite, string playerRightSprite, string playerUpLeftSprite, string playerUpRightSprite)
        {
            this.playerUpSpriteName = playerUpSprite;
            this.playerDownSpriteName = playerDownSprite;
            this.playerLeftSpriteName = playerLeftSprite;
            this.playerRightSpriteName = playerRightSprite;
            this.playerUpLeftSpriteName = playerUpLeftSprite;
            this.playerUpRightSpriteName = playerUpRightSprite;
            // The collection initializer adds entries one at a time, so two equal direction names
            // throw ArgumentException and a null name throws ArgumentNullException.
            this.offsetMapping = new Dictionary<string, Vector2>
            {
                {playerUpSpriteName, new Vector2(0.5f, 0.125f)},
                {playerDownSpriteName, new Vector2(0.3125f, 0.25f)},
                {playerLeftSpriteName, new Vector2(0.5625f, 0.4375f)},
                {playerRightSpriteName, new Vector2(0.1875f, 0.3125f)},
                {playerUpRightSpriteName, new Vector2(0.4375f, 0.125f)},
                {playerUpLeftSpriteName, new Vector2(0.625f, 0.125f)},
            };
        }

        public void SetupBannerSprites(string name, string upResourcePath, string downResourcePath, string leftResourcePath, string rightResourcePath, string upLeftResourcePath, string upRightResourcePath)
        {
            // The prefab starts with only the up image; the other directions are added to the same
            // collection so Update can switch sprites by name.
            this.backpackVfx = VFXBuilder.CreateVFX(name, new List<string>() { upResourcePath }, 10, new IntVector2(16, 20), tk2dBaseSprite.Anchor.MiddleCenter);
            tk2dSprite vfxSprite = this.backpackVfx.GetComponent<tk2dSprite>();

            // Uses the names stored by SetSpriteNames, so that call has to come first.
            SpriteBuilder.AddSpriteToCollection(upResourcePath, vfxSprite.collection, this.playerUpSpriteName);
            SpriteBuilder.AddSpriteToCollection(downResourcePath, vfxSprite.collection, this.playerDownSpriteName);
            SpriteBuilder.AddSpriteToCollection(upLeftResourcePath, vfxSprite.collection, this.playerUpLeftSpriteName);
            SpriteBuilder.AddSpriteToCollection(upRightResourcePath, vfxSprite.collection, this.playerUpRightSpriteName);
            SpriteBuilder.AddSpriteToCollection(leftResourcePath, vfxSprite.collection, this.playerLeftSpriteName);
            SpriteBuilder.AddSpriteToCollection(rightResourcePath, vfxSprite.collection, this.playerRightSpriteName);
        }

        public override void Update()
        {
            // With no owner or no spawned sprite there is nothing to position, so only the base
            // update runs.
            if (base.LastOwner == null || this.sprite_instance == null)  base.Update();

            else
            {
                // Hiding is edge-triggered: the renderer turns off on the frame a roll or fall
                // starts and back on the first frame after it ends.
                bool shouldHide = base.LastOwner.IsFalling || base.LastOwner.IsDodgeRolling;
                if (!this.currentlyHidden && shouldHide)
                {
                    this.currentlyHidden = true;
                    this.sprite_instance.renderer.enabled = false;
                }
                else if (this.currentlyHidden && !shouldHide)
                {
                    this.currentlyHidden = false;
                    this.sprite_instance.renderer.enabled = true;
                }

                if (!this.currentlyHidden)
                {
                    // A backfacing owner gives 0.2 and any other facing gives -0.6; the value
                    // feeds the UpdateZDepth call below.
                    this.sprite_instance.HeightOffGround = (base.LastOwner.IsBackfacing() ? 0.2f : -0.6f);

                    string name = GetSpriteNameFromPlayerDirection();
                    this.sprite_instance.SetSprite(name);
                    Vector2 offset;
                    // A name missing from offsetMapping leaves the sprite where it was last
                    // placed.
                    if (this.offsetMapping.TryGetValue(name, out offset))
                    {
                        this.sprite_instance.PlaceAtLocalPositionByAnchor(offset, tk2dBaseSprite.Anchor.LowerLeft);
                    }
                }
                // Depth is refreshed every frame, even while the banner is hidden.
                this.sprite_instance.UpdateZDepth();
                base.Update();
            }
        }



        /// <summary>
        /// Sorts the owner's facing angle into six ranges with no down-left or down-right sprite,
        /// so -45 falls under 25 and shows right, 40 gives up-right, 140 up-left, and anything
        /// below -120 or from 155 up gives left.
        /// </summary>
        private string GetSpriteNameFromPlayerDirection()
        {
            float facingDirection = base.LastOwner.FacingDirection;
            if (facingDirection < -120f)
            {
                return this.playerLeftSpriteName;
            }
            if (facingDirection < -60f)
            {
                return this.playerDownSpriteName;
            }
            if (facingDirection < 25f)
            {
                return this.playerRightSpriteName;
            }
            if (facingDirection < 60f)
            {
                return this.playerUpRightSpriteName;
            }
            if (facingDirection < 120f)
            {
                return this.playerUpSpriteName;
            }
            if (facingDirection < 155f)
            {
                return this.playerUpLeftSpriteName;
            }
            return this.playerLeftSpriteName;
        }

        /// <summary>
        /// Spawns the banner at the owner's center under the owner's transform so it moves with
        /// them, and gives it a default placement until Update picks a direction.
        /// </summary>
        private void EnableVisuals()
        {

            this.backpackInstance =
            UnityEngine.Object.Instantiate<GameObject>(
                    backpackVfx,
                    base.LastOwner.CenterPosition,
                    Quaternion.identity,
                    base.LastOwner.transform
            );

            this.sprite_instance = this.backpackInstance.GetComponent<tk2dSprite>();

            this.sprite_instance.PlaceAtLocalPositionByAnchor(new Vector2(0.5f, 0.25f), tk2dBaseSprite.Anchor.LowerLeft);
            this.sprite_instance.HeightOffGround = 0.2f;
            this.sprite_instance.UpdateZDepth();

        }
        private void DisableVisuals()
        {
            if (this.backpackInstance == null) return;
            UnityEngine.Object.Destroy(this.backpackInstance);
        }
        /// <summary>
        /// Visuals are created after the base pickup handling and read LastOwner for position and
        /// parent.
        /// </summary>
        public override void Pickup(PlayerController player)
        {
            base.Pickup(player);
            this.EnableVisuals();
        }
        /// <summary>
        /// The banner is removed before the base drop handling runs.
        /// </summary>
        public override void OnPreDrop(PlayerController user)
        {
            this.DisableVisuals();
            base.OnPreDrop(user);
        }
        public override void OnDestroy()
        {
            this.DisableVisuals();
            base.OnDestroy();
        }
    }
}
