/*
 * Runs every frame to decide, for each attack caster that isn't dying or in back-swing, whether it
 * idles, moves or attacks, and does nothing during Deploy and Prepare. Each unit first takes any
 * skill the player queued for a managed hero. It then follows its LockedTargetUnit: a missing,
 * shocked or grown target clears the lock, a target in range starts an attack once the cooldown
 * allows, and a distant target gets a pursuit TargetPosition. The Moving flag and the
 * TargetPosition set here are what WalkSystem needs before it moves a unit.
 */
using UnityEngine;
using Entitas;
using Bomb.Scripts.configs;
using DefaultNamespace.configs;

/// <summary>
/// AI 的意图逻辑
/// </summary>
public class TroopDecideSystem : IExecuteSystem
{
    private readonly Contexts _contexts;

    public TroopDecideSystem(Contexts contexts)
    {
        this._contexts = contexts;
    }


    /// <summary>
    /// A shock debuff on the attacker counts the same as a vanished target, so a shocked unit drops
    /// its lock.
    /// </summary>
    public bool IsTargetMissing(GameEntity gameEntity, GameEntity target)
    {
        return target == null || gameEntity.hasShockDebuff;
    }

    /// <summary>
    /// The escape test returns true when the master target entity is gone or when it is farther
    /// than AI_ESCAPE_DETECT_DISTANCE from this hero.
    /// </summary>
    public bool IsMasterTargetEscaped(GameEntity fromHero)
    {
        var target = this._contexts.game.GetEntityWithId(fromHero.lockedMasterTarget.TargetId);
        if (target == null)
            return true;

        if ((target.position.value - fromHero.position.value).magnitude > ConfigService.AI_ESCAPE_DETECT_DISTANCE)
            return true;
        return false;
    }

    public bool IsMasterTargetGrowed(GameEntity gameEntity, GameEntity target)
    {
        // A hero target counts as grown as soon as it has one or more troops, which makes the
        // attacker give up on it.
        return target.hasHero && target.hero.numTroops > 0;
    }

    /// <summary>
    /// This requires a LockedTargetUnit, which every caller has already checked. The master lock is
    /// dropped only when it points at the same entity as the unit lock, that is, when the hero was
    /// fighting the enemy hero directly.
    /// </summary>
    void ClearMasterTarget(GameEntity gameEntity)
    {
        //主目标不存在，或者无法攻击。则立即取消锁定主目标
        if (gameEntity.hasHero && gameEntity.hasLockedMasterTarget
            && gameEntity.lockedMasterTarget.TargetId == gameEntity.lockedTargetUnit.TargetId)
        {
            gameEntity.RemoveLockedMasterTarget();
        }
        gameEntity.RemoveLockedTargetUnit();

        if (gameEntity.hasAttacking)
        {
            gameEntity.RemoveAttacking();
        }
        SetIsMoving(gameEntity, false);
        gameEntity.isIdle = true;
    }

    /// <summary>
    /// The value is static so that the MatchAvaiSpell predicate passed to List.Find can read the
    /// time of the current frame.
    /// </summary>
    private static float now;
    public void Execute()
    {
        now = UIService.getInstance().time;
        if (this._contexts.game.battlefieldState.value == BattlefieldStateComponent.States.Deploy
        || this._contexts.game.battlefieldState.value == BattlefieldStateComponent.States.Prepare)
        {
            return;
        }


        var entities = _contexts.game.GetGroup(GameMatcher.AllOf(GameMatcher.AttackCaster)
        .NoneOf(GameMatcher.Dying, GameMatcher.AttackBackSwing)

            ).GetEntities();
        foreach (var e in entities)
        {
            // This runs before the other checks, so a skill queued by the player adds Attacking
            // this frame, and the SelfCaster check below can then skip the unit.
            CheckIfPlayerCastSkill(e);
            if (e.hasAttacking && e.attacking.Skill != null && e.attacking.Skill.ChooseTarget == SkillChooseTarget.SelfCaster)
            {
                continue;
            }
            
            //没有主目标一律停止
            if (!e.hasLockedTargetUnit)
            {
                // With no lock, any TargetPosition left by the formation logic keeps the unit
                // moving; without one, the unit stops and idles.
                if (e.hasTargetPosition)
                {
                    if (e.hasAttacking)
                        e.RemoveAttacking();
                    SetIsMoving(e, true);
                    e.isIdle = false;
                }
                else
                {
                    if (e.hasAttacking)
                        e.RemoveAttacking();
                    SetIsMoving(e, false);
                    e.isIdle = true;
                }

                continue;
            }



            var target = this._contexts.game.GetEntityWithId(e.lockedTargetUnit.TargetId);
            //主目标不存在，或者无法攻击。则立即取消锁定主目标
            if (IsTargetMissing(e, target))
            {
                ClearMasterTarget(e);
                continue;
            }

            //如果主目标的兵已经长出来，停止
            if (IsMasterTargetGrowed(e, target))
            {
                ClearMasterTarget(e);
                continue;
            }


            //得到追踪目标后，距离够近就不追了,原地发动攻击。
            var distToTarget = (target.position.value - e.position.value).magnitude;
            // In range, the unit stops moving. A new attack starts only when none is running and
            // no AttackCd component is present; during cooldown the unit just idles.
            if (distToTarget <= e.attackCaster.Range)
            {
                
                if (!e.hasAttacking)
                {
                    if (e.hasAttackCd)
                    {
                        e.isIdle = true;
                    }
                    else
                    {
                        e.isIdle = false;
                        // A null skill means a plain attack, since the Attacking component is
                        // added either way.
                        var skillConfig = AutoChooseSkill(e);
                        e.AddAttacking(skillConfig, 0, AttackingComponent.AttackPhraseDefines.Begin);
                        // An AI-controlled hero that fell back to a plain attack fires its
                        // WhenAttack player skills instead.
                        if (skillConfig == null && e.hasHero && !e.isPlayerManaged)
                        {
                            PlayerSkillCastHelper.CastPlayerSkill(e.heroMatch.value.playerSkills, PlayerSkillCastHelper.PlayerSkillTrigertime.WhenAttack, e.id.value);
                        }
                    }
                }
                SetIsMoving(e, false);
                continue;
            }
            else
            {
                if (e.hasHero && !e.isPlayerManaged)
                {
                    // Out of range, AI heroes try their WhenRun player skills on every frame they
                    // spend chasing.
                    PlayerSkillCastHelper.CastPlayerSkill(e.heroMatch.value.playerSkills, PlayerSkillCastHelper.PlayerSkillTrigertime.WhenRun, e.id.value);
                }

                if ( e.hasAttacking)
                {
                    //如果目标已经超出攻击范围。直接中断攻击。进入追踪行为
                    if (distToTarget > e.attackCaster.Range + 1)
                    {
                        e.RemoveAttacking();
                        CalcPursuitTargetPos(e, target);
                        SetIsMoving(e, true);
                        e.isIdle = false;
                    }
                }
                else
                {
                    // The escape check applies only to heroes that aren't mid-attack. An escaped
                    // master target clears the lock rather than being chased.
                    if (e.hasHero && e.hasLockedMasterTarget && IsMasterTargetEscaped(e))
                    {
                        ClearMasterTarget(e);
                        continue;
                    }

                    //矫正追踪目标的pos
                    if (!e.hasTargetPosition || (target.position.value - e.targetPosition.value).magnitude > e.attackCaster.Range)
                    {
                        CalcPursuitTargetPos(e, target);
                    }

                    SetIsMoving(e, true);
                    e.isIdle = false;
                }
                continue;
            }
        }
    }


    private SkillConfig CheckIfPlayerCastSkill(GameEntity gameEntity)
    {
        SkillConfig result = null;
        // This applies only to a player-managed hero with spells that isn't already attacking.
        if (!gameEntity.hasSpellCaster || !gameEntity.hasHero || !gameEntity.isPlayerManaged || gameEntity.hasAttacking)
            return result;

        var idx = UIService.getInstance().playerIntentHeroSkillIdx;
        // The queued index is consumed (reset to -1) only when that spell is off cooldown;
        // otherwise the request stays pending for later frames. For example, with cdBeginTime 10
        // and cdDuration 5, it waits until now reaches 15.
        if (idx >= 0 && gameEntity.spellCaster.spellList.Count > idx)
        {
            var spell = gameEntity.spellCaster.spellList[idx];
            if (now - spell.cdBeginTime >= spell.SpellConfig.cdDuration)
            {
                result = spell.SpellConfig;
                UIService.getInstance().playerIntentHeroSkillIdx = -1;
                SetIsMoving(gameEntity, false);
                gameEntity.AddAttacking(result, 0, AttackingComponent.AttackPhraseDefines.Begin);
                gameEntity.isIdle = false;
            }
        }
        return result;
    }

    SkillConfig AutoChooseSkill(GameEntity gameEntity)
    {
        SkillConfig result = null;
        if (gameEntity.hasSpellCaster)
        {
            // Find returns the first ready spell in list order, so list order sets the priority.
            var picked = gameEntity.spellCaster.spellList.Find(MatchAvaiSpell);
            if (picked != null) result = picked.SpellConfig;
        }
        return result;
    }
    bool MatchAvaiSpell(SpellCasterVO spell)
    {
        // A spell qualifies when it isn't a life-only ability and its cooldown has elapsed.
        return !spell.SpellConfig.IsOnlyLifeAbility && now - spell.cdBeginTime >= spell.SpellConfig.cdDuration;
    }

    void CalcPursuitTargetPos(GameEntity gameEntity, GameEntity target)
    {
        // The computed point is stored as TargetPosition, which WalkSystem walks toward.
        var pos = PosDisplaceHelper.getInstance().RoundToDesireEnemyPos(target.position.value, gameEntity.position.value, gameEntity.attackCaster.Range);
        gameEntity.ReplaceTargetPosition(pos);
    }

    void SetIsMoving(GameEntity gameEntity, bool isMoving)
    {
        gameEntity.isMoving = isMoving;
    }
}
