// Stand-in for the game's pickups: items, active items with their cooldowns, guns, their
// database, stats and loot. Not the game's code: the plainest rules that let an item pack run.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Models pickups and their lifecycle: Pickup adds an item to the holder's list and parents it
/// through Hold, and Drop removes it and turns it into floor debris. Each change makes PlayerStats
/// rebuild every stat from its base value, additive modifiers, multipliers and active synergies,
/// and then reset the health maximum. Active items run DoEffect through Use and then start their
/// cooldowns, and PickupObjectDatabase numbers every pickup by its place in one list.
/// </summary>
public class BraveBehaviour : MonoBehaviour
{
    public HealthHaver healthHaver => GetComponent<HealthHaver>();
    public SpeculativeRigidbody specRigidbody => GetComponent<SpeculativeRigidbody>();
    public tk2dBaseSprite sprite => GetComponent<tk2dBaseSprite>();
    public tk2dSpriteAnimator spriteAnimator => GetComponent<tk2dSpriteAnimator>();
    public EncounterTrackable encounterTrackable => GetComponent<EncounterTrackable>();

    public virtual void OnDestroy()
    {
    }
}

[AttributeUsage(AttributeTargets.Field)]
public class PickupIdentifierAttribute : Attribute
{
}

public class PickupObject : BraveBehaviour
{
    public enum ItemQuality { EXCLUDED = -100, SPECIAL = -50, COMMON = 0, D = 1, C = 2, B = 3, A = 4, S = 5 }

    public int PickupObjectId = -1;
    public string itemName;
    public ItemQuality quality;
    public int ForcedPositionInAmmonomicon = -1;
    public bool ItemSpansBaseQualityTiers;
    public bool ItemRespectsHeartMagnificence;
    public bool IgnoredByRat;
    public bool ClearIgnoredByRatFlagOnPickup;
    public bool ShouldBeExcludedFromShops;
    public bool CanBeDropped = true;
    public bool UsesCustomCost;
    public int CustomCost;
    public StatModifier[] passiveStatModifiers;
    protected bool m_pickedUp;
    protected bool m_pickedUpThisRun;

    public virtual void Pickup(PlayerController player)
    {
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// Parents the item to its holder, or drops it as debris at the holder's feet.
    /// </summary>
    internal DebrisObject Hold(PlayerController player, bool held)
    {
        m_pickedUp = held;
        m_pickedUpThisRun |= held;
        gameObject.SetActive(true);
        transform.parent = held ? player.transform : null;
        transform.position = player.CenterPosition;
        player.stats.RecalculateStats(player, false, false);
        return held ? null : GetComponent<DebrisObject>() ?? gameObject.AddComponent<DebrisObject>();
    }
}

public class PassiveItem : PickupObject
{
    protected PlayerController m_owner;

    public PlayerController Owner => m_owner;

    public override void Pickup(PlayerController player)
    {
        m_owner = player;
        player.passiveItems.Add(this);
        Hold(player, true);
    }

    public virtual DebrisObject Drop(PlayerController player)
    {
        player.passiveItems.Remove(this);
        m_owner = null;
        return Hold(player, false);
    }

    public virtual void DisableEffect(PlayerController player)
    {
    }
}

public class BasicStatPickup : PassiveItem
{
}

public class PlayerItem : PickupObject
{
    public bool consumable;
    public float timeCooldown;
    public int roomCooldown;
    public float damageCooldown;
    public float remainingTimeCooldown;
    public int remainingRoomCooldown;
    public float remainingDamageCooldown;

    public PlayerController LastOwner { get; private set; }
    public bool IsOnCooldown => remainingTimeCooldown > 0f || remainingRoomCooldown > 0 || remainingDamageCooldown > 0f;

    public override void Pickup(PlayerController player)
    {
        LastOwner = player;
        player.activeItems.Add(this);
        Hold(player, true);
    }

    public virtual void OnPreDrop(PlayerController user)
    {
    }

    public DebrisObject Drop(PlayerController player)
    {
        OnPreDrop(player);
        player.activeItems.Remove(this);
        LastOwner = null;
        return Hold(player, false);
    }

    public virtual bool CanBeUsed(PlayerController user) => true;

    public virtual void DoEffect(PlayerController user)
    {
    }

    /// <summary>
    /// The holder presses the use button: nothing happens on cooldown or when the item refuses;
    /// otherwise its effect runs, its cooldown starts, and a consumable is used up.
    /// </summary>
    public bool Use(PlayerController user, out float destroyTime)
    {
        destroyTime = -1f;
        if (IsOnCooldown || !CanBeUsed(user))
            return false;
        DoEffect(user);
        remainingTimeCooldown = timeCooldown;
        remainingRoomCooldown = roomCooldown;
        remainingDamageCooldown = damageCooldown;
        if (consumable)
        {
            destroyTime = 0f;
            user.RemoveActiveItem(this);
        }
        return true;
    }

    /// <summary>
    /// Only the timed cooldown runs down here, and OnRoomCleared lowers the room one; nothing in
    /// the stub lowers remainingDamageCooldown, so a damage-cooldown item used once stays on
    /// cooldown, where in the game dealing damage wears it down.
    /// </summary>
    public override void Update()
    {
        if (LastOwner != null && remainingTimeCooldown > 0f)
            remainingTimeCooldown = Math.Max(0f, remainingTimeCooldown - BraveTime.DeltaTime);
    }
}

/// <summary>
/// An active item that tosses a copy of objectToSpawn from its user.
/// </summary>
public class SpawnObjectPlayerItem : PlayerItem
{
    public GameObject objectToSpawn;
    public float tossForce;

    public override void DoEffect(PlayerController user)
    {
        GameObject thrown = UnityEngine.Object.Instantiate(objectToSpawn, user.CenterPosition, Quaternion.identity);
        thrown.SetActive(true);
        float angle = user.FacingDirection * (float)Math.PI / 180f;
        Vector2 toss = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * tossForce;
        (thrown.GetComponent<DebrisObject>() ?? thrown.AddComponent<DebrisObject>()).Trigger(new Vector3(toss.x, toss.y, tossForce / 2f), 0f);
    }
}

/// <summary>
/// A thrown flask: when it lands it plays its burst clip, leaves a circle of goop and is gone
/// once the clip has played.
/// </summary>
public class ThrownGoopItem : BraveBehaviour
{
    public GoopDefinition goop;
    public float goopRadius = 3f;
    public string burstAnim;

    private void Start()
    {
        DebrisObject debris = GetComponent<DebrisObject>();
        if (debris)
            debris.OnGrounded += Burst;
    }

    private void Burst(DebrisObject debris)
    {
        spriteAnimator.Play(burstAnim);
        DeadlyDeadlyGoopManager.GetGoopManagerForGoopType(goop).AddGoopCircle(transform.position, goopRadius);
        tk2dSpriteAnimationClip clip = spriteAnimator.CurrentClip;
        StartCoroutine(DestroyAfter(clip.frames.Length / clip.fps));
    }

    private System.Collections.IEnumerator DestroyAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        UnityEngine.Object.Destroy(gameObject);
    }
}

/// <summary>
/// Something lying on, or flying over, the floor. A triggered object falls under gravity and
/// reports when it lands.
/// </summary>
public class DebrisObject : BraveBehaviour
{
    public const float Gravity = 10f;
    public event Action<DebrisObject> OnGrounded;
    private Vector3 m_velocity;
    private float m_height;
    private bool m_airborne;

    public void Trigger(Vector3 startingForce, float startingHeight)
    {
        m_velocity = startingForce;
        m_height = startingHeight;
        m_airborne = true;
    }

    private void Update()
    {
        if (!m_airborne)
            return;
        float dt = BraveTime.DeltaTime;
        transform.position = transform.position + new Vector3(m_velocity.x * dt, m_velocity.y * dt, 0f);
        m_height += m_velocity.z * dt;
        m_velocity.z -= Gravity * dt;
        if (m_height <= 0f)
        {
            m_airborne = false;
            OnGrounded?.Invoke(this);
        }
    }
}

/// <summary>
/// The gunboots: a dodge roll fires a shot straight down from the roll's start.
/// </summary>
public class DownwellBootsItem : PassiveItem
{
    public override void Pickup(PlayerController player)
    {
        if (!m_pickedUp)
            player.OnRollStarted += OnRollStarted;
        base.Pickup(player);
    }

    public override DebrisObject Drop(PlayerController player)
    {
        player.OnRollStarted -= OnRollStarted;
        return base.Drop(player);
    }

    private void OnRollStarted(PlayerController sourcePlayer, Vector2 dirVec)
    {
        Projectile bullet = ((Gun)PickupObjectDatabase.GetById(56)).DefaultModule.projectiles[0];
        var shot = (GameObject)SpawnManager.SpawnProjectile(bullet.gameObject, sourcePlayer.CenterPosition, Quaternion.Euler(0f, 0f, -90f), true);
        shot.GetComponent<Projectile>().Owner = sourcePlayer;
    }
}

public enum GunClass { NONE, PISTOL, SHOTGUN, FULLAUTO, RIFLE, BEAM, POISON, FIRE, ICE, CHARGE, EXPLOSIVE, SILLY }

public class GameUIAmmoType
{
    public enum AmmoType { SMALL_BULLET, MEDIUM_BULLET, BEAM, GRENADE, SHOTGUN, SMALL_BLASTER, MEDIUM_BLASTER, NAIL, MUSKETBALL, ARROW, MAGIC, BLUE_SHOTGUN, SKULL, FISH, CUSTOM }
}

[Serializable]
public class ProjectileModule
{
    public enum ShootStyle { SemiAutomatic, Automatic, Beam, Charged, Burst }
    public enum ProjectileSequenceStyle { Random, Ordered, OrderedGroups }

    public List<Projectile> projectiles = new List<Projectile>();
    public ShootStyle shootStyle;
    public ProjectileSequenceStyle sequenceStyle;
    public int ammoCost = 1;
    public float cooldownTime = 0.1f;
    public int numberOfShotsInClip = 6;
    public GameUIAmmoType.AmmoType ammoType;
}

[Serializable]
public class ProjectileVolleyData
{
    public List<ProjectileModule> projectiles = new List<ProjectileModule>();
}

public class Gun : PickupObject
{
    public GunClass gunClass;
    public ProjectileVolleyData Volley = new ProjectileVolleyData();
    public float reloadTime = 1f;
    public bool InfiniteAmmo;
    public int maxAmmo = 100;
    public int ammo = 100;
    public Transform barrelOffset;
    public string gunSwitchGroup;
    public string shootAnimation;
    public string reloadAnimation;
    protected PlayerController m_owner;

    public ProjectileModule DefaultModule => Volley.projectiles.FirstOrDefault();

    public override void Pickup(PlayerController player)
    {
        m_owner = player;
        player.guns.Add(this);
        Hold(player, true);
    }
}

[Serializable]
public class JournalEntry
{
    public string PrimaryDisplayName;
    public string NotificationPanelDescription;
    public string AmmonomiconFullEntry;
    public bool SuppressInAmmonomicon;
}

public class EncounterTrackable : BraveBehaviour
{
    public JournalEntry journalData = new JournalEntry();
    public bool SuppressInInventory;
    public DungeonPrerequisite[] prerequisites = new DungeonPrerequisite[0];

    public bool PrerequisitesMet() => prerequisites.All(p => p.CheckConditionsFulfilled());
}

/// <summary>
/// Every pickup by id. The game's own items come first; mods add theirs after.
/// </summary>
public class PickupObjectDatabase
{
    public static readonly PickupObjectDatabase Instance = new PickupObjectDatabase();
    public readonly List<PickupObject> Objects = new List<PickupObject>();

    private PickupObjectDatabase()
    {
        BaseItems.Build(this);
    }

    public static PickupObject GetById(int id) => id >= 0 && id < Instance.Objects.Count ? Instance.Objects[id] : null;

    internal int Add(PickupObject po)
    {
        po.PickupObjectId = Objects.Count;
        Objects.Add(po);
        return po.PickupObjectId;
    }
}

[Serializable]
public class StatModifier
{
    public enum ModifyMethod { ADDITIVE, MULTIPLICATIVE }

    public PlayerStats.StatType statToBoost;
    public ModifyMethod modifyType;
    public float amount;

    public static StatModifier Create(PlayerStats.StatType stat, ModifyMethod method, float amount)
    {
        return new StatModifier { statToBoost = stat, modifyType = method, amount = amount };
    }
}

/// <summary>
/// A player's stats: each starts at its base value, takes every additive modifier, then every
/// multiplier, from held pickups, ownerless modifiers and active synergies.
/// </summary>
public class PlayerStats
{
    public enum StatType
    {
        MovementSpeed, RateOfFire, Accuracy, Health, Coolness, Damage, ProjectileSpeed, AdditionalGunCapacity,
        AdditionalItemCapacity, AmmoCapacityMultiplier, ReloadSpeed, AdditionalShotPiercing, KnockbackMultiplier,
        GlobalPriceMultiplier, Curse, PlayerBulletScale, AdditionalClipCapacityMultiplier, AdditionalShotBounces,
        AdditionalBlanksPerFloor, ShadowBulletChance, ThrownGunDamage, DodgeRollDamage, DamageToBosses,
        EnemyProjectileSpeedMultiplier, ExtremeShadowBulletChance, ChargeAmountMultiplier, RangeMultiplier,
        DodgeRollDistanceMultiplier, DodgeRollSpeedMultiplier, TarnisherClipCapacityMultiplier, MoneyMultiplierFromEnemyDrops
    }

    private static readonly Dictionary<StatType, float> s_baseValues = new Dictionary<StatType, float>
    {
        { StatType.MovementSpeed, 7f }, { StatType.Health, 3f }, { StatType.Coolness, 0f }, { StatType.Curse, 0f },
        { StatType.AdditionalGunCapacity, 0f }, { StatType.AdditionalItemCapacity, 0f }, { StatType.AdditionalShotPiercing, 0f },
        { StatType.AdditionalShotBounces, 0f }, { StatType.AdditionalBlanksPerFloor, 0f }, { StatType.ShadowBulletChance, 0f },
        { StatType.ExtremeShadowBulletChance, 0f },
    };

    private readonly float[] m_values = Enum.GetValues(typeof(StatType)).Cast<StatType>()
        .Select(s => s_baseValues.TryGetValue(s, out float v) ? v : 1f).ToArray();

    public float GetStatValue(StatType stat) => m_values[(int)stat];

    public void RecalculateStats(PlayerController owner, bool force = false, bool recursive = false)
    {
        owner.ActiveExtraSynergies = GameManager.Instance.SynergyManager.synergies.Where(s => s.SynergyIsActive(owner)).ToList();
        List<StatModifier> modifiers = owner.passiveItems.Cast<PickupObject>().Concat(owner.activeItems).Concat(owner.guns)
            .SelectMany(p => p.passiveStatModifiers ?? new StatModifier[0])
            .Concat(owner.ownerlessStatModifiers)
            .Concat(owner.ActiveExtraSynergies.SelectMany(s => s.statModifiers)).ToList();
        foreach (StatType stat in Enum.GetValues(typeof(StatType)))
        {
            float value = s_baseValues.TryGetValue(stat, out float v) ? v : 1f;
            value += modifiers.Where(m => m.statToBoost == stat && m.modifyType == StatModifier.ModifyMethod.ADDITIVE).Sum(m => m.amount);
            foreach (StatModifier m in modifiers.Where(m => m.statToBoost == stat && m.modifyType == StatModifier.ModifyMethod.MULTIPLICATIVE))
                value *= m.amount;
            m_values[(int)stat] = value;
        }
        owner.healthHaver.SetHealthMaximum(GetStatValue(StatType.Health));
    }
}

public static class LootEngine
{
    /// <summary>
    /// Drops a copy of the item on the floor at the position.
    /// </summary>
    public static DebrisObject SpawnItem(GameObject item, Vector3 spawnPosition, Vector2 spawnDirection, float force, bool invalidUntilGrounded = true, bool doDefaultItemPoof = false, bool disableHeightBoost = false)
    {
        GameObject copy = UnityEngine.Object.Instantiate(item, spawnPosition, Quaternion.identity);
        copy.SetActive(true);
        return copy.GetComponent<DebrisObject>() ?? copy.AddComponent<DebrisObject>();
    }

    /// <summary>
    /// Gives the player a copy of the item, as when it is bought or picked up.
    /// </summary>
    public static PickupObject GivePrefabToPlayer(GameObject item, PlayerController player)
    {
        GameObject copy = UnityEngine.Object.Instantiate(item);
        PickupObject pickup = copy.GetComponent<PickupObject>();
        pickup.Pickup(player);
        return pickup;
    }
}
