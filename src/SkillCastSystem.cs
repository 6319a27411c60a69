/*
 * Resolves each SkillCast entity once and then destroys it. Kill skills go to CastKill. Other
 * skills pick a caster and target by ChooseTarget and a cast position by ChoosePos, then apply a
 * hit, projectile, buff or scene buff area by InfluenceTarget; particle effects are queued on the
 * main thread through Loom. The Choose methods talk through static fields: ChooseFromHero must run
 * first to set _caster and _casterHeroId, and ChooseTargetHero must run before
 * ChooseTargetRandomEnemyTroop, which reads _toHeroId and _toHero.
 */
using System.Collections.Generic;
using System.Linq;
using Bomb.Scripts.configs;
using DG.Tweening;
using Entitas;
using PathologicalGames;
using UnityEngine;
using utils;

public class SkillCastSystem : ReactiveSystem<GameEntity>
{
    private readonly Contexts _contexts;
    private readonly GameContext _game;

    public SkillCastSystem(Contexts contexts) : base(contexts.game)
    {
        _contexts = contexts;
        _game = _contexts.game;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        // Collects entities when SkillCast is added, such as the cast entities AttackSystem
        // creates.
        return context.CreateCollector(GameMatcher.SkillCast);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasSkillCast;
    }

    private static float now;

    protected override void Execute(List<GameEntity> entities)
    {
        now = UIService.getInstance().time;
        foreach (var gameEntity in entities)
        {
            var skillConfig = gameEntity.skillCast.SkillConfig;

            // Kill skills follow their own path, and CastKill destroys the entity itself, hence
            // the continue.
            if (skillConfig.ShouldKill)
            {
                CastKill(gameEntity, skillConfig);
                continue;
            }

            // 选中目标
            var chosen = false;
            // Each && chain stops at the first chooser that fails, leaving chosen false. A
            // ChooseTarget value not handled here also leaves it false, so the cast only destroys
            // its entity.
            if (skillConfig.ChooseTarget == SkillChooseTarget.EnemyHero)
            {
                chosen = ChooseFromHero(gameEntity.skillCast) && ChooseTargetHero(gameEntity.skillCast);
                _chosenTarget = _toHero;
            }
            else if (skillConfig.ChooseTarget == SkillChooseTarget.RandomEnemyTroop)
            {
                // Here _chosenTarget is set inside ChooseTargetRandomEnemyTroop: the first troop
                // of the target hero, or the hero itself when it has none.
                chosen = ChooseFromHero(gameEntity.skillCast) && ChooseTargetHero(gameEntity.skillCast) &&
                         ChooseTargetRandomEnemyTroop(gameEntity.skillCast);
            }
            else if (skillConfig.ChooseTarget == SkillChooseTarget.SelfCaster)
            {
                chosen = ChooseFromHero(gameEntity.skillCast);
                _chosenTarget = _caster;
            }
            else if (skillConfig.ChooseTarget == SkillChooseTarget.LockedTarget)
            {
                chosen = ChooseFromHero(gameEntity.skillCast) && ChooseLockedTarget(gameEntity.skillCast);
                _chosenTarget = _toHero;
            }

            if (chosen)
            {
                // 选择具体施法位置
                _chosenPos = _chosenTarget.position.value;
                // Without a ChoosePos override, the cast position stays at the target's position.
                // RandomPosInRadius offsets it by Vector2.right rotated through a random angle in
                // [-π, π] using PointUtil.
                if (skillConfig.ChoosePos == SkillChoosePos.RandomPosInRadius)
                {
                    _chosenPos = _chosenTarget.position.value;
                    var offsetDir = Vector2.right;
                    var angleRandom = ThreadSafeRandom.Range(-Mathf.PI, Mathf.PI);
                    _chosenPos.x += PointUtil.rotateOffsetX2(offsetDir.x, offsetDir.y, angleRandom);
                    _chosenPos.z += PointUtil.rotateOffsetY2(offsetDir.x, offsetDir.y, angleRandom);
                }
                else if (skillConfig.ChoosePos == SkillChoosePos.InFront)
                {
                    // InFront keeps _chosenPos2 on the target and moves _chosenPos by (0,
                    // -lineRange), rotated through the target's yaw converted from degrees to
                    // radians. Both points are passed on to CastBuffArea.
                    _chosenPos = _chosenTarget.position.value;
                    _chosenPos2 = _chosenTarget.position.value;
                    var offsetDir = Vector2.down * skillConfig.lineRange;
                    var myRotation = _chosenTarget.rotation.value.eulerAngles.y * Mathf.Deg2Rad;
                    _chosenPos.x += PointUtil.rotateOffsetX2(offsetDir.x, offsetDir.y, myRotation);
                    _chosenPos.z += PointUtil.rotateOffsetY2(offsetDir.x, offsetDir.y, myRotation);
                }


                // 根据影响对象，结算效果
                if (skillConfig.InfluenceTarget == SkillInfluenceTarget.Unit)
                {
                    // 单个目标 
                    if (skillConfig.ShouldHit)
                    {
                        // 计算伤害
                        float targetDamage;
                        // A negative HitPercent scales the target's buffed max health instead:
                        // -0.2 against 500 gives -100. Otherwise caster HitDamage 40 with
                        // HitPercent 1.5 gives 60.
                        if (skillConfig.HitPercent < 0)
                        {
                            targetDamage = _chosenTarget.healthMax.buffedValue * skillConfig.HitPercent;
                        }
                        else
                        {
                            targetDamage = _caster.attackCaster.HitDamage * skillConfig.HitPercent;
                        }

                        // Without a projectile, the damage is applied at once as a hit owned by
                        // the caster's hero.
                        if (skillConfig.projectile == null)
                        {
                            DotsUtils.CreateHit(targetDamage, _chosenTarget.id.value, _casterHeroId,
                                skillConfig.hitType);
                        }
                        else
                        {
                            // 发射投射物
                            var senderPos = _caster.position.value;
                            // Launch point, flight time and apex height follow the same rules as
                            // AttackSystem.CastingAttack, but use the skill's projectile and the
                            // computed skill damage.
                            if (_caster.hasView)
                            {
                                var senderRotation = _caster.rotation.value;
                                var missileSenderPos = ((TroopViewController) _caster.view.value).missileSenderPos;
                                senderPos += senderRotation * missileSenderPos;
                            }
                            else
                            {
                                senderPos.y += 1f;
                            }

                            var flyTime = 1f;
                            var targetPosition = _chosenTarget.position.value;
                            var dist = (targetPosition - _caster.position.value).magnitude;
                            flyTime = dist / skillConfig.projectile.speed;
                            var targetHeight = Mathf.Clamp(dist * 0.2f, senderPos.y, 5f);
                            var explodeAreaRadius = skillConfig.projectile.explodeRadius;
                            var compactOnFloor = skillConfig.projectile.compactOnFloor;
                            var desiredRotation =
                                Quaternion.LookRotation(new Vector3(targetPosition.x, targetHeight,
                                    targetPosition.z) - senderPos);
                            // The projectile is given the caster's locked target id, while the
                            // landing position and faction come from _chosenTarget.
                            DotsUtils.CastProjectile(
                                _caster.lockedTargetUnit.TargetId,
                                now,
                                skillConfig.projectile.assetPrefab, senderPos, flyTime, targetHeight,
                                targetDamage, explodeAreaRadius,
                                _casterId, _casterHeroId, compactOnFloor,
                                targetPosition, desiredRotation, _chosenTarget.faction.value,
                                skillConfig.projectile.refractTimes);
                        }
                    }

                    if (skillConfig.ShouldCastBuff)
                    {
                        // 施加buff
                        var buffConfig = skillConfig.castBuff;
                        var buffDuration = buffConfig.buffDuration;
                        var precalcValueList = new List<float>();
                        if (buffConfig.buffType == BuffTypes.FireHurt)
                        {
                            // 灼烧伤害计算
                            var tickDamage = _caster.attackCaster.HitDamage * buffConfig.value;
                            // Damage per tick is caster HitDamage times the buff value, e.g. 50 ×
                            // 0.1 = 5. Replace overwrites any fire buff already on the target
                            // rather than adding a second one.
                            _chosenTarget.ReplaceFireHurtBuff(buffConfig.tickInterval,
                                0, now + buffDuration, tickDamage, _casterHeroId);
                        }
                        else
                        {
                            // Other buff types go through SceneBuffAreaSystem.AddBuffToUnit with
                            // an empty precalculated value list, ending at now plus buffDuration.
                            SceneBuffAreaSystem.AddBuffToUnit(buffConfig, _chosenTarget, _game, now, now + buffDuration,
                                precalcValueList);
                        }

                        // Only the first effect prefab is shown, attached to the target's view for
                        // the buff duration. The prefab test also rejects a destroyed Unity
                        // object.
                        if (buffConfig.EffectPrefabList.Count > 0)
                        {
                            var effectPrefab = buffConfig.EffectPrefabList[0];
                            if (_chosenTarget.hasView && effectPrefab)
                            {
                                ((TroopViewController) _chosenTarget.view.value).AddEffect(effectPrefab,
                                    buffDuration);
                            }
                        }
                    }
                }
                else if (skillConfig.InfluenceTarget == SkillInfluenceTarget.CircleArea)
                {
                    // 范围内目标
                    var precalcValueList = new List<float>();
                    // The area gets one precalculated damage value only for a hit with a
                    // non-negative HitPercent: HitDamage 50 and HitPercent 0.8 give [40].
                    // Otherwise the list stays empty.
                    if (skillConfig.ShouldHit && skillConfig.HitPercent >= 0)
                    {
                        precalcValueList.Add(_caster.attackCaster.HitDamage * skillConfig.HitPercent);
                    }

                    CastBuffArea(skillConfig, precalcValueList);
                }
                else if (skillConfig.InfluenceTarget == SkillInfluenceTarget.LineArea)
                {
                    // 线型范围内目标
                    var precalcValueList = new List<float>();
                    if (skillConfig.ShouldHit && skillConfig.HitPercent >= 0)
                    {
                        precalcValueList.Add(_caster.attackCaster.HitDamage * skillConfig.HitPercent);
                    }

                    if (skillConfig.shouldCasterDashMove)
                    {
                        // The dash lasts spellDuration minus spellCastDuration, e.g. 1.0 - 0.3 =
                        // 0.7 s, and moves the caster from its position to _chosenPos.
                        // DashMoveSystem then drives it.
                        _caster.ReplaceDashMove(_caster.position.value, _chosenPos, now,
                            -skillConfig.spellCastDuration + skillConfig.spellDuration);
                    }

                    CastBuffArea(skillConfig, precalcValueList);
                }


                // 应用表现打击效果
                if (skillConfig.EffectPrefabList.Count > 0)
                {
                    // Visual effects use only the first prefab and are spawned from inside
                    // Loom.InvokeMain callbacks.
                    var effectPrefab = skillConfig.EffectPrefabList[0];
                    if (skillConfig.InfluenceTarget == SkillInfluenceTarget.Unit)
                    {
                        // 单体目标
                        Loom.InvokeMain(() => { CastInstantEffect(effectPrefab, _chosenPos); });
                    }
                    else if (skillConfig.InfluenceTarget == SkillInfluenceTarget.CircleArea)
                    {
                        var effectDuration = skillConfig.areaBuffDuration;
                        // Effects with no positive areaBuffDuration fall back to 1.5 s on screen.
                        if (effectDuration <= 0)
                        {
                            effectDuration = 1.5f;
                        }

                        // Scaling uses the diameter, so areaRadius 3 gives an XZ scale of 6;
                        // otherwise the prefab keeps its own size.
                        if (skillConfig.shouldScaleEffectRadius)
                        {
                            //范围
                            var effScale = skillConfig.areaRadius * 2;
                            Loom.InvokeMain(() =>
                                CastAreaEffect(effectPrefab, _chosenPos, effScale, effectDuration));
                        }
                        else
                        {
                            Loom.InvokeMain(() => { CastInstantEffect(effectPrefab, _chosenPos, effectDuration); });
                        }
                    }
                    else if (skillConfig.InfluenceTarget == SkillInfluenceTarget.LineArea)
                    {
                        var effectDuration = skillConfig.areaBuffDuration;
                        if (effectDuration <= 0)
                        {
                            effectDuration = 1.5f;
                        }

                        Loom.InvokeMain(() => { CastInstantEffect(effectPrefab, _chosenPos, effectDuration); });
                    }
                }
            }

            // Every non-kill cast entity is destroyed after one pass, whether or not a target was
            // found.
            gameEntity.Destroy();
        }
    }

    private void CastKill(GameEntity gameEntity, SkillConfig skillConfig)
    {
        if (skillConfig.ShouldKill && ChooseFromHero(gameEntity.skillCast) && ChooseTargetHero(gameEntity.skillCast))
        {
            // Takes up to KillNum troops of the target hero within KillRange of the caster, and
            // hits each for its full buffed max health.
            var troopCandidates = ChooseTargetRandomEnemyTroops(gameEntity.skillCast, skillConfig.KillRange,
                skillConfig.KillNum);
            if (troopCandidates.Count > 0)
            {
                foreach (var troop in troopCandidates)
                {
                    DotsUtils.CreateHit(troop.healthMax.buffedValue, troop.id.value, _casterHeroId,
                        skillConfig.hitType);
                    if (skillConfig.EffectPrefabList.Count > 0 && troop.hasPosition)
                    {
                        var effectPrefab = skillConfig.EffectPrefabList[0];
                        var pos = troop.position.value;
                        // The position is copied to a local, so each queued effect uses its own
                        // troop's position.
                        Loom.InvokeMain(() => { CastInstantEffect(effectPrefab, pos); });
                    }
                }
            }
            else
            {
                // The alert is shown when no candidate is in range; the entity is still destroyed
                // below.
                UIService.getInstance().ShowAlert("目标不在攻击范围内");
            }
        }


        gameEntity.Destroy();
    }

    private void CastBuffArea(SkillConfig skillConfig, List<float> precalcValues)
    {
        // Creates a scene buff area entity owned by the caster's hero and faction. It is active
        // from now until now plus areaBuffDuration and carries both cast points, the area radius
        // and the skill's tick interval.
        var gameEntity = _game.CreateEntity();
        var duration = skillConfig.areaBuffDuration;
        gameEntity.AddSceneBuffArea(_casterHeroId, _caster.faction.value, precalcValues, skillConfig,
            skillConfig.areaRadius, _chosenPos,
            _chosenPos2, now, now + duration, -1, skillConfig.tickInterval);
    }

    /**
     * choose from hero
     */
    private bool ChooseFromHero(SkillCastComponent skillCast)
    {
        // Sets the shared caster fields. _casterHeroId is the caster's own id for a hero,
        // otherwise its masterId.
        _casterId = skillCast.casterId;
        _caster = _game.GetEntityWithId(_casterId);
        if (_caster != null)
        {
            if (_caster.hasHero)
            {
                _casterHeroId = _casterId;
            }
            else if (_caster.hasMasterId)
            {
                _casterHeroId = _caster.masterId.value;
            }
        }

        return _caster != null;
    }

    /// <summary>
    /// Per-cast working state shared between Execute and the Choose methods; each cast overwrites
    /// it.
    /// </summary>
    private static Vector3 _chosenPos;
    private static Vector3 _chosenPos2;
    private static GameEntity _chosenTarget;
    private static GameEntity _toHero;
    private static GameEntity _caster;

    private static uint _casterId;
    private static uint _casterHeroId;

    private static uint _toHeroId;

    private bool ChooseLockedTarget(SkillCastComponent skillCast)
    {
        // Takes the cast's lockedTargetId as the target and succeeds only if that entity exists.
        _toHeroId = skillCast.lockedTargetId;
        _toHero = _game.GetEntityWithId(_toHeroId);
        return _toHero != null;
    }

    private bool ChooseTargetHero(SkillCastComponent skillCast)
    {
        // Targets are tried in order: the cast's toHeroId, then the caster's locked master target,
        // then the nearest living hero at any distance. An id of 0 means nothing has been found so
        // far. This needs _caster from ChooseFromHero.
        _toHeroId = skillCast.toHeroId;
        _toHero = _game.GetEntityWithId(_toHeroId);
        if (_toHero == null)
        {
            _toHeroId = 0;
        }
        if (_toHeroId == 0 && _caster.hasLockedMasterTarget)
        {
            _toHeroId = _caster.lockedMasterTarget.TargetId;
            _toHero = _game.GetEntityWithId(_toHeroId);
            if (_toHero == null)
            {
                _toHeroId = 0;
            }
        }

        if (_toHeroId == 0)
        {
            _toHero = DotsUtils.FindNearest(
                _game.GetGroup(GameMatcher.AllOf(GameMatcher.Hero)
                    .NoneOf(GameMatcher.Dying)).GetEntities(), _caster, float.MaxValue);
            if (_toHero != null) _toHeroId = _toHero.id.value;
        }

        return _toHeroId != 0;
    }


    private bool ChooseTargetRandomEnemyTroop(SkillCastComponent skillCast)
    {
        _chosenTarget = null;
        // Picks the first entity returned for the target hero's id as master. When the hero has no
        // troops, it falls back to the hero itself.
        var troops = _game.GetEntitiesWithMasterId(_toHeroId)
            .ToList();
        if (troops.Count < 1)
        {
            if (_toHero == null)
            {
                _toHero = _game.GetEntityWithId(_toHeroId);
            }

            _chosenTarget = _toHero;
        }
        else
        {
            _chosenTarget = troops[0];
        }

        return _chosenTarget != null;
    }

    private List<GameEntity> ChooseTargetRandomEnemyTroops(SkillCastComponent skillCast, float range, int maxNum)
    {
        var targets =
            new List<GameEntity>();
        var troops = _game.GetEntitiesWithMasterId(_toHeroId)
            .ToList();
        if (troops.Count < 1)
        {
            if (_toHero == null)
            {
                _toHero = _game.GetEntityWithId(_toHeroId);
            }

            if (_toHero != null)
            {
                if ((_toHero.position.value - _caster.position.value).magnitude < range)
                {
                    targets.Add(_toHero);
                }
            }
        }
        else
        {
            // Examines only the first maxNum troops and keeps those strictly within range. With
            // maxNum 3, range 5 and distances 2, 8, 4, 1, it keeps the first and third, and the
            // fourth is never checked.
            for (var i = 0; i < maxNum; i++)
            {
                if (i >= troops.Count) break;
                var targetEntity = troops[i];
                if (targetEntity != null)
                {
                    if ((targetEntity.position.value - _caster.position.value).magnitude < range)
                    {
                        targets.Add(targetEntity);
                    }
                }
            }
        }

        return targets;
    }

    public void CastInstantEffect(GameObject effPrefab, Vector3 scenePos, float autoRemoveInSec = 1.5f)
    {
        SpawnPool pool = getParticlesPool();
        // Spawns from the shared particle pool at scenePos and schedules the return to the pool
        // after autoRemoveInSec, 1.5 s by default.
        var spawnParticles = pool.Spawn(effPrefab);
        spawnParticles.position = scenePos;
        pool.Despawn(spawnParticles, autoRemoveInSec);
    }

    public void CastAreaEffect(GameObject effPrefab, Vector3 scenePos, float scaleXZ, float autoRemoveInSec)
    {
        SpawnPool pool = getParticlesPool();
        var spawnParticles = pool.Spawn(effPrefab);
        // Scales only X and Z, so the effect's height is unchanged.
        spawnParticles.localScale = new Vector3(scaleXZ, 1, scaleXZ);
        spawnParticles.position = scenePos;
        pool.Despawn(spawnParticles, autoRemoveInSec);
    }

    private static SpawnPool getParticlesPool()
    {
        // Looks up the pool registered under ConfigService.POOL_PARTICLES.
        return PoolManager.Pools[ConfigService.POOL_PARTICLES];
    }
}
