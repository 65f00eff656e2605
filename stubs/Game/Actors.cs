// Stand-in for the game's actors: the player, enemies, health, bodies, projectiles and orbitals.
// Not the game's code: the plainest rules that let an item pack run.
using System;
using System.Collections.Generic;
using System.Linq;
using Dungeonator;
using UnityEngine;

/// <summary>
/// Models the player, enemies and their health, pixel-collider bodies, flying shots and orbitals
/// with the fewest rules an item needs. PlayerController builds its own health, body and animator
/// in Awake and registers with GameManager. Its events (roll start, damage taken, any enemy hit,
/// room cleared) are where items hook in, and HealthHaver.ApplyDamage raises the damage events and
/// removes dead enemies from their room.
/// </summary>
[Serializable]
public struct IntVector2
{
    public int x;
    public int y;

    public IntVector2(int x, int y) { this.x = x; this.y = y; }

    public static IntVector2 Zero => new IntVector2(0, 0);
}

public enum CoreDamageTypes { None = 0, Void = 1, Magic = 2, Fire = 4, Ice = 8, Poison = 16, Water = 32, Electric = 64 }
public enum DamageCategory { Normal, DamageOverTime, Environment, Collision, Unstoppable }

public static class BraveTime
{
    public static float DeltaTime => Time.deltaTime;
}

public static class BraveMathCollege
{
    public static float Atan2Degrees(Vector2 v) => (float)(Math.Atan2(v.y, v.x) * 180.0 / Math.PI);
}

/// <summary>
/// The sound engine: each posted event is kept, in order, as what the player would hear.
/// </summary>
public static class AkSoundEngine
{
    public static readonly List<string> PostedEvents = new List<string>();

    /// <summary>
    /// Wwise's PostEvent plays the sound and returns a playing id; this stub plays nothing, only
    /// records the event name, and returns the number of events posted so far.
    /// </summary>
    public static uint PostEvent(string eventName, GameObject gameObject)
    {
        PostedEvents.Add(eventName);
        return (uint)PostedEvents.Count;
    }
}

public enum CollisionLayer { PlayerCollider, EnemyCollider, PlayerHitBox, EnemyHitBox, Projectile, EnemyBulletBlocker, BulletBlocker, HighObstacle, LowObstacle, BeamBlocker, Pickup, Trap }

public static class CollisionMask
{
    public static int LayerToMask(CollisionLayer layer) => 1 << (int)layer;
}

[Serializable]
public class PixelCollider
{
    public CollisionLayer CollisionLayer = CollisionLayer.HighObstacle;
    public int CollisionLayerIgnoreOverride;
    public int ManualOffsetX;
    public int ManualOffsetY;
    public int ManualWidth = 16;
    public int ManualHeight = 16;
}

/// <summary>
/// A body of pixel colliders; the first is its primary one. 16 pixels make a unit.
/// </summary>
public class SpeculativeRigidbody : BraveBehaviour
{
    public bool CollideWithTileMap = true;
    public bool CollideWithOthers = true;
    public List<PixelCollider> PixelColliders = new List<PixelCollider> { new PixelCollider() };

    public PixelCollider PrimaryPixelCollider => PixelColliders[0];
    public Vector2 UnitBottomLeft => (Vector2)transform.position + new Vector2(PrimaryPixelCollider.ManualOffsetX, PrimaryPixelCollider.ManualOffsetY) * (1f / 16f);
    public Vector2 UnitTopRight => UnitBottomLeft + new Vector2(PrimaryPixelCollider.ManualWidth, PrimaryPixelCollider.ManualHeight) * (1f / 16f);
    public Vector2 UnitCenter => UnitBottomLeft + (UnitTopRight - UnitBottomLeft) * 0.5f;
}

public class GameActor : BraveBehaviour
{
    public Vector2 CenterPosition => specRigidbody.UnitCenter;
}

/// <summary>
/// Health in hearts. Damage past zero kills; a dead enemy leaves its room, and every player is
/// told of each hit on an enemy.
/// </summary>
public class HealthHaver : BraveBehaviour
{
    private float m_maxHealth = 3f;
    private float m_currentHealth = 3f;
    public bool IsBoss { get; set; }
    public bool IsSubboss { get; set; }
    public bool NextShotKills;
    public bool IsDead { get; private set; }

    public float currentHealth => m_currentHealth;

    public bool HasCrest
    {
        get
        {
            PlayerController player = GetComponent<PlayerController>();
            return player && player.passiveItems.Any(p => p.PickupObjectId == Gungeon.Game.Items["old_crest"].PickupObjectId);
        }
    }

    public float GetMaxHealth() => m_maxHealth;
    public float GetCurrentHealthPercentage() => m_currentHealth / m_maxHealth;

    public void SetHealthMaximum(float maximum)
    {
        m_currentHealth = Math.Min(maximum, m_currentHealth + Math.Max(0f, maximum - m_maxHealth));
        m_maxHealth = maximum;
    }

    /// <summary>
    /// Every hit lands in full here: damage types, damage caps, the hit collider and
    /// invulnerability frames, including those of the dodge roll, are ignored, where the game's
    /// HealthHaver weighs them before taking health.
    /// </summary>
    public void ApplyDamage(float damage, Vector2 direction, string sourceName, CoreDamageTypes damageTypes = CoreDamageTypes.None, DamageCategory damageCategory = DamageCategory.Normal, bool ignoreInvulnerabilityFrames = false, PixelCollider hitPixelCollider = null, bool ignoreDamageCaps = false)
    {
        if (IsDead)
            return;
        if (NextShotKills)
            damage = m_currentHealth;
        NextShotKills = false;
        m_currentHealth = Math.Max(0f, m_currentHealth - damage);
        IsDead = m_currentHealth <= 0f;
        PlayerController player = GetComponent<PlayerController>();
        if (player)
        {
            if (player.CurrentRoom != null)
                player.CurrentRoom.PlayerHasTakenDamageInThisRoom = true;
            player.OnReceivedDamage?.Invoke(player);
        }
        AIActor enemy = GetComponent<AIActor>();
        if (enemy)
        {
            foreach (PlayerController p in GameManager.Instance.AllPlayers.Where(p => p))
                p.OnAnyEnemyReceivedDamage?.Invoke(damage, IsDead, this);
            if (IsDead)
                enemy.ParentRoom?.DeregisterEnemy(enemy);
        }
    }
}

[Serializable]
public class DodgeRollStats
{
    public float time = 0.7f;
    public float distance = 4.5f;

    public float GetModifiedTime(PlayerController owner) => time;
    public float GetModifiedDistance(PlayerController owner) => distance * owner.stats.GetStatValue(PlayerStats.StatType.DodgeRollDistanceMultiplier);
}

public class PlayerController : GameActor
{
    public readonly List<PassiveItem> passiveItems = new List<PassiveItem>();
    public readonly List<PlayerItem> activeItems = new List<PlayerItem>();
    public readonly List<Gun> guns = new List<Gun>();
    public readonly List<StatModifier> ownerlessStatModifiers = new List<StatModifier>();
    public List<AdvancedSynergyEntry> ActiveExtraSynergies = new List<AdvancedSynergyEntry>();
    public PlayerStats stats = new PlayerStats();
    public DodgeRollStats rollStats = new DodgeRollStats();
    public RoomHandler CurrentRoom;
    public float FacingDirection;
    public bool IsFalling;
    private float m_rollTimeLeft;

    public Action<PlayerController, Vector2> OnRollStarted;
    public Action<float, bool, HealthHaver> OnAnyEnemyReceivedDamage;
    public Action<PlayerController> OnRoomClearEvent;
    public Action<PlayerController> OnReceivedDamage;
    public Action<Projectile, float> PostProcessProjectile;

    public bool IsDodgeRolling => m_rollTimeLeft > 0f;

    private void Awake()
    {
        gameObject.AddComponent<HealthHaver>();
        gameObject.AddComponent<SpeculativeRigidbody>();
        var animation = gameObject.AddComponent<tk2dSpriteAnimation>();
        foreach (string clip in new[] { "idle", "dodge", "spinfall" })
            animation.clips.Add(new tk2dSpriteAnimationClip { name = clip, frames = new tk2dSpriteAnimationFrame[0] });
        var animator = gameObject.AddComponent<tk2dSpriteAnimator>();
        animator.Library = animation;
        animator.Play("idle");
        GameManager.Instance.AllPlayers.Add(this);
        stats.RecalculateStats(this, false, false);
    }

    /// <summary>
    /// Looking up, between 25 and 155 degrees, the player shows its back.
    /// </summary>
    public bool IsBackfacing() => FacingDirection > 25f && FacingDirection < 155f;

    public bool HasPickupID(int id) => passiveItems.Cast<PickupObject>().Concat(activeItems).Concat(guns).Any(p => p.PickupObjectId == id);

    public bool HasActiveBonusSynergy(CustomSynergyType synergy) => ActiveExtraSynergies.Any(s => s.bonusSynergies.Contains(synergy));

    public void DoPostProcessProjectile(Projectile p) => PostProcessProjectile?.Invoke(p, 1f);

    public void StartDodgeRoll(Vector2 direction)
    {
        m_rollTimeLeft = rollStats.GetModifiedTime(this);
        spriteAnimator.Play("dodge");
        OnRollStarted?.Invoke(this, direction);
    }

    private void Update()
    {
        if (IsDodgeRolling && (m_rollTimeLeft -= BraveTime.DeltaTime) <= 0f)
            spriteAnimator.Play("idle");
    }

    public DebrisObject DropPassiveItem(PassiveItem item) => item.Drop(this);
    public DebrisObject DropActiveItem(PlayerItem item) => item.Drop(this);

    public void RemovePassiveItem(PassiveItem item)
    {
        passiveItems.Remove(item);
        UnityEngine.Object.Destroy(item.gameObject);
        stats.RecalculateStats(this, false, false);
    }

    public void RemoveActiveItem(PlayerItem item)
    {
        activeItems.Remove(item);
        UnityEngine.Object.Destroy(item.gameObject);
        stats.RecalculateStats(this, false, false);
    }

    /// <summary>
    /// The room the player stands in is cleared: every room cooldown goes down by one.
    /// </summary>
    public void OnRoomCleared()
    {
        foreach (PlayerItem item in activeItems.ToList())
            item.remainingRoomCooldown = Math.Max(0, item.remainingRoomCooldown - 1);
        OnRoomClearEvent?.Invoke(this);
    }
}

public class AIActor : GameActor
{
    public RoomHandler ParentRoom;

    private void Awake()
    {
        // Every enemy gets 15 health here, whatever it is, where the game gives each enemy its
        // own.
        gameObject.AddComponent<HealthHaver>().SetHealthMaximum(15f);
        gameObject.AddComponent<SpeculativeRigidbody>();
    }
}

[Serializable]
public class ProjectileData
{
    public float damage = 5f;
    public float speed = 20f;
    public float range = 30f;
}

/// <summary>
/// A shot: it flies along its rotation at its speed.
/// </summary>
public class Projectile : BraveBehaviour
{
    public ProjectileData baseData = new ProjectileData();
    public SpeculativeRigidbody Shooter;
    public GameActor Owner;
    public bool SpawnedFromNonChallengeItem;
    public float Speed;

    public float Direction => transform.rotation.eulerAngles.z;

    private void Start() => UpdateSpeed();

    public void UpdateSpeed() => Speed = baseData.speed;

    /// <summary>
    /// The shot only moves: it never hits anything, deals no damage and never expires at its range,
    /// unlike the game's projectiles.
    /// </summary>
    private void Update()
    {
        float angle = Direction * (float)Math.PI / 180f;
        transform.position = transform.position + (Vector3)(new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * (Speed * BraveTime.DeltaTime));
    }
}

public class PierceProjModifier : BraveBehaviour
{
    public int penetration = 1;
    public bool penetratesBreakables;
}

public static class SpawnManager
{
    public static UnityEngine.Object SpawnProjectile(GameObject prefab, Vector3 position, Quaternion rotation, bool ignoresPools = true)
    {
        GameObject shot = UnityEngine.Object.Instantiate(prefab, position, rotation);
        shot.SetActive(true);
        return shot;
    }
}

/// <summary>
/// Something that circles its owner: each frame it moves on round the owner's centre.
/// </summary>
public class PlayerOrbital : BraveBehaviour
{
    public enum OrbitalMotionStyle { ORBIT_PLAYER_ALWAYS, ORBIT_TARGET }

    public OrbitalMotionStyle motionStyle;
    public bool shouldRotate;
    public float orbitRadius = 2f;
    public float orbitDegreesPerSecond = 90f;
    public float perfectOrbitalFactor;
    public PlayerController owner;
    private int m_tier;
    private float m_angle;

    public void SetOrbitalTier(int tier) => m_tier = tier;

    public void Initialize(PlayerController owner)
    {
        this.owner = owner;
        Update();
    }

    private void Update()
    {
        if (!owner)
            return;
        m_angle = (m_angle + orbitDegreesPerSecond * BraveTime.DeltaTime) % 360f;
        double a = m_angle * Math.PI / 180.0;
        transform.position = owner.CenterPosition + new Vector2((float)Math.Cos(a), (float)Math.Sin(a)) * orbitRadius;
    }
}
