// Stand-in for SaveAPI (namespace November__23.SaveAPI): custom flags saved under
// Application.persistentDataPath, unlocks on flags and the Breach's blueprint shops. A small
// working replacement written from its callers.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace November__23.SaveAPI
{
    public enum CustomDungeonFlags
    {
        NONE,
        BLUEPRINTGOOP_CHARM_VIAL,
        BLUEPRINTMETA_NEXEYE,
        BLUEPRINTMETA_VIOLENT_CLOTH,
        BLUEPRINTMETA_HEART_CHEST,
        BLUEPRINTTRUCK_SNARK57,
        BLUEPRINTTRUCK_JAMMED_BRACELET,
        BLUEPRINTTRUCK_TARNISHER_BAG,
        BLUEPRINTBEETLE_TRAVEL_CHEST,
        BLUEPRINTBEETLE_PIKO_PIP,
    }

    public static class SaveAPIManager
    {
        /// <summary>
        /// Loads the custom flags saved under the prefix; later changes are saved there.
        /// </summary>
        public static void Setup(string prefix)
        {
            string path = Path.Combine(Application.persistentDataPath, prefix + ".flags.json");
            AdvancedGameStatsManager.Instance = new AdvancedGameStatsManager(path);
        }
    }

    public class AdvancedGameStatsManager
    {
        public static AdvancedGameStatsManager Instance { get; internal set; }
        private readonly string m_path;
        private readonly HashSet<CustomDungeonFlags> m_flags;

        internal AdvancedGameStatsManager(string path)
        {
            m_path = path;
            m_flags = File.Exists(path) ? JsonSerializer.Deserialize<HashSet<CustomDungeonFlags>>(File.ReadAllText(path)) : new HashSet<CustomDungeonFlags>();
        }

        public bool GetFlag(CustomDungeonFlags flag) => m_flags.Contains(flag);

        public void SetFlag(CustomDungeonFlags flag, bool value)
        {
            if (value)
                m_flags.Add(flag);
            else
                m_flags.Remove(flag);
            // This stub writes the whole flag set to its own JSON file on every change, while the
            // real SaveAPI keeps the change in memory and writes its flags when the game saves.
            Directory.CreateDirectory(Path.GetDirectoryName(m_path));
            File.WriteAllText(m_path, JsonSerializer.Serialize(m_flags));
        }
    }

    /// <summary>
    /// Holds while the custom flag has the required value; buying the blueprint sets it.
    /// </summary>
    [System.Serializable]
    public class CustomDungeonPrerequisite : DungeonPrerequisite
    {
        public CustomDungeonFlags customFlagToCheck;
        public bool requireCustomFlag;

        public override bool CheckConditionsFulfilled() => AdvancedGameStatsManager.Instance.GetFlag(customFlagToCheck) == requireCustomFlag;

        public override void Unlock() => AdvancedGameStatsManager.Instance.SetFlag(customFlagToCheck, requireCustomFlag);
    }

    public static class SaveTools
    {
        public static void SetupUnlockOnCustomFlag(PickupObject item, CustomDungeonFlags flag, bool requiredFlagValue)
        {
            AddPrerequisite(item, new CustomDungeonPrerequisite { customFlagToCheck = flag, requireCustomFlag = requiredFlagValue });
        }

        public static void SetupUnlockOnFlag(PickupObject item, GungeonFlags flag, bool requiredFlagValue)
        {
            AddPrerequisite(item, new DungeonPrerequisite { prerequisiteType = DungeonPrerequisite.PrerequisiteType.FLAG, saveFlagToCheck = flag, requireFlag = requiredFlagValue });
        }

        private static void AddPrerequisite(PickupObject item, DungeonPrerequisite prerequisite)
        {
            EncounterTrackable encounter = item.encounterTrackable;
            encounter.prerequisites = encounter.prerequisites.Append(prerequisite).ToArray();
        }
    }

    public static class BreachShopTool
    {
        public static void AddItemToGooptonMetaShop(PickupObject item, int cost) => MetaShop.Goopton.stock.Add(new MetaShopItem { item = item, cost = cost });
        public static void AddItemToTrorcMetaShop(PickupObject item, int cost) => MetaShop.Trorc.stock.Add(new MetaShopItem { item = item, cost = cost });
        public static void AddItemToDougMetaShop(PickupObject item, int cost) => MetaShop.Doug.stock.Add(new MetaShopItem { item = item, cost = cost });

        /// <summary>
        /// Adds a new tier of three blueprints, above the last, to the base meta shop.
        /// </summary>
        public static void AddBaseMetaShopTier(int topLeftID, int topLeftCost, int topMiddleID, int topMiddleCost, int topRightID, int topRightCost)
        {
            List<MetaShopItem> stock = MetaShop.Base.stock;
            int tier = stock.Select(s => s.tier + 1).DefaultIfEmpty(0).Max();
            foreach ((int id, int cost) in new[] { (topLeftID, topLeftCost), (topMiddleID, topMiddleCost), (topRightID, topRightCost) })
                stock.Add(new MetaShopItem { item = PickupObjectDatabase.GetById(id), cost = cost, tier = tier });
        }
    }
}
