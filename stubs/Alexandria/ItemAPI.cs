// Stand-in for Alexandria (namespace Alexandria.ItemAPI): item setup, sprites from embedded art,
// synergies, tags and orbital items. A small working replacement written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Alexandria.Misc;
using UnityEngine;

namespace Alexandria.ItemAPI
{
    /// <summary>
    /// Registers custom pickups with the game's item tables, builds sprite collections, clips and
    /// colliders for them, and adds stat modifiers, shop listings, tags and synergies. It also
    /// gives passive items an orbital that follows the holder. SetupItem must run before
    /// CustomSynergies.Add names a pickup, because Add looks each pickup up by the "pool:name" key
    /// that SetupItem stores. The orbital item creates its orbital on pickup and destroys it on
    /// drop, on destruction or, when set, on the holder's first hit.
    /// </summary>
    public static class ItemBuilder
    {
        public enum CooldownType { Timed, Damage, PerRoom, None }
        public enum ShopType { Goopton, Flynt, Cursula, Trorc, OldRed }

        private static readonly Dictionary<ShopType, string> s_shopTables = new Dictionary<ShopType, string>
        {
            { ShopType.Goopton, "shop_goop_items_01" }, { ShopType.Flynt, "shop_key_items_01" }, { ShopType.Cursula, "shop_curse_items_01" },
            { ShopType.Trorc, "shop_truck_items_01" }, { ShopType.OldRed, "shop_blank_items_01" },
        };

        /// <summary>
        /// Gives the item its journal entry and an id, and registers it as "idPool:object name".
        /// </summary>
        public static void SetupItem(PickupObject item, string shortDesc, string longDesc, string idPool = "customItems")
        {
            EncounterTrackable encounter = item.encounterTrackable ?? item.gameObject.AddComponent<EncounterTrackable>();
            encounter.journalData.NotificationPanelDescription = shortDesc;
            encounter.journalData.AmmonomiconFullEntry = longDesc;
            ETGMod.Databases.Items.Add(item);
            Gungeon.Game.Items.Add(idPool + ":" + ETGMod.ToID(item.name), item);
        }

        public static void SetCooldownType(this PlayerItem item, CooldownType cooldownType, float value)
        {
            item.timeCooldown = cooldownType == CooldownType.Timed ? value : 0f;
            item.damageCooldown = cooldownType == CooldownType.Damage ? value : 0f;
            item.roomCooldown = cooldownType == CooldownType.PerRoom ? (int)value : 0;
        }

        public static StatModifier AddPassiveStatModifier(this PickupObject po, PlayerStats.StatType statType, float amount, StatModifier.ModifyMethod method = StatModifier.ModifyMethod.ADDITIVE)
        {
            StatModifier modifier = StatModifier.Create(statType, method, amount);
            po.passiveStatModifiers = (po.passiveStatModifiers ?? new StatModifier[0]).Append(modifier).ToArray();
            return modifier;
        }

        /// <summary>
        /// Lists the item in the merchant's loot table with the given weight.
        /// </summary>
        public static void AddToSubShop(this PickupObject po, ShopType type, float weight = 1f)
        {
            GenericLootTable table = ResourceManager.LoadAssetBundle("shared_auto_001").LoadAsset<GenericLootTable>(s_shopTables[type]);
            table.defaultItemDrops.Add(new WeightedGameObject { rawGameObject = po.gameObject, pickupId = po.PickupObjectId, weight = weight });
        }
    }

    public static class PickupObjectExtensions
    {
        public static void SetupItem(this PickupObject item, string shortDesc, string longDesc, string idPool = "customItems") => ItemBuilder.SetupItem(item, shortDesc, longDesc, idPool);
    }

    public static class SpriteBuilder
    {
        public static tk2dSpriteCollectionData ConstructCollection(GameObject obj, string name)
        {
            tk2dSpriteCollectionData collection = obj.AddComponent<tk2dSpriteCollectionData>();
            collection.spriteCollectionName = name;
            return collection;
        }

        /// <summary>
        /// Loads "resourcePath.png" from the calling assembly's embedded resources into the
        /// collection under the name (the file name when none is given); returns its id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int AddSpriteToCollection(string resourcePath, tk2dSpriteCollectionData collection, string name = null)
        {
            return AddSpriteToCollection(Assembly.GetCallingAssembly(), resourcePath, collection, name);
        }

        /// <summary>
        /// Alexandria builds a real sprite from the image's pixels; this stub reads only the width
        /// and height from the PNG header and stores a definition with no texture, whose top-right
        /// corner is the size in units of 16 pixels, so a 32 by 16 image gives (2, 1).
        /// </summary>
        internal static int AddSpriteToCollection(Assembly assembly, string resourcePath, tk2dSpriteCollectionData collection, string name)
        {
            using Stream png = assembly.GetManifestResourceStream(resourcePath + ".png")
                ?? throw new FileNotFoundException($"No embedded art \"{resourcePath}.png\" in {assembly.GetName().Name}");
            var header = new byte[24];
            if (png.Read(header, 0, 24) < 24 || header[1] != 'P' || header[2] != 'N' || header[3] != 'G')
                throw new InvalidDataException($"\"{resourcePath}.png\" is not a PNG image");
            int width = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
            int height = header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23];
            var definition = new tk2dSpriteDefinition
            {
                name = name ?? Path.GetFileName(resourcePath),
                position3 = new Vector3(width / 16f, height / 16f, 0f),
            };
            collection.spriteDefinitions = collection.spriteDefinitions.Append(definition).ToArray();
            return collection.spriteDefinitions.Length - 1;
        }

        public static tk2dSpriteAnimationClip AddAnimation(tk2dSpriteAnimator animator, tk2dSpriteCollectionData collection, List<int> spriteIDs, string clipName, tk2dSpriteAnimationClip.WrapMode wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop, int fps = 15)
        {
            if (animator.Library == null)
                animator.Library = animator.gameObject.AddComponent<tk2dSpriteAnimation>();
            var clip = new tk2dSpriteAnimationClip
            {
                name = clipName,
                fps = fps,
                wrapMode = wrapMode,
                frames = spriteIDs.Select(id => new tk2dSpriteAnimationFrame { spriteCollection = collection, spriteId = id }).ToArray(),
            };
            animator.Library.clips.Add(clip);
            return clip;
        }

        public static SpeculativeRigidbody SetUpSpeculativeRigidbody(tk2dSprite sprite, IntVector2 offset, IntVector2 dimensions)
        {
            SpeculativeRigidbody body = sprite.gameObject.GetOrAddComponent<SpeculativeRigidbody>();
            body.PixelColliders = new List<PixelCollider>
            {
                new PixelCollider { ManualOffsetX = offset.x, ManualOffsetY = offset.y, ManualWidth = dimensions.x, ManualHeight = dimensions.y },
            };
            return body;
        }
    }

    public static class GunTools
    {
        /// <summary>
        /// Moves the sprite's corners so that the anchor point sits at its origin.
        /// </summary>
        public static void ConstructOffsetsFromAnchor(tk2dSpriteDefinition def, tk2dBaseSprite.Anchor anchor, Vector2? scale = null, bool fixesScale = false, bool changesCollider = true)
        {
            Vector3 size = def.position3 - def.position0;
            def.position0 = new Vector3(-size.x * ((int)anchor % 3) / 2f, -size.y * ((int)anchor / 3) / 2f, 0f);
            def.position3 = def.position0 + size;
        }
    }

    public static class FakePrefab
    {
        /// <summary>
        /// Keeps the object as a template that lives on across scenes; the caller deactivates it.
        /// </summary>
        public static void MarkAsFakePrefab(GameObject obj) => UnityEngine.Object.DontDestroyOnLoad(obj);
    }

    public static class AlexandriaTags
    {
        private static readonly Dictionary<int, HashSet<string>> s_tags = new Dictionary<int, HashSet<string>>();

        public static void SetTag(PickupObject po, string tag)
        {
            if (!s_tags.TryGetValue(po.PickupObjectId, out HashSet<string> tags))
                s_tags[po.PickupObjectId] = tags = new HashSet<string>();
            tags.Add(tag);
        }
    }

    public static class CustomSynergies
    {
        /// <summary>
        /// Adds a synergy of the pickups with these console ids to the game's synergies.
        /// </summary>
        public static AdvancedSynergyEntry Add(string name, List<string> mandatoryConsoleIDs, List<string> optionalConsoleIDs = null, bool ignoreLichEyeBullets = false)
        {
            var entry = new AdvancedSynergyEntry { NameKey = name, IgnoreLichEyeBullets = ignoreLichEyeBullets };
            foreach (PickupObject po in mandatoryConsoleIDs.Select(id => Gungeon.Game.Items[id]))
                (po is Gun ? entry.MandatoryGunIds : entry.MandatoryItemIds).Add(po.PickupObjectId);
            foreach (PickupObject po in (optionalConsoleIDs ?? new List<string>()).Select(id => Gungeon.Game.Items[id]))
                (po is Gun ? entry.OptionalGunIds : entry.OptionalItemIds).Add(po.PickupObjectId);
            AdvancedSynergyDatabase database = GameManager.Instance.SynergyManager;
            database.synergies = database.synergies.Append(entry).ToArray();
            return entry;
        }
    }

    /// <summary>
    /// A passive item whose orbital circles its holder; with BreaksUponOwnerDamage the holder's
    /// first hit destroys it.
    /// </summary>
    public class AdvancedPlayerOrbitalItem : PassiveItem
    {
        public PlayerOrbital OrbitalPrefab;
        public bool BreaksUponOwnerDamage;
        protected GameObject m_orbitalInstance;

        public override void Pickup(PlayerController player)
        {
            base.Pickup(player);
            if (BreaksUponOwnerDamage)
                player.OnReceivedDamage += Break;
            m_orbitalInstance = UnityEngine.Object.Instantiate(OrbitalPrefab.gameObject, player.CenterPosition, Quaternion.identity);
            m_orbitalInstance.SetActive(true);
            m_orbitalInstance.GetComponent<PlayerOrbital>().Initialize(player);
        }

        public override DebrisObject Drop(PlayerController player)
        {
            RemoveOrbital(player);
            return base.Drop(player);
        }

        public override void OnDestroy()
        {
            if (m_owner)
                RemoveOrbital(m_owner);
            base.OnDestroy();
        }

        private void RemoveOrbital(PlayerController player)
        {
            player.OnReceivedDamage -= Break;
            UnityEngine.Object.Destroy(m_orbitalInstance);
        }

        private void Break(PlayerController player) => player.RemovePassiveItem(this);
    }
}

namespace Alexandria.ItemAPI.MinimapAPI { internal static class Namespace { } }
namespace Alexandria.VfxAPI { internal static class Namespace { } }
namespace Alexandria.CharacterAPI { internal static class Namespace { } }
namespace Alexandria.DungeonAPI { internal static class Namespace { } }
namespace Alexandria.PrefabAPI { internal static class Namespace { } }
namespace Alexandria.BossAPI { internal static class Namespace { } }
namespace Alexandria.NPCAPI { internal static class Namespace { } }
namespace Alexandria.EnemyAPI { internal static class Namespace { } }
namespace Alexandria.EnemyTierAPI { internal static class Namespace { } }
namespace Alexandria.BreakableAPI { internal static class Namespace { } }
namespace Alexandria.Assetbundle { internal static class Namespace { } }
