/*
 * Runs area skills placed in the scene: at each tick an area entity may hit, buff, summon at, push
 * back or play a sound around its position, as its SkillConfig selects. Execute decides per area
 * whether a tick is due and when the area is destroyed. ExecuteTick stores the area in static
 * fields and picks a circle or line range test, which the target queries then reuse. GetHero and
 * GetFactionTroopsAndHero both clear and refill the one static tmpCollection, so each caller loops
 * over it before the next query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bomb.Scripts.configs;
using Entitas;
using UnityEngine;

public class SceneBuffAreaComponent : IComponent
{
    public uint casterMasterId;
    public int faction;
    public List<float> precalcValues;
    public SkillConfig SkillConfig;
    public float radius;
    public Vector3 pos;
    public Vector3 pos2;
    public float beginTime;
    public float endTime;
    /// <summary>
    /// Starting at -1 makes the first tick due once now + 1 reaches tickInterval; with the default
    /// of 1, that means any now of 0 or more.
    /// </summary>
    public float lastTickTime = -1;
    /// <summary>
    /// A value of 0 or less makes the area one-shot: Execute ticks it once and destroys it in the
    /// same frame.
    /// </summary>
    public float tickInterval = 1f;
}

public class SceneBuffAreaSystem : IExecuteSystem
{
    /// <summary>
    /// Static result list shared by every query and every instance; each query overwrites it.
    /// </summary>
    private static List<GameEntity> tmpCollection = new List<GameEntity>();
    private readonly Contexts _contexts;
    private readonly GameContext _game;
    private static float _now;
    private static SceneBuffAreaComponent _area;
    private static float tmpAngle;
    private static float p2x;
    private static float p2y;
    private static float p3x;
    private static float p3y;
    private static float offsetX;
    private static float offsetZ;
    /// <summary>
    /// Chosen per tick in ExecuteTick and read by GetFactionTroopsAndHero; GetHero tests a circle
    /// from its own arguments instead.
    /// </summary>
    private static Func<Vector3, bool> IsInRangeFunc;

    public SceneBuffAreaSystem(Contexts contexts)
    {
        _contexts = contexts;
        _game = _contexts.game;
    }

    public void Execute()
    {
        var buffAreas = _contexts.game.GetGroup(GameMatcher.SceneBuffArea).GetEntities();
        _now = UIService.getInstance().time;
        foreach (var buffAreaEntity in buffAreas)
        {
            var buffArea = buffAreaEntity.sceneBuffArea;
            var elapse = _now - buffArea.lastTickTime;
            if (buffArea.tickInterval > 0)
            {
                if (elapse >= buffArea.tickInterval)
                {
                    ExecuteTick(buffArea);
                    // Rebuilt with _now as lastTickTime and all other fields carried over, which
                    // restarts the interval.
                    buffAreaEntity.ReplaceSceneBuffArea(
                        buffArea.casterMasterId, buffArea.faction, buffArea.precalcValues,
                        buffArea.SkillConfig, buffArea.radius, buffArea.pos, buffArea.pos2, buffArea.beginTime,
                        buffArea.endTime,
                        _now, buffArea.tickInterval);
                }

                // Checked after the tick, so a tick due at endTime still runs before the area is
                // destroyed.
                if (buffArea.endTime <= _now)
                {
                    buffAreaEntity.Destroy();
                }
            }
            else
            {
                ExecuteTick(buffArea);
                buffAreaEntity.Destroy();
            }
        }
    }

    /// <summary>
    /// A stackable buff becomes a new entity carrying buffConfig.value, which BuffSystem sums each
    /// frame, so repeat casts add up. Shock and invincible are replaced on the target instead, so a
    /// repeat cast resets their begin and end times rather than stacking.
    /// </summary>
    public static void AddBuffToUnit(BuffConfig buffConfig, GameEntity chosenTarget, GameContext gameContext, float now,
        float endTime, List<float> calcValues = null)
    {
        // 叠加型buff
        if (buffConfig.IsStackable())
        {
            gameContext.CreateEntity()
                .AddStackableBuff(buffConfig, chosenTarget.id.value, now, endTime, buffConfig.value);
            return;
        }

        // replace型 :-(
        switch (buffConfig.buffType)
        {
            case BuffTypes.Shock:
                chosenTarget.ReplaceShockDebuff(now, endTime);
                break;
            case BuffTypes.Invincible:
                chosenTarget.ReplaceInvincibleBuff(now, endTime);
                break;
            default:
                Debug.LogWarning("SceneBuffAreaSystem/84 意料之外对的buff");
                break;
        }
    }


    private void ExecuteTick(SceneBuffAreaComponent area)
    {
        _area = area;
        
        // Must be set before the GetFactionTroopsAndHero calls below, which read both _area and
        // IsInRangeFunc.
        if (area.SkillConfig.InfluenceTarget == SkillInfluenceTarget.LineArea)
        {
            IsInRangeFunc = IsInLineRange;
        }
        else
        {
            IsInRangeFunc = IsInCircleRange;
        }
        
        // hit
        if (area.SkillConfig.ShouldHit)
        {
            // A negative HitPercent targets the caster's side with a hit scaled from max health
            // and hitter id 0. For example, max health 200 at -0.1 gives -20. Otherwise enemies
            // take precalcValues[0], credited to the caster.
            var friendly = area.SkillConfig.HitPercent < 0 ? SkillFriendly.Caster : SkillFriendly.Enemy;
            var hiterId = area.SkillConfig.HitPercent < 0 ? 0 : area.casterMasterId;
            GetFactionTroopsAndHero(area.faction, friendly, area.pos, area.radius);
            foreach (var chosenEntity in tmpCollection)
            {
                if (area.SkillConfig.HitPercent < 0)
                {
                    DotsUtils.CreateHit(chosenEntity.healthMax.buffedValue * area.SkillConfig.HitPercent,
                        chosenEntity.id.value,
                        hiterId, HitType.Normal);
                }
                else
                {
                    DotsUtils.CreateHit(area.precalcValues[0], chosenEntity.id.value, hiterId, HitType.Normal);
                }
            }
        }

        /*
         *cast buff 
         */
        if (area.SkillConfig.ShouldCastBuff)
        {
            var buffConfig = area.SkillConfig.castBuff;
            // ArmyWithMaster collects heroes only, since BuffSystem spreads such a buff to their
            // slaves; ChosenUnit collects troops and heroes alike.
            if (buffConfig.BuffTarget == BuffTarget.ArmyWithMaster)
            {
                GetHero(area.faction, area.SkillConfig.buffFriendly, area.pos, area.radius);
            }
            else if (buffConfig.BuffTarget == BuffTarget.ChosenUnit)
            {
                GetFactionTroopsAndHero(area.faction, area.SkillConfig.buffFriendly, area.pos, area.radius);
            }

            // All receivers of this tick share one end time, now plus buffDuration.
            var endTime = _now + buffConfig.buffDuration;
            foreach (var entity in tmpCollection)
            {
                AddBuffToUnit(buffConfig, entity, _game, _now, endTime, null);

                // private effect
                if (buffConfig.EffectPrefabList.Count > 0)
                {
                    // Only the first prefab is used, and only on entities with a view, whose value
                    // is cast to TroopViewController.
                    GameObject effectPrefab = buffConfig.EffectPrefabList[0];

                    if (entity.hasView && effectPrefab)
                    {
                        ((TroopViewController)entity.view.value).AddEffect(effectPrefab, buffConfig.buffDuration);
                    }
                }
            }
        }


        /*
         * 召唤传送门
         */
        if (area.SkillConfig.ShouldCastSummonPortal)
        {
            for (int i = 0; i < area.SkillConfig.SummonNum; i++)
            {
                // One enqueue per summon, all at the area centre.
                SpawnTroopSystem.EnqueueSummon(area.pos);
            }
        }

        /*
         * dash move
         */
        if (area.SkillConfig.shouldReceiverDashMove)
        {
            GetFactionTroopsAndHero(area.faction, SkillFriendly.Enemy, area.pos, area.radius);
            foreach (var entity in tmpCollection)
            {
                // Pushes each enemy in range radius units directly away from pos2. An enemy at
                // (3,0,0), with pos2 at the origin and radius 2, goes to (5,0,0). An enemy
                // standing exactly on pos2 gets a zero direction and stays put. The move lasts
                // spellDuration minus spellCastDuration.
                var dir = entity.position.value - area.pos2;
                dir = dir.normalized;
                var to = entity.position.value + dir * area.radius;
                var from = entity.position.value;
                entity.ReplaceDashMove(from, to, _now, area.SkillConfig.spellDuration - area.SkillConfig.spellCastDuration);
            }
        }

        if (area.SkillConfig.tickSfx.Length > 0)
        {
            SfxService.AttackSfx(area.SkillConfig.tickSfx, area.pos);
        }
    }

    /// <summary>
    /// Tests a plain circle from pos and radius, not IsInRangeFunc. Enemy collects every non-dying
    /// hero of another faction in range. Caster stops at the first matching hero of the given
    /// faction, so it yields at most one.
    /// </summary>
    private void GetHero(int faction, SkillFriendly friendly, Vector3 pos, float radius)
    {
        tmpCollection.Clear();
        switch (friendly)
        {
            case SkillFriendly.Enemy:
                foreach (var hero in _game
                             .GetGroup(GameMatcher.AllOf(GameMatcher.Hero)
                                 .NoneOf(GameMatcher.Dying))
                             .GetEntities())
                {
                    if (hero.faction.value != faction)
                    {
                        if ((pos - hero.position.value).magnitude <= radius)
                        {
                            tmpCollection.Add(hero);
                        }
                    }
                }

                break;
            case SkillFriendly.Caster:
                foreach (var hero in _game
                             .GetGroup(GameMatcher.AllOf(GameMatcher.Hero)
                                 .NoneOf(GameMatcher.Dying))
                             .GetEntities())
                {
                    if (hero.faction.value == faction)
                    {
                        if ((pos - hero.position.value).magnitude <= radius)
                        {
                            tmpCollection.Add(hero);
                            break;
                        }
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Line area from pos to pos2 with half-width radius, on the x-z plane only. Both offsets are
    /// passed to PointUtil with the negated direction angle. The target counts when its rotated x
    /// lies from 0 to pos2's rotated x and its rotated y is strictly smaller than radius in size.
    /// </summary>
    private static bool IsInLineRange(Vector3 targetPos)
    {
        tmpAngle = Mathf.Atan2(_area.pos2.z - _area.pos.z, _area.pos2.x - _area.pos.x);
        offsetX = targetPos.x - _area.pos.x;
        offsetZ = targetPos.z - _area.pos.z;
        p3x = PointUtil.rotateOffsetX2(offsetX, offsetZ, -tmpAngle);
        p3y = PointUtil.rotateOffsetY2(offsetX, offsetZ, -tmpAngle);

        offsetX = _area.pos2.x - _area.pos.x;
        offsetZ = _area.pos2.z - _area.pos.z;
        p2x = PointUtil.rotateOffsetX2(offsetX, offsetZ, -tmpAngle);
        p2y = PointUtil.rotateOffsetY2(offsetX, offsetZ, -tmpAngle);

        return p3x <= p2x && 0f <= p3x && Mathf.Abs(p3y) < _area.radius;
    }

    private bool IsInCircleRange(Vector3 targetPos)
    {
        // Inclusive distance test, unlike the strict width test of the line area.
        return (_area.pos - targetPos).magnitude <= _area.radius;
    }

    /// <summary>
    /// Range is tested through IsInRangeFunc against _area, so the pos and radius arguments do not
    /// enter the test, and ExecuteTick must have set both first.
    /// </summary>
    private void GetFactionTroopsAndHero(int faction, SkillFriendly friendly,
        Vector3 pos, float radius)
    {
        tmpCollection.Clear();
        switch (friendly)
        {
            case SkillFriendly.Enemy:
                Action<GameEntity> action = (hero) =>
                {
                    if (IsInRangeFunc(hero.position.value))
                    {
                        tmpCollection.Add(hero);
                    }

                    // Slaves are checked on their own, so a slave in range is collected even when
                    // its hero is out of range. Slaves are not filtered by Dying.
                    var slaves = _game.GetEntitiesWithMasterId(hero.id.value)
                        .Where(slave => IsInRangeFunc(slave.position.value));
                    tmpCollection.AddRange(slaves);
                };
                foreach (var hero in _game
                             .GetGroup(GameMatcher.AllOf(GameMatcher.Hero)
                                 .NoneOf(GameMatcher.Dying))
                             .GetEntities())
                {
                    if (hero.faction.value != faction)
                    {
                        action.Invoke(hero);
                    }
                }

                break;
            case SkillFriendly.Caster:
                // The caster side takes every non-dying entity of this faction in range, not only
                // heroes and their slaves.
                foreach (var entity in _game
                             .GetEntitiesWithFaction(faction)
                             .Where(entity => !entity.isDying))
                {
                    if (IsInRangeFunc(entity.position.value))
                    {
                        tmpCollection.Add(entity);
                    }
                }

                break;
        }
    }
}
