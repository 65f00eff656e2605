// Stand-in for the Mod the Gungeon API (the ETGMod globals, namespace Gungeon and
// ModTheGungeonAPI): the console, the wait for the GameManager, item and string databases, enum
// extension and the gun helpers. A small working replacement written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ModTheGungeonAPI
{
    internal static class Namespace
    {
    }
}

namespace Gungeon
{
    /// <summary>
    /// Pickups by console id, "pool:name"; a name without a pool is one of the game's own.
    /// </summary>
    public class IDPool
    {
        private readonly Dictionary<string, PickupObject> m_byId = new Dictionary<string, PickupObject>();

        public PickupObject this[string id] => Get(id);

        public PickupObject Get(string id) => m_byId.TryGetValue(Resolve(id), out PickupObject po) ? po : null;

        public void Add(string id, PickupObject po) => m_byId.Add(Resolve(id), po);

        public void Rename(string oldId, string newId)
        {
            PickupObject po = m_byId[Resolve(oldId)];
            m_byId.Remove(Resolve(oldId));
            Add(newId, po);
        }

        private static string Resolve(string id) => id.Contains(":") ? id : "gungeon:" + id;
    }

    public static class Game
    {
        public static readonly IDPool Items = new IDPool();

        static Game()
        {
            foreach (PickupObject po in PickupObjectDatabase.Instance.Objects.Where(p => p != null))
                Items.Add(po.name, po);
        }
    }
}

public static class ETGModConsole
{
    public static void Log(object text, bool debuglog = false) => Console.WriteLine(text);
}

/// <summary>
/// Hands the GameManager to each waiting mod once the game has started it.
/// </summary>
public class ETGModMainBehaviour : MonoBehaviour
{
    private static readonly List<Action<GameManager>> s_waiting = new List<Action<GameManager>>();

    public static void WaitForGameManagerStart(Action<GameManager> action)
    {
        if (GameManager.HasInstance)
        {
            action(GameManager.Instance);
            return;
        }
        if (s_waiting.Count == 0)
            new GameObject("ETGModMainBehaviour").AddComponent<ETGModMainBehaviour>();
        s_waiting.Add(action);
    }

    private void Update()
    {
        if (!GameManager.HasInstance)
            return;
        List<Action<GameManager>> waiting = s_waiting.ToList();
        s_waiting.Clear();
        Destroy(gameObject);
        foreach (Action<GameManager> action in waiting)
            action(GameManager.Instance);
    }
}

public static class ETGModCompatibility
{
    private static readonly Dictionary<(Type, string), object> s_extended = new Dictionary<(Type, string), object>();

    /// <summary>
    /// A new value of the enum for each guid and name, past every value it had.
    /// </summary>
    public static T ExtendEnum<T>(string guid, string name) where T : Enum
    {
        var key = (typeof(T), guid + "." + name);
        if (!s_extended.TryGetValue(key, out object value))
        {
            int last = Enum.GetValues(typeof(T)).Cast<object>().Select(Convert.ToInt32).Max();
            last = Math.Max(last, s_extended.Where(e => e.Key.Item1 == typeof(T)).Select(e => Convert.ToInt32(e.Value)).DefaultIfEmpty(last).Max());
            s_extended[key] = value = Enum.ToObject(typeof(T), last + 1);
        }
        return (T)value;
    }
}

public static class ETGMod
{
    /// <summary>
    /// The id form of a name: trimmed, lower case, spaces as underscores.
    /// </summary>
    public static string ToID(string name) => name.Trim().ToLowerInvariant().Replace(" ", "_");

    public static class Databases
    {
        public static readonly ItemDB Items = new ItemDB();
        public static readonly StringsDB Strings = new StringsDB();
    }

    public class ItemDB
    {
        public int Add(PickupObject value, tk2dSpriteCollectionData collection = null, string floorTable = "ANY") => PickupObjectDatabase.Instance.Add(value);

        /// <summary>
        /// A copy of the base gun with no modules, under "outdated_gun_mods:name" until it is
        /// added.
        /// </summary>
        public Gun NewGun(string gunName, Gun baseGun, string gunNameShort = null)
        {
            Gun gun = UnityEngine.Object.Instantiate(baseGun);
            gun.name = gunName;
            gun.PickupObjectId = -1;
            gun.Volley.projectiles.Clear();
            Gungeon.Game.Items.Add("outdated_gun_mods:" + gunName, gun);
            return gun;
        }
    }

    public class StringsDB
    {
        public readonly StringTable Synergy = new StringTable(StringTableManager.SynergyTable);
    }

    public class StringTable
    {
        private readonly Dictionary<string, string> m_table;

        internal StringTable(Dictionary<string, string> table) { m_table = table; }

        public void Set(string key, string value) => m_table[key] = value;
    }
}

public static class GunExt
{
    public static void SetName(this PickupObject item, string text) => item.itemName = text;
    public static void SetShortDescription(this PickupObject item, string text) => item.encounterTrackable.journalData.NotificationPanelDescription = text;
    public static void SetLongDescription(this PickupObject item, string text) => item.encounterTrackable.journalData.AmmonomiconFullEntry = text;

    /// <summary>
    /// Names the gun's clips after its default sprite, e.g. "x_idle_001" gives "x_fire" and
    /// "x_reload".
    /// </summary>
    public static void SetupSprite(this Gun gun, tk2dSpriteCollectionData collection = null, string defaultSprite = null, int fps = 0)
    {
        string baseName = defaultSprite.Substring(0, defaultSprite.LastIndexOf("_idle", StringComparison.Ordinal));
        gun.shootAnimation = baseName + "_fire";
        gun.reloadAnimation = baseName + "_reload";
    }

    public static void SetAnimationFPS(this Gun gun, string name, int fps)
    {
        tk2dSpriteAnimationClip clip = gun.spriteAnimator?.Library?.GetClipByName(name);
        if (clip != null)
            clip.fps = fps;
    }

    /// <summary>
    /// Adds a copy of the other gun's first module; with clonedProjectiles its bullets are
    /// copied too.
    /// </summary>
    public static ProjectileModule AddProjectileModuleFrom(this Gun gun, Gun other, bool cloned = true, bool clonedProjectiles = true)
    {
        ProjectileModule source = other.DefaultModule;
        ProjectileModule module = cloned ? new ProjectileModule
        {
            shootStyle = source.shootStyle, sequenceStyle = source.sequenceStyle, ammoCost = source.ammoCost,
            cooldownTime = source.cooldownTime, numberOfShotsInClip = source.numberOfShotsInClip, ammoType = source.ammoType,
            projectiles = source.projectiles.Select(p => clonedProjectiles ? UnityEngine.Object.Instantiate(p) : p).ToList(),
        } : source;
        gun.Volley.projectiles.Add(module);
        return module;
    }

    public static void SetBaseMaxAmmo(this Gun gun, int ammo)
    {
        gun.maxAmmo = ammo;
        gun.ammo = ammo;
    }
}
