// Stand-in for Alexandria (namespaces Alexandria.Misc, Alexandria.ChestAPI and
// Alexandria.VisualAPI): goops, chests and effect sprites. A small working replacement written
// from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Alexandria.ItemAPI;
using UnityEngine;

namespace Alexandria.Misc
{
    public enum ThreeStateValue { UNSPECIFIED, FORCEYES, FORCENO }

    public static class GoopUtility
    {
        public static GoopDefinition CharmGoopDef => ResourceManager.LoadAssetBundle("shared_auto_001").LoadAsset<GoopDefinition>("charm_goop");
    }

    public class GunBehaviour : MonoBehaviour
    {
    }

    public static class ExtensionMethods
    {
        public static T GetOrAddComponent<T>(this GameObject obj) where T : Component => obj.GetComponent<T>() ?? obj.AddComponent<T>();
    }
}

namespace Alexandria.ChestAPI
{
    public static class ChestUtility
    {
        public enum ChestTier { BROWN, BLUE, GREEN, RED, BLACK, SYNERGY }

        /// <summary>
        /// Spawns the game's chest of the tier at the location; FORCEYES makes it a mimic and
        /// FORCENO keeps it from being one.
        /// </summary>
        public static Chest SpawnChestEasy(IntVector2 location, ChestTier tier, bool locked, Chest.GeneralChestType type = Chest.GeneralChestType.UNSPECIFIED, Misc.ThreeStateValue mimic = Misc.ThreeStateValue.UNSPECIFIED, Misc.ThreeStateValue fused = Misc.ThreeStateValue.UNSPECIFIED)
        {
            RewardManager rewards = GameManager.Instance.RewardManager;
            Chest prefab = new[] { rewards.D_Chest, rewards.C_Chest, rewards.B_Chest, rewards.A_Chest, rewards.S_Chest, rewards.Synergy_Chest }[(int)tier];
            Chest chest = Chest.Spawn(prefab, location);
            chest.IsLocked = locked;
            if (mimic != Misc.ThreeStateValue.UNSPECIFIED)
                chest.overrideMimicChance = mimic == Misc.ThreeStateValue.FORCEYES ? 100f : 0f;
            chest.MaybeBecomeMimic();
            return chest;
        }
    }
}

namespace Alexandria.VisualAPI
{
    public static class VFXBuilder
    {
        /// <summary>
        /// An effect object animating the calling assembly's art at the given paths, each frame
        /// anchored at the given point, in a collection of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GameObject CreateVFX(string name, List<string> spritePaths, int fps, IntVector2 Dimensions, tk2dBaseSprite.Anchor anchor)
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            tk2dSpriteCollectionData collection = SpriteBuilder.ConstructCollection(new GameObject(name + "_Collection"), name + "_Collection");
            List<int> ids = spritePaths.Select(path => SpriteBuilder.AddSpriteToCollection(assembly, path, collection, null)).ToList();
            foreach (tk2dSpriteDefinition definition in collection.spriteDefinitions)
                GunTools.ConstructOffsetsFromAnchor(definition, anchor);
            var vfx = new GameObject(name);
            vfx.AddComponent<tk2dSprite>().SetSprite(collection, ids[0]);
            tk2dSpriteAnimator animator = vfx.AddComponent<tk2dSpriteAnimator>();
            SpriteBuilder.AddAnimation(animator, collection, ids, "start", tk2dSpriteAnimationClip.WrapMode.Loop, fps);
            animator.playAutomatically = true;
            return vfx;
        }
    }
}
