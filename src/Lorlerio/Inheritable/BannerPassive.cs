/*
 * Draws an eight-direction banner on the player holding this passive item. Each frame it picks a
 * sprite ID from bannerSpriteSet and a matching offset from the owner's facing angle. The caller
 * sets the sprite IDs, offsets, heightOffGround and bannerSpriteSet, and SetupBannerSprites builds
 * the prefab, whose sprite uses the CyroTor.ItemPack0.SpriteSet collection. Pickup spawns the
 * banner under the owner, and Update hides it in the foyer, while falling, during the spinfall
 * clips, while forcedHidden, or in dodge rolls unless visibleDuringRoll is set. Drop and OnDestroy
 * destroy it.
 */
using System;
using System.Collections.Generic;
using Gungeon;
using MonoMod.RuntimeDetour;
using MonoMod.RuntimeDetour.HookGen;
using ItemAPI;
using UnityEngine;
using Alexandria.ItemAPI;
using Alexandria.VisualAPI;
using Alexandria.Misc;
using MarsItemShared;

namespace Lorlerio.Inheritable
{
    public class BannerPassive : PassiveItem
    {
        public int playerUpSpriteID;
        public int playerDownSpriteID;
        public int playerLeftSpriteID;
        public int playerRightSpriteID;
        public int playerUpLeftSpriteID;
        public int playerUpRightSpriteID;
        public int playerDownLeftSpriteID;
        public int playerDownRightSpriteID;
        /// <summary>
        /// Keeps the banner hidden whatever the owner is doing.
        /// </summary>
        public bool forcedHidden = false;
        public GameObject backpackVfx;
        public GameObject backpackInstance;
        /// <summary>
        /// Sprite on backpackInstance; while it is null, Update only runs the base update.
        /// </summary>
        public tk2dSprite sprite_instance;
        /// <summary>
        /// Base depth value; when the owner is not backfacing it is lowered by 0.45 unless
        /// lockHeightOffGround is set.
        /// </summary>
        public float heightOffGround;
        /// <summary>
        /// Mirrors renderer.enabled so Update switches it only when the hide condition changes.
        /// </summary>
        public bool currentlyHidden;
        public bool visibleDuringRoll;
        public Dictionary<string, Vector2> offsetMapping;

        /// <summary>
        /// Static, so setting it pins the height to heightOffGround for every banner at once.
        /// </summary>
        public static bool lockHeightOffGround = false;
        /// <summary>
        /// Collection the stored sprite IDs index into; Update passes it to SetSprite, so it must
        /// be assigned before the banner first becomes visible.
        /// </summary>
        public tk2dSpriteCollectionData bannerSpriteSet;

        /// <summary>
        /// Offset chosen by the last direction lookup and applied as the sprite's lower-left local
        /// position.
        /// </summary>
        public Vector2 Offset = new Vector2(0f, 0f);
        public Vector2 upOffset = new Vector2(0f, 0f);
        public Vector2 downOffset = new Vector2(0f, 0f);
        public Vector2 leftOffset = new Vector2(0f, 0f);
        public Vector2 rightOffset = new Vector2(0f, 0f);
        public Vector2 upLeftOffset = new Vector2(0f, 0f);
        public Vector2 uprightOffset = new Vector2(0f, 0f);
        public Vector2 downLeftOffset = new Vector2(0f, 0f);
        public Vector2 downRightOffset = new Vector2(0f, 0f);

        /// <summary>
        /// The stored IDs are resolved against bannerSpriteSet when Update calls SetSprite.
        /// </summary>
        public void SetSpriteIDs(
            int playerUpSprite,
            int playerDownSprite,
            int playerLeftSprite,
            int playerRightSprite,
            int playerUpLeftSprite,
            int playerUpRightSprite,
            int playerDownLeftSprite,
            int playerDownRightSprite)
        {
            this.playerUpSpriteID = playerUpSprite;
            this.playerDownSpriteID = playerDownSprite;
            this.playerLeftSpriteID = playerLeftSprite;
            this.playerRightSpriteID = playerRightSprite;
            this.playerUpLeftSpriteID = playerUpLeftSprite;
            this.playerUpRightSpriteID = playerUpRightSprite;
            this.playerDownLeftSpriteID = playerDownLeftSprite;
            this.playerDownRightSpriteID = playerDownRightSprite;
        }

        public void SetupBannerSprites(string VFXname, List<string> spriteSource)
        {
            this.backpackVfx = VFXBuilder.CreateVFX(
                VFXname,
                spriteSource,
                10,
                new IntVector2(16, 20),
                tk2dBaseSprite.Anchor.MiddleCenter
            );
            // Replaces the collection created by CreateVFX with CyroTor.ItemPack0.SpriteSet.
            this.backpackVfx.GetComponent<tk2dSprite>().collection = CyroTor.ItemPack0.SpriteSet;
        }

        public override void Update()
        {
            if (Owner == null || sprite_instance == null) base.Update();

            else
            {

                // Hides when any one holds: forcedHidden, falling, rolling without
                // visibleDuringRoll, playing spinfall or spinfall_armorless, or being in the
                // foyer. For example, a roll with visibleDuringRoll set keeps the banner shown.
                bool shouldHide = !(!this.forcedHidden &&
                        !(this.Owner.IsFalling) &&
                        (!this.Owner.IsDodgeRolling || visibleDuringRoll) &&
                        !(this.Owner.spriteAnimator.CurrentClip.name.Equals("spinfall")) &&
                        !(this.Owner.spriteAnimator.CurrentClip.name.Equals("spinfall_armorless"))
                    ) || GameManager.Instance.IsFoyer;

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
                    // With heightOffGround at 0.2, a backfacing owner gives 0.2 and any other
                    // facing gives -0.25.
                    if (!BannerPassive.lockHeightOffGround) this.sprite_instance.HeightOffGround = (this.Owner.IsBackfacing() ? this.heightOffGround : (this.heightOffGround - 0.45f));
                    else this.sprite_instance.HeightOffGround = this.heightOffGround;

                    // This call also sets Offset, so it has to run before
                    // PlaceAtLocalPositionByAnchor below.
                    int spriteId = GetSpriteIDFromPlayerDirection();


                    this.sprite_instance.SetSprite(bannerSpriteSet, spriteId);

                    this.sprite_instance.PlaceAtLocalPositionByAnchor(this.Offset, tk2dBaseSprite.Anchor.LowerLeft);
                    this.sprite_instance.UpdateZDepth();
                    this.sprite_instance.UpdateZDepth();
                }
                base.Update();
            }
        }



        /// <summary>
        /// Splits the facing angle into eight 45-degree sectors centred on the compass directions,
        /// storing the matching offset in Offset. For example, -100 gives down and 30 gives
        /// up-right. Angles below -157.5 and those from 157.5 up both give left, so that sector
        /// wraps around 180.
        /// </summary>
        private int GetSpriteIDFromPlayerDirection()
        {
            float facingDirection = this.Owner.FacingDirection;
            //Check left (lower half)
            if (facingDirection < -157.5f)
            {
                this.Offset = this.leftOffset;
                return this.playerLeftSpriteID;
            }
            //Check down-left
            if (facingDirection < -112.5f)
            {
                this.Offset = this.downLeftOffset;
                return this.playerDownLeftSpriteID;
            }
            //Check down
            if (facingDirection < -67.5f)
            {
                this.Offset = this.downOffset;
                return this.playerDownSpriteID;
            }
            //Check down-right
            if (facingDirection < -22.5f)
            {
                this.Offset = this.downRightOffset;
                return this.playerDownRightSpriteID;
            }
            //Check right
            if (facingDirection < 22.5f)
            {
                this.Offset = this.rightOffset;
                return this.playerRightSpriteID;
            }
            //Check up-right
            if (facingDirection < 67.5f)
            {
                this.Offset = this.uprightOffset;
                return this.playerUpRightSpriteID;
            }
            //Check up
            if (facingDirection < 112.5f)
            {
                this.Offset = this.upOffset;
                return this.playerUpSpriteID;
            }
            //Up-left
            if (facingDirection < 157.5f)
            {
                this.Offset = this.upLeftOffset;
                return this.playerUpLeftSpriteID;
            }

            //Fallback (Just left)
            this.Offset = this.leftOffset;
            return this.playerLeftSpriteID;
        }

        /// <summary>
        /// Spawns the banner at the owner's center under the owner's transform; the fixed (0.5,
        /// 0.25) placement and heightOffGround hold until Update picks a direction.
        /// </summary>
        public void EnableVisuals()
        {

            this.backpackInstance =
            UnityEngine.Object.Instantiate<GameObject>(
                    backpackVfx,
                this.Owner.CenterPosition,
                Quaternion.identity,
                this.Owner.transform
            );

            this.sprite_instance = this.backpackInstance.GetComponent<tk2dSprite>();

            this.sprite_instance.PlaceAtLocalPositionByAnchor(new Vector2(0.5f, 0.25f), tk2dBaseSprite.Anchor.LowerLeft);
            this.sprite_instance.HeightOffGround = heightOffGround;
            this.sprite_instance.UpdateZDepth();

        }
        /// <summary>
        /// Destroys the spawned banner when there is one.
        /// </summary>
        public void DisableVisuals()
        {
            if (this.backpackInstance == null) return;
            UnityEngine.Object.Destroy(this.backpackInstance);
        }
        /// <summary>
        /// The banner is spawned after the base pickup handling and reads Owner for position and
        /// parent.
        /// </summary>
        public override void Pickup(PlayerController player)
        {
            base.Pickup(player);
            this.EnableVisuals();
        }
        /// <summary>
        /// The banner is destroyed before the base drop runs and returns its debris object.
        /// </summary>
        public override DebrisObject Drop(PlayerController player)
        {
            this.DisableVisuals();
            return base.Drop(player);
        }
        public override void OnDestroy()
        {
            this.DisableVisuals();
            base.OnDestroy();
        }
    }
}
