/*
 * Registers the Game context for Entitas: an attribute that tags component classes as belonging to
 * it, and a lookup that gives each component a fixed index, display name and type. The three
 * tables are parallel and must stay in step: a component's constant is its position in both
 * arrays, and TotalComponents is their length, which GameContext passes to its base constructor
 * and to ContextInfo. Adding or removing a component means renumbering the later constants and
 * inserting or deleting at the matching position in each array.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Passing "Game" to ContextAttribute ties tagged components to the context of that name, so the
/// string must match the name GameContext gives its ContextInfo.
/// </summary>
public sealed class GameAttribute : ContextAttribute
{
    public GameAttribute() : base("Game") {}
}

/// <summary>
/// Components are listed in alphabetical order, which places each listener component directly after
/// the one it listens to, as with Health at 20 and HealthListener at 21.
/// </summary>
public static class GameComponentsLookup
{
    /// <summary>
    /// Indices run from 0 to 62 with no gaps; Entitas uses them to address an entity's component
    /// slots, so every value must stay below TotalComponents.
    /// </summary>
    public const int AttackBackSwing = 0;
    public const int AttackCaster = 1;
    public const int AttackCd = 2;
    public const int Attacking = 3;
    public const int AttackingListener = 4;
    public const int AwakenStar = 5;
    public const int BattlefieldState = 6;
    public const int ConfigSo = 7;
    public const int DashMove = 8;
    public const int DeadTroop = 9;
    public const int DeadTroopRemaster = 10;
    public const int Destroyed = 11;
    public const int Dying = 12;
    public const int DyingListener = 13;
    public const int Faction = 14;
    public const int FactionListener = 15;
    public const int FireHurtBuff = 16;
    public const int FrozenCasterAbility = 17;
    public const int FrozenDebuff = 18;
    public const int GivenUpList = 19;
    public const int Health = 20;
    public const int HealthListener = 21;
    public const int HealthMax = 22;
    public const int HealthMaxListener = 23;
    public const int Hero = 24;
    public const int HeroListener = 25;
    public const int HeroMatch = 26;
    public const int HeroPowerDirty = 27;
    public const int Hit = 28;
    public const int Id = 29;
    public const int Idle = 30;
    public const int IdleListener = 31;
    public const int InArmyPos = 32;
    public const int InvincibleBuff = 33;
    public const int LockedCount = 34;
    public const int LockedCountToHeal = 35;
    public const int LockedMasterTarget = 36;
    public const int LockedTargetUnit = 37;
    public const int MasterId = 38;
    public const int MaxHpAbility = 39;
    public const int Moving = 40;
    public const int MovingListener = 41;
    public const int PathSeeker = 42;
    public const int PlayerManaged = 43;
    public const int Position = 44;
    public const int PositionListener = 45;
    public const int Projectile = 46;
    public const int ProjectileRefract = 47;
    public const int ProjectileSender = 48;
    public const int ReflectRangeHitAbility = 49;
    public const int Rotation = 50;
    public const int RotationListener = 51;
    public const int SceneBuffArea = 52;
    public const int ShockDebuff = 53;
    public const int SkillCast = 54;
    public const int SpellCaster = 55;
    public const int StackableBuff = 56;
    public const int TargetFaction = 57;
    public const int TargetPosition = 58;
    public const int TeamCenter = 59;
    public const int View = 60;
    public const int ViewPrefab = 61;
    public const int Walkable = 62;

    /// <summary>
    /// Equals the count of constants above and the length of both arrays; the context sizes each
    /// entity's component storage from this number, so a 64th component would need it raised to 64.
    /// </summary>
    public const int TotalComponents = 63;

    /// <summary>
    /// Names in index order, used by ContextInfo and by matchers for readable output;
    /// componentNames[20] is "Health" because Health is 20.
    /// </summary>
    public static readonly string[] componentNames = {
        "AttackBackSwing",
        "AttackCaster",
        "AttackCd",
        "Attacking",
        "AttackingListener",
        "AwakenStar",
        "BattlefieldState",
        "ConfigSo",
        "DashMove",
        "DeadTroop",
        "DeadTroopRemaster",
        "Destroyed",
        "Dying",
        "DyingListener",
        "Faction",
        "FactionListener",
        "FireHurtBuff",
        "FrozenCasterAbility",
        "FrozenDebuff",
        "GivenUpList",
        "Health",
        "HealthListener",
        "HealthMax",
        "HealthMaxListener",
        "Hero",
        "HeroListener",
        "HeroMatch",
        "HeroPowerDirty",
        "Hit",
        "Id",
        "Idle",
        "IdleListener",
        "InArmyPos",
        "InvincibleBuff",
        "LockedCount",
        "LockedCountToHeal",
        "LockedMasterTarget",
        "LockedTargetUnit",
        "MasterId",
        "MaxHpAbility",
        "Moving",
        "MovingListener",
        "PathSeeker",
        "PlayerManaged",
        "Position",
        "PositionListener",
        "Projectile",
        "ProjectileRefract",
        "ProjectileSender",
        "ReflectRangeHitAbility",
        "Rotation",
        "RotationListener",
        "SceneBuffArea",
        "ShockDebuff",
        "SkillCast",
        "SpellCaster",
        "StackableBuff",
        "TargetFaction",
        "TargetPosition",
        "TeamCenter",
        "View",
        "ViewPrefab",
        "Walkable"
    };

    /// <summary>
    /// Types in the same index order, so componentTypes[i] is the class whose instances fill slot
    /// i; componentTypes[20] is HealthComponent, matching Health = 20 and componentNames[20].
    /// </summary>
    public static readonly System.Type[] componentTypes = {
        typeof(AttackBackSwingComponent),
        typeof(AttackCasterComponent),
        typeof(AttackCdComponent),
        typeof(AttackingComponent),
        typeof(AttackingListenerComponent),
        typeof(AwakenStarComponent),
        typeof(BattlefieldStateComponent),
        typeof(ConfigSoComponent),
        typeof(DashMoveComponent),
        typeof(DeadTroopComponent),
        typeof(DeadTroopRemasterComponent),
        typeof(DestroyedComponent),
        typeof(DyingComponent),
        typeof(DyingListenerComponent),
        typeof(FactionComponent),
        typeof(FactionListenerComponent),
        typeof(FireHurtBuffComponent),
        typeof(FrozenCasterAbilityComponent),
        typeof(FrozenDebuffComponent),
        typeof(GivenUpListComponent),
        typeof(HealthComponent),
        typeof(HealthListenerComponent),
        typeof(HealthMaxComponent),
        typeof(HealthMaxListenerComponent),
        typeof(HeroComponent),
        typeof(HeroListenerComponent),
        typeof(HeroMatchComponent),
        typeof(HeroPowerDirtyComponent),
        typeof(HitComponent),
        typeof(IdComponent),
        typeof(IdleComponent),
        typeof(IdleListenerComponent),
        typeof(InArmyPosComponent),
        typeof(InvincibleBuffComponent),
        typeof(LockedCountComponent),
        typeof(LockedCountToHealComponent),
        typeof(LockedMasterTargetComponent),
        typeof(LockedTargetUnitComponent),
        typeof(MasterIdComponent),
        typeof(MaxHpAbilityComponent),
        typeof(MovingComponent),
        typeof(MovingListenerComponent),
        typeof(PathSeekerComponent),
        typeof(PlayerManagedComponent),
        typeof(PositionComponent),
        typeof(PositionListenerComponent),
        typeof(ProjectileComponent),
        typeof(ProjectileRefractComponent),
        typeof(ProjectileSenderComponent),
        typeof(ReflectRangeHitAbilityComponent),
        typeof(RotationComponent),
        typeof(RotationListenerComponent),
        typeof(SceneBuffAreaComponent),
        typeof(ShockDebuffComponent),
        typeof(SkillCastComponent),
        typeof(SpellCasterComponent),
        typeof(StackableBuffComponent),
        typeof(TargetFactionComponent),
        typeof(TargetPositionComponent),
        typeof(TeamCenterComponent),
        typeof(ViewComponent),
        typeof(ViewPrefabComponent),
        typeof(WalkableComponent)
    };
}
