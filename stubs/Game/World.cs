// Stand-in for the game's world: the GameManager, rooms, chests, goop, synergies, flags, loot
// tables, shops and the base items the plug-in names. Not the game's code.
using System;
using System.Collections.Generic;
using System.Linq;
using Dungeonator;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }
    public static bool HasInstance => Instance;

    public bool IsFoyer { get; set; }
    public readonly List<PlayerController> AllPlayers = new List<PlayerController>();
    public AdvancedSynergyDatabase SynergyManager = new AdvancedSynergyDatabase();
    public RewardManager RewardManager;

    private void Awake()
    {
        Instance = this;
        RewardManager = new RewardManager();
    }
}

public enum CustomSynergyType { NONE }

/// <summary>
/// A synergy is on while its holder has every mandatory pickup and, counting those, at least
/// NumberObjectsRequired of the mandatory and optional ones.
/// </summary>
[Serializable]
public class AdvancedSynergyEntry
{
    public string NameKey;
    public List<int> MandatoryItemIds = new List<int>();
    public List<int> MandatoryGunIds = new List<int>();
    public List<int> OptionalItemIds = new List<int>();
    public List<int> OptionalGunIds = new List<int>();
    public int NumberObjectsRequired = 2;
    public bool IgnoreLichEyeBullets;
    public List<CustomSynergyType> bonusSynergies = new List<CustomSynergyType>();
    public List<StatModifier> statModifiers = new List<StatModifier>();

    public bool SynergyIsActive(PlayerController player)
    {
        List<int> mandatory = MandatoryItemIds.Concat(MandatoryGunIds).ToList();
        int optional = OptionalItemIds.Concat(OptionalGunIds).Count(player.HasPickupID);
        return mandatory.All(player.HasPickupID) && mandatory.Count + optional >= NumberObjectsRequired;
    }
}

public class AdvancedSynergyDatabase
{
    public AdvancedSynergyEntry[] synergies = new AdvancedSynergyEntry[0];
}

public static class StringTableManager
{
    internal static readonly Dictionary<string, string> SynergyTable = new Dictionary<string, string>();

    public static string GetSynergyString(string key) => SynergyTable.TryGetValue(key, out string value) ? value : key;
}

public enum GungeonFlags { NONE, ITEMSPECIAL_BLASTMASTER_DAY_FIREWORKS }

public class GameStatsManager
{
    public static readonly GameStatsManager Instance = new GameStatsManager();
    private readonly HashSet<GungeonFlags> m_flags = new HashSet<GungeonFlags>();

    public bool GetFlag(GungeonFlags flag) => m_flags.Contains(flag);

    public void SetFlag(GungeonFlags flag, bool value)
    {
        if (value)
            m_flags.Add(flag);
        else
            m_flags.Remove(flag);
    }
}

/// <summary>
/// A condition for an item to be found; a flag condition holds while the flag has the required
/// value, and buying the item's blueprint sets it.
/// </summary>
[Serializable]
public class DungeonPrerequisite
{
    public enum PrerequisiteType { ENCOUNTER, COMPARISON, CHARACTER, TILESET, FLAG }

    public PrerequisiteType prerequisiteType;
    public GungeonFlags saveFlagToCheck;
    public bool requireFlag;

    public virtual bool CheckConditionsFulfilled() => prerequisiteType != PrerequisiteType.FLAG || GameStatsManager.Instance.GetFlag(saveFlagToCheck) == requireFlag;

    public virtual void Unlock()
    {
        if (prerequisiteType == PrerequisiteType.FLAG)
            GameStatsManager.Instance.SetFlag(saveFlagToCheck, requireFlag);
    }
}

[Serializable]
public class WeightedGameObject
{
    public GameObject rawGameObject;
    public int pickupId = -1;
    public float weight;
    public bool forceDuplicatesPossible;
    public DungeonPrerequisite[] additionalPrerequisites;
}

[Serializable]
public class WeightedGameObjectCollection
{
    public List<WeightedGameObject> elements = new List<WeightedGameObject>();

    public void Add(WeightedGameObject w) => elements.Add(w);
}

public class GenericLootTable : ScriptableObject
{
    public WeightedGameObjectCollection defaultItemDrops = new WeightedGameObjectCollection();
}

public class GoopDefinition : ScriptableObject
{
}

/// <summary>
/// The goop of one kind on the floor, as circles.
/// </summary>
public class DeadlyDeadlyGoopManager
{
    private static readonly Dictionary<GoopDefinition, DeadlyDeadlyGoopManager> s_managers = new Dictionary<GoopDefinition, DeadlyDeadlyGoopManager>();
    public readonly List<(Vector2 center, float radius)> goopCircles = new List<(Vector2, float)>();

    public static DeadlyDeadlyGoopManager GetGoopManagerForGoopType(GoopDefinition goop)
    {
        if (!s_managers.TryGetValue(goop, out DeadlyDeadlyGoopManager manager))
            s_managers[goop] = manager = new DeadlyDeadlyGoopManager();
        return manager;
    }

    public void AddGoopCircle(Vector2 center, float radius) => goopCircles.Add((center, radius));
}

public class AssetBundle
{
    internal readonly Dictionary<string, object> assets = new Dictionary<string, object>();

    public T LoadAsset<T>(string name) where T : UnityEngine.Object => assets.TryGetValue(name, out object asset) ? asset as T : null;
}

/// <summary>
/// The game's asset bundles: the goops and the shops' loot tables.
/// </summary>
public static class ResourceManager
{
    private static readonly Dictionary<string, AssetBundle> s_bundles = new Dictionary<string, AssetBundle>();

    static ResourceManager()
    {
        var shared1 = new AssetBundle();
        foreach (string name in new[] { "poison_goop", "charm_goop" })
            shared1.assets[name] = new GoopDefinition { name = name };
        foreach (string name in new[] { "shop_goop_items_01", "shop_curse_items_01", "shop_key_items_01", "shop_truck_items_01", "shop_blank_items_01" })
            shared1.assets[name] = new GenericLootTable { name = name };
        var shared2 = new AssetBundle();
        shared2.assets["shop_gungeon_table_items_01"] = new GenericLootTable { name = "shop_gungeon_table_items_01" };
        s_bundles["shared_auto_001"] = shared1;
        s_bundles["shared_auto_002"] = shared2;
    }

    public static AssetBundle LoadAssetBundle(string path) => s_bundles[path];
}

public class MetaShopItem
{
    public PickupObject item;
    public int cost;
    public int tier;
}

/// <summary>
/// A blueprint shop in the Breach. Buying a blueprint fulfils the item's prerequisites, which
/// unlocks it.
/// </summary>
public class MetaShop
{
    public static readonly MetaShop Goopton = new MetaShop();
    public static readonly MetaShop Base = new MetaShop();
    public static readonly MetaShop Trorc = new MetaShop();
    public static readonly MetaShop Doug = new MetaShop();

    public readonly List<MetaShopItem> stock = new List<MetaShopItem>();

    public void Buy(MetaShopItem entry)
    {
        foreach (DungeonPrerequisite prerequisite in entry.item.encounterTrackable.prerequisites)
            prerequisite.Unlock();
    }
}

public class Chest : BraveBehaviour
{
    public enum GeneralChestType { UNSPECIFIED, WEAPON, ITEM }

    public float overrideMimicChance = -1f;
    public bool IsLocked;
    public bool IsMimic { get; private set; }

    public static Chest Spawn(Chest chestPrefab, IntVector2 basePosition)
    {
        Chest chest = UnityEngine.Object.Instantiate(chestPrefab, new Vector3(basePosition.x, basePosition.y, 0f), Quaternion.identity);
        chest.gameObject.SetActive(true);
        return chest;
    }

    /// <summary>
    /// One chest in twenty is a mimic, unless the chance is overridden (in percent).
    /// </summary>
    public void MaybeBecomeMimic()
    {
        IsMimic = UnityEngine.Random.value * 100f < (overrideMimicChance >= 0f ? overrideMimicChance : 5f);
    }
}

/// <summary>
/// The chest of each quality, from brown (D) to black (S), and the synergy chest.
/// </summary>
public class RewardManager
{
    public Chest D_Chest = Make("D_Chest"), C_Chest = Make("C_Chest"), B_Chest = Make("B_Chest"),
        A_Chest = Make("A_Chest"), S_Chest = Make("S_Chest"), Synergy_Chest = Make("Synergy_Chest");

    private static Chest Make(string name)
    {
        var chest = new GameObject(name);
        chest.SetActive(false);
        return chest.AddComponent<Chest>();
    }
}

namespace Dungeonator
{
    /// <summary>
    /// A room: it holds its enemies, and is cleared when the last one dies.
    /// </summary>
    public class RoomHandler
    {
        public enum ActiveEnemyType { All, RoomClear }
        public enum RewardLocationStyle { CameraCenter, PlayerCenter, Original }

        private readonly List<AIActor> m_enemies = new List<AIActor>();
        public bool PlayerHasTakenDamageInThisRoom;

        public void OnEntered(PlayerController player)
        {
            player.CurrentRoom = this;
            PlayerHasTakenDamageInThisRoom = false;
        }

        public void RegisterEnemy(AIActor enemy)
        {
            enemy.ParentRoom = this;
            m_enemies.Add(enemy);
        }

        public void DeregisterEnemy(AIActor enemy)
        {
            if (m_enemies.Remove(enemy) && m_enemies.Count == 0)
                foreach (PlayerController player in GameManager.Instance.AllPlayers.Where(p => p && p.CurrentRoom == this))
                    player.OnRoomCleared();
        }

        public List<AIActor> GetActiveEnemies(ActiveEnemyType type) => m_enemies.Where(e => e).ToList();

        /// <summary>
        /// A free spot of the given size, two cells right of the first player in the room.
        /// </summary>
        public IntVector2 GetBestRewardLocation(IntVector2 dimensions, RewardLocationStyle style, bool giveChestBuffer = true)
        {
            PlayerController player = GameManager.Instance.AllPlayers.First(p => p && p.CurrentRoom == this);
            Vector2 c = player.CenterPosition;
            return new IntVector2((int)Math.Floor(c.x) + 2, (int)Math.Floor(c.y) - dimensions.y / 2);
        }
    }
}
