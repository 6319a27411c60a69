/*
 * Provides one cached filter per component of the game entity type, plus static helpers that
 * combine filters over several components. Each property checks its private static field. On the
 * first read it builds an all-of matcher from that component's index in GameComponentsLookup,
 * attaches the shared component-name array, stores the matcher and returns it. Later reads return
 * the stored instance. Callers read these properties directly or pass them to the AllOf and AnyOf
 * helpers at the end of the class, so the lookup's index constants and its name array must stay in
 * step with the component set.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

#pragma warning disable 1591

/// <summary>
/// Declares only static members, so it is used through its properties and helper methods rather
/// than through instances. Every property follows the same lazy build-and-cache steps. Adding a
/// component therefore needs three things kept together: a new static field, a property whose null
/// check, build and assignment all name that field, and a matching index constant and name entry in
/// GameComponentsLookup.
/// </summary>
public sealed class GameMatcher {

    /// <summary>
    /// Backing caches for the properties below, one per component. Each starts null and is filled
    /// the first time its property is read. Nothing in this class sets them back to null, so a
    /// built matcher is reused for the rest of the run. There are 63 fields; if only Health and
    /// Position are ever read, the other 61 stay null and cost nothing.
    /// </summary>
    static Entitas.IMatcher<GameEntity> _matcherAttackBackSwing;
    static Entitas.IMatcher<GameEntity> _matcherAttackCaster;
    static Entitas.IMatcher<GameEntity> _matcherAttackCd;
    static Entitas.IMatcher<GameEntity> _matcherAttacking;
    static Entitas.IMatcher<GameEntity> _matcherAttackingListener;
    static Entitas.IMatcher<GameEntity> _matcherAwakenStar;
    static Entitas.IMatcher<GameEntity> _matcherBattlefieldState;
    static Entitas.IMatcher<GameEntity> _matcherConfigSo;
    static Entitas.IMatcher<GameEntity> _matcherDashMove;
    static Entitas.IMatcher<GameEntity> _matcherDeadTroop;
    static Entitas.IMatcher<GameEntity> _matcherDeadTroopRemaster;
    static Entitas.IMatcher<GameEntity> _matcherDestroyed;
    static Entitas.IMatcher<GameEntity> _matcherDying;
    static Entitas.IMatcher<GameEntity> _matcherDyingListener;
    static Entitas.IMatcher<GameEntity> _matcherFaction;
    static Entitas.IMatcher<GameEntity> _matcherFactionListener;
    static Entitas.IMatcher<GameEntity> _matcherFireHurtBuff;
    static Entitas.IMatcher<GameEntity> _matcherFrozenCasterAbility;
    static Entitas.IMatcher<GameEntity> _matcherFrozenDebuff;
    static Entitas.IMatcher<GameEntity> _matcherGivenUpList;
    static Entitas.IMatcher<GameEntity> _matcherHealth;
    static Entitas.IMatcher<GameEntity> _matcherHealthListener;
    static Entitas.IMatcher<GameEntity> _matcherHealthMax;
    static Entitas.IMatcher<GameEntity> _matcherHealthMaxListener;
    static Entitas.IMatcher<GameEntity> _matcherHero;
    static Entitas.IMatcher<GameEntity> _matcherHeroListener;
    static Entitas.IMatcher<GameEntity> _matcherHeroMatch;
    static Entitas.IMatcher<GameEntity> _matcherHeroPowerDirty;
    static Entitas.IMatcher<GameEntity> _matcherHit;
    static Entitas.IMatcher<GameEntity> _matcherId;
    static Entitas.IMatcher<GameEntity> _matcherIdle;
    static Entitas.IMatcher<GameEntity> _matcherIdleListener;
    static Entitas.IMatcher<GameEntity> _matcherInArmyPos;
    static Entitas.IMatcher<GameEntity> _matcherInvincibleBuff;
    static Entitas.IMatcher<GameEntity> _matcherLockedCount;
    static Entitas.IMatcher<GameEntity> _matcherLockedCountToHeal;
    static Entitas.IMatcher<GameEntity> _matcherLockedMasterTarget;
    static Entitas.IMatcher<GameEntity> _matcherLockedTargetUnit;
    static Entitas.IMatcher<GameEntity> _matcherMasterId;
    static Entitas.IMatcher<GameEntity> _matcherMaxHpAbility;
    static Entitas.IMatcher<GameEntity> _matcherMoving;
    static Entitas.IMatcher<GameEntity> _matcherMovingListener;
    static Entitas.IMatcher<GameEntity> _matcherPathSeeker;
    static Entitas.IMatcher<GameEntity> _matcherPlayerManaged;
    static Entitas.IMatcher<GameEntity> _matcherPosition;
    static Entitas.IMatcher<GameEntity> _matcherPositionListener;
    static Entitas.IMatcher<GameEntity> _matcherProjectile;
    static Entitas.IMatcher<GameEntity> _matcherProjectileRefract;
    static Entitas.IMatcher<GameEntity> _matcherProjectileSender;
    static Entitas.IMatcher<GameEntity> _matcherReflectRangeHitAbility;
    static Entitas.IMatcher<GameEntity> _matcherRotation;
    static Entitas.IMatcher<GameEntity> _matcherRotationListener;
    static Entitas.IMatcher<GameEntity> _matcherSceneBuffArea;
    static Entitas.IMatcher<GameEntity> _matcherShockDebuff;
    static Entitas.IMatcher<GameEntity> _matcherSkillCast;
    static Entitas.IMatcher<GameEntity> _matcherSpellCaster;
    static Entitas.IMatcher<GameEntity> _matcherStackableBuff;
    static Entitas.IMatcher<GameEntity> _matcherTargetFaction;
    static Entitas.IMatcher<GameEntity> _matcherTargetPosition;
    static Entitas.IMatcher<GameEntity> _matcherTeamCenter;
    static Entitas.IMatcher<GameEntity> _matcherView;
    static Entitas.IMatcher<GameEntity> _matcherViewPrefab;
    static Entitas.IMatcher<GameEntity> _matcherWalkable;

    /// <summary>
    /// Returns the filter that accepts any entity holding the AttackBackSwing component, whatever
    /// else it holds. The return type is the bare IMatcher interface, so callers cannot chain AnyOf
    /// or NoneOf on it. To narrow it, pass it to the AllOf or AnyOf helpers at the end of the
    /// class.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> AttackBackSwing {
        get {
            // The first read finds the field null and builds the matcher; every later read skips
            // straight to the return. Trace: the first call builds matcher A and stores it, and
            // the second call returns A again, so two reads compare equal even by reference.
            if (_matcherAttackBackSwing == null) {
                // Matcher.AllOf returns the IAllOfMatcher interface. The cast to the concrete
                // Matcher class is what exposes the componentNames field set on the next line.
                // Passing a single index makes this a one-component matcher, so an entity matches
                // exactly when it has that component.
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.AttackBackSwing);
                // Attaches the shared name table so the matcher's text form can show component
                // names instead of bare integer indices, which helps when inspecting groups.
                // Arrays are assigned by reference, so every cached matcher points at the same
                // GameComponentsLookup.componentNames array. Its order must follow the index
                // constants.
                matcher.componentNames = GameComponentsLookup.componentNames;
                // Storing the built matcher is what makes later reads cheap. Without this line
                // every read would allocate a new matcher and repeat the setup.
                _matcherAttackBackSwing = matcher;
            }

            // Returns the same instance on every call after the first. Entitas matchers compare by
            // their component indices, so a freshly built matcher over the same index would count
            // as equal where matchers act as group keys. Caching only avoids rebuilding it.
            return _matcherAttackBackSwing;
        }
    }

    /// <summary>
    /// Uses the same build-and-cache steps, keyed on the AttackCaster index. The null check, the
    /// AllOf argument and the assignment must all refer to AttackCaster. A copy that checked one
    /// field but assigned another would rebuild on every read or hand back a matcher for the wrong
    /// component.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> AttackCaster {
        get {
            if (_matcherAttackCaster == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.AttackCaster);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherAttackCaster = matcher;
            }

            return _matcherAttackCaster;
        }
    }

    /// <summary>
    /// This cast cannot fail for a matcher produced by Matcher.AllOf, because that factory creates
    /// a Matcher instance. Were it ever given another implementation, the first read would throw
    /// InvalidCastException instead of returning.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> AttackCd {
        get {
            if (_matcherAttackCd == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.AttackCd);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherAttackCd = matcher;
            }

            return _matcherAttackCd;
        }
    }

    /// <summary>
    /// Example of use: GameMatcher.AllOf(GameMatcher.Attacking, GameMatcher.Position) yields one
    /// matcher requiring both components. It is built from the indices held by these two cached
    /// single-component matchers.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Attacking {
        get {
            if (_matcherAttacking == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Attacking);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherAttacking = matcher;
            }

            return _matcherAttacking;
        }
    }

    public static Entitas.IMatcher<GameEntity> AttackingListener {
        get {
            if (_matcherAttackingListener == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.AttackingListener);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherAttackingListener = matcher;
            }

            return _matcherAttackingListener;
        }
    }

    public static Entitas.IMatcher<GameEntity> AwakenStar {
        get {
            if (_matcherAwakenStar == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.AwakenStar);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherAwakenStar = matcher;
            }

            return _matcherAwakenStar;
        }
    }

    public static Entitas.IMatcher<GameEntity> BattlefieldState {
        get {
            if (_matcherBattlefieldState == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BattlefieldState);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBattlefieldState = matcher;
            }

            return _matcherBattlefieldState;
        }
    }

    /// <summary>
    /// Like every property here, this matcher tests only whether the component is present. It does
    /// not read the component's values, so entities that differ only in those values match alike.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> ConfigSo {
        get {
            if (_matcherConfigSo == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ConfigSo);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherConfigSo = matcher;
            }

            return _matcherConfigSo;
        }
    }

    public static Entitas.IMatcher<GameEntity> DashMove {
        get {
            if (_matcherDashMove == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.DashMove);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDashMove = matcher;
            }

            return _matcherDashMove;
        }
    }

    public static Entitas.IMatcher<GameEntity> DeadTroop {
        get {
            if (_matcherDeadTroop == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.DeadTroop);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDeadTroop = matcher;
            }

            return _matcherDeadTroop;
        }
    }

    /// <summary>
    /// Has its own field, separate from the DeadTroop cache. Reading one of the two properties
    /// never builds or touches the other's matcher.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> DeadTroopRemaster {
        get {
            if (_matcherDeadTroopRemaster == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.DeadTroopRemaster);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDeadTroopRemaster = matcher;
            }

            return _matcherDeadTroopRemaster;
        }
    }

    /// <summary>
    /// Matching is by presence only, so an entity stops satisfying this matcher as soon as the
    /// component is removed from it. Groups that a context builds from the matcher follow such adds
    /// and removals.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Destroyed {
        get {
            if (_matcherDestroyed == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Destroyed);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDestroyed = matcher;
            }

            return _matcherDestroyed;
        }
    }

    public static Entitas.IMatcher<GameEntity> Dying {
        get {
            if (_matcherDying == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Dying);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDying = matcher;
            }

            return _matcherDying;
        }
    }

    /// <summary>
    /// Dying and DyingListener use distinct component indices. This matcher therefore rejects an
    /// entity that holds only Dying, and the Dying matcher rejects one that holds only
    /// DyingListener.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> DyingListener {
        get {
            if (_matcherDyingListener == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.DyingListener);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDyingListener = matcher;
            }

            return _matcherDyingListener;
        }
    }

    public static Entitas.IMatcher<GameEntity> Faction {
        get {
            if (_matcherFaction == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Faction);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherFaction = matcher;
            }

            return _matcherFaction;
        }
    }

    public static Entitas.IMatcher<GameEntity> FactionListener {
        get {
            if (_matcherFactionListener == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.FactionListener);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherFactionListener = matcher;
            }

            return _matcherFactionListener;
        }
    }

    public static Entitas.IMatcher<GameEntity> FireHurtBuff {
        get {
            if (_matcherFireHurtBuff == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.FireHurtBuff);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherFireHurtBuff = matcher;
            }

            return _matcherFireHurtBuff;
        }
    }

    public static Entitas.IMatcher<GameEntity> FrozenCasterAbility {
        get {
            if (_matcherFrozenCasterAbility == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.FrozenCasterAbility);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherFrozenCasterAbility = matcher;
            }

            return _matcherFrozenCasterAbility;
        }
    }

    public static Entitas.IMatcher<GameEntity> FrozenDebuff {
        get {
            if (_matcherFrozenDebuff == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.FrozenDebuff);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherFrozenDebuff = matcher;
            }

            return _matcherFrozenDebuff;
        }
    }

    public static Entitas.IMatcher<GameEntity> GivenUpList {
        get {
            if (_matcherGivenUpList == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.GivenUpList);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGivenUpList = matcher;
            }

            return _matcherGivenUpList;
        }
    }

    /// <summary>
    /// The index passed to AllOf is GameComponentsLookup.Health. If that constant and the entry at
    /// the same position in componentNames ever disagreed, filtering would still follow the index,
    /// but the matcher would print the wrong name.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Health {
        get {
            if (_matcherHealth == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Health);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherHealth = matcher;
            }

            return _matcherHealth;
        }
    }

    public static Entitas.IMatcher<GameEntity> HealthListener {
        get {
            if (_matcherHealthListener == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.HealthListener);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherHealthListener = matcher;
            }

            return _matcherHealthListener;
        }
    }

    /// <summary>
    /// Health and HealthMax are separate components with separate caches. To require both on one
    /// entity, combine them as AllOf(GameMatcher.Health, GameMatcher.HealthMax) rather than relying
    /// on either property alone.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> HealthMax {
        get {
            if (_matcherHealthMax == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.HealthMax);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherHealthMax = matcher;
            }

            return _matcherHealthMax;
        }
    }

    public static Entitas.IMatcher<GameEntity> HealthMaxListener {
        get {
            if (_matcherHealthMaxListener == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.HealthMaxListener);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherHealthMaxListener = matcher;
            }

            return _matcherHealthMaxListener;
        }
    }

    public static Entitas.IMatcher<GameEntity> Hero {
        get {
            if (_matcherHero == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Hero);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherHero = matcher;
            }

            return _matcherHero;
        }
    }

    public static Entitas.IMatcher<GameEntity> HeroListener {
        get {
            if (_matcherHeroListener == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.HeroListener);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherHeroListener = matcher;
            }

            return _matcherHeroListener;
        }
    }

    public static Entitas.IMatcher<GameEntity> HeroMatch {
        get {
            if (_matcherHeroMatch == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.HeroMatch);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherHeroMatch = matcher;
            }

            return _matcherHeroMatch;
        }
    }

    public static Entitas.IMatcher<GameEntity> HeroPowerDirty {
        get {
            if (_matcherHeroPowerDirty == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.HeroPowerDirty);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherHeroPowerDirty = matcher;
            }

            return _matcherHeroPowerDirty;
        }
    }

    public static Entitas.IMatcher<GameEntity> Hit {
        get {
            if (_matcherHit == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Hit);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherHit = matcher;
            }

            return _matcherHit;
        }
    }

    public static Entitas.IMatcher<GameEntity> Id {
        get {
            if (_matcherId == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Id);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherId = matcher;
            }

            return _matcherId;
        }
    }

    public static Entitas.IMatcher<GameEntity> Idle {
        get {
            if (_matcherIdle == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Idle);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherIdle = matcher;
            }

            return _matcherIdle;
        }
    }

    public static Entitas.IMatcher<GameEntity> IdleListener {
        get {
            if (_matcherIdleListener == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.IdleListener);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherIdleListener = matcher;
            }

            return _matcherIdleListener;
        }
    }

    public static Entitas.IMatcher<GameEntity> InArmyPos {
        get {
            if (_matcherInArmyPos == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.InArmyPos);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherInArmyPos = matcher;
            }

            return _matcherInArmyPos;
        }
    }

    public static Entitas.IMatcher<GameEntity> InvincibleBuff {
        get {
            if (_matcherInvincibleBuff == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.InvincibleBuff);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherInvincibleBuff = matcher;
            }

            return _matcherInvincibleBuff;
        }
    }

    public static Entitas.IMatcher<GameEntity> LockedCount {
        get {
            if (_matcherLockedCount == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.LockedCount);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherLockedCount = matcher;
            }

            return _matcherLockedCount;
        }
    }

    public static Entitas.IMatcher<GameEntity> LockedCountToHeal {
        get {
            if (_matcherLockedCountToHeal == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.LockedCountToHeal);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherLockedCountToHeal = matcher;
            }

            return _matcherLockedCountToHeal;
        }
    }

    public static Entitas.IMatcher<GameEntity> LockedMasterTarget {
        get {
            if (_matcherLockedMasterTarget == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.LockedMasterTarget);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherLockedMasterTarget = matcher;
            }

            return _matcherLockedMasterTarget;
        }
    }

    public static Entitas.IMatcher<GameEntity> LockedTargetUnit {
        get {
            if (_matcherLockedTargetUnit == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.LockedTargetUnit);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherLockedTargetUnit = matcher;
            }

            return _matcherLockedTargetUnit;
        }
    }

    public static Entitas.IMatcher<GameEntity> MasterId {
        get {
            if (_matcherMasterId == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.MasterId);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherMasterId = matcher;
            }

            return _matcherMasterId;
        }
    }

    public static Entitas.IMatcher<GameEntity> MaxHpAbility {
        get {
            if (_matcherMaxHpAbility == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.MaxHpAbility);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherMaxHpAbility = matcher;
            }

            return _matcherMaxHpAbility;
        }
    }

    /// <summary>
    /// Reading this property changes no entity or context. It only builds or returns a filter, and
    /// the matcher's Matches method later tests a single entity, returning true when that entity
    /// has the Moving component.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Moving {
        get {
            if (_matcherMoving == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Moving);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherMoving = matcher;
            }

            return _matcherMoving;
        }
    }

    public static Entitas.IMatcher<GameEntity> MovingListener {
        get {
            if (_matcherMovingListener == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.MovingListener);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherMovingListener = matcher;
            }

            return _matcherMovingListener;
        }
    }

    public static Entitas.IMatcher<GameEntity> PathSeeker {
        get {
            if (_matcherPathSeeker == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PathSeeker);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPathSeeker = matcher;
            }

            return _matcherPathSeeker;
        }
    }

    public static Entitas.IMatcher<GameEntity> PlayerManaged {
        get {
            if (_matcherPlayerManaged == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PlayerManaged);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPlayerManaged = matcher;
            }

            return _matcherPlayerManaged;
        }
    }

    /// <summary>
    /// After the first read allocates the matcher, each further read costs only a null check and a
    /// return. Code that runs every frame can therefore read these properties repeatedly without
    /// keeping its own copy.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Position {
        get {
            if (_matcherPosition == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Position);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPosition = matcher;
            }

            return _matcherPosition;
        }
    }

    public static Entitas.IMatcher<GameEntity> PositionListener {
        get {
            if (_matcherPositionListener == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PositionListener);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPositionListener = matcher;
            }

            return _matcherPositionListener;
        }
    }

    public static Entitas.IMatcher<GameEntity> Projectile {
        get {
            if (_matcherProjectile == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Projectile);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherProjectile = matcher;
            }

            return _matcherProjectile;
        }
    }

    public static Entitas.IMatcher<GameEntity> ProjectileRefract {
        get {
            if (_matcherProjectileRefract == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ProjectileRefract);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherProjectileRefract = matcher;
            }

            return _matcherProjectileRefract;
        }
    }

    public static Entitas.IMatcher<GameEntity> ProjectileSender {
        get {
            if (_matcherProjectileSender == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ProjectileSender);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherProjectileSender = matcher;
            }

            return _matcherProjectileSender;
        }
    }

    public static Entitas.IMatcher<GameEntity> ReflectRangeHitAbility {
        get {
            if (_matcherReflectRangeHitAbility == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ReflectRangeHitAbility);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherReflectRangeHitAbility = matcher;
            }

            return _matcherReflectRangeHitAbility;
        }
    }

    public static Entitas.IMatcher<GameEntity> Rotation {
        get {
            if (_matcherRotation == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Rotation);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRotation = matcher;
            }

            return _matcherRotation;
        }
    }

    public static Entitas.IMatcher<GameEntity> RotationListener {
        get {
            if (_matcherRotationListener == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.RotationListener);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRotationListener = matcher;
            }

            return _matcherRotationListener;
        }
    }

    public static Entitas.IMatcher<GameEntity> SceneBuffArea {
        get {
            if (_matcherSceneBuffArea == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.SceneBuffArea);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSceneBuffArea = matcher;
            }

            return _matcherSceneBuffArea;
        }
    }

    public static Entitas.IMatcher<GameEntity> ShockDebuff {
        get {
            if (_matcherShockDebuff == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ShockDebuff);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherShockDebuff = matcher;
            }

            return _matcherShockDebuff;
        }
    }

    public static Entitas.IMatcher<GameEntity> SkillCast {
        get {
            if (_matcherSkillCast == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.SkillCast);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSkillCast = matcher;
            }

            return _matcherSkillCast;
        }
    }

    public static Entitas.IMatcher<GameEntity> SpellCaster {
        get {
            if (_matcherSpellCaster == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.SpellCaster);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSpellCaster = matcher;
            }

            return _matcherSpellCaster;
        }
    }

    public static Entitas.IMatcher<GameEntity> StackableBuff {
        get {
            if (_matcherStackableBuff == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.StackableBuff);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherStackableBuff = matcher;
            }

            return _matcherStackableBuff;
        }
    }

    public static Entitas.IMatcher<GameEntity> TargetFaction {
        get {
            if (_matcherTargetFaction == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.TargetFaction);
                // TargetFaction has its own index and cache, distinct from Faction. This filter
                // looks only for TargetFaction, so an entity carrying just Faction is not matched.
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTargetFaction = matcher;
            }

            return _matcherTargetFaction;
        }
    }

    public static Entitas.IMatcher<GameEntity> TargetPosition {
        get {
            if (_matcherTargetPosition == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.TargetPosition);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTargetPosition = matcher;
            }

            return _matcherTargetPosition;
        }
    }

    public static Entitas.IMatcher<GameEntity> TeamCenter {
        get {
            if (_matcherTeamCenter == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.TeamCenter);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTeamCenter = matcher;
            }

            return _matcherTeamCenter;
        }
    }

    /// <summary>
    /// The field is typed as the interface, so code reading the cache cannot reach componentNames
    /// without casting again. The name table is set only here, while the matcher is being built.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> View {
        get {
            if (_matcherView == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.View);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherView = matcher;
            }

            return _matcherView;
        }
    }

    public static Entitas.IMatcher<GameEntity> ViewPrefab {
        get {
            if (_matcherViewPrefab == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ViewPrefab);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherViewPrefab = matcher;
            }

            return _matcherViewPrefab;
        }
    }

    /// <summary>
    /// Last single-component matcher. Properties follow the same alphabetical order as the field
    /// list, which makes it easy to check that each field has exactly one property and each
    /// property its own field.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Walkable {
        get {
            if (_matcherWalkable == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Walkable);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherWalkable = matcher;
            }

            return _matcherWalkable;
        }
    }

    /// <summary>
    /// Builds a new, uncached matcher requiring every listed component index. Nothing here attaches
    /// componentNames, so unlike the properties above its text form shows raw indices. For example,
    /// AllOf(GameComponentsLookup.Position, GameComponentsLookup.View) accepts only entities
    /// holding both. The result can be narrowed further with AnyOf or NoneOf.
    /// </summary>
    public static Entitas.IAllOfMatcher<GameEntity> AllOf(params int[] indices) {
        // Each call allocates a fresh matcher, so callers that need the same combination
        // repeatedly should keep the result themselves.
        return Entitas.Matcher<GameEntity>.AllOf(indices);
    }

    /// <summary>
    /// Combines already-built matchers, typically the cached properties above, into one that
    /// requires all of their components. For example, AllOf(GameMatcher.Hero, GameMatcher.Health)
    /// accepts an entity with both Hero and Health and rejects one with only Health. A new matcher
    /// is returned on each call and is not stored in any field here.
    /// </summary>
    public static Entitas.IAllOfMatcher<GameEntity> AllOf(params Entitas.IMatcher<GameEntity>[] matchers) {
        return Entitas.Matcher<GameEntity>.AllOf(matchers);
    }

    /// <summary>
    /// Builds a matcher that accepts an entity holding at least one of the listed indices. For
    /// example, AnyOf(GameComponentsLookup.FrozenDebuff, GameComponentsLookup.ShockDebuff) accepts
    /// an entity with either component or both, and rejects one with neither. The returned
    /// IAnyOfMatcher can still be narrowed with NoneOf.
    /// </summary>
    public static Entitas.IAnyOfMatcher<GameEntity> AnyOf(params int[] indices) {
        return Entitas.Matcher<GameEntity>.AnyOf(indices);
    }

    /// <summary>
    /// Matcher-based form of AnyOf that takes the single-component properties above instead of raw
    /// indices, for example AnyOf(GameMatcher.Moving, GameMatcher.DashMove). Like the other
    /// helpers, it neither reads nor fills the cache fields, so it allocates a new matcher on each
    /// call.
    /// </summary>
    public static Entitas.IAnyOfMatcher<GameEntity> AnyOf(params Entitas.IMatcher<GameEntity>[] matchers) {
        return Entitas.Matcher<GameEntity>.AnyOf(matchers);
    }
}

#pragma warning restore 1591
