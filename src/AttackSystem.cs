/*
 * Advances every Attacking entity through a timed phase machine. Begin stamps the start time and
 * Casting waits for the cast duration. DealingAttack fires the hit, projectile or skill cast and
 * starts the cooldown and back swing, and PostAttacking removes Attacking once the full attack
 * duration has passed since the start. Durations come from the attached spell when there is one,
 * otherwise from AttackCaster. Static fields carry the frame time and owner id from Execute into
 * CastingAttack.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using UnityEngine;
using Bomb.Scripts.configs;

public class AttackSystem : IExecuteSystem
{
    private readonly Contexts _contexts;
    private readonly GameContext _game;

    public AttackSystem(Contexts contexts)
    {
        _contexts = contexts;
        _game = _contexts.game;
    }

    /// <summary>
    /// Scratch list reused by CastingAttack for extra-hit candidates.
    /// </summary>
    private static List<GameEntity> tmpEntities = new List<GameEntity>();

    /// <summary>
    /// Frame time, read once per Execute and shared with CastingAttack.
    /// </summary>
    private static float now;

    /// <summary>
    /// Owner id used for hits and projectiles: the attacker's own id for a hero, otherwise its
    /// masterId. It is set for each attacker before CastingAttack runs.
    /// </summary>
    private static uint casterMasterId;

    private static Rect tmpRect;
    private static float tmpTriggerRate;
    private static float tmpHitPercent;

    public void Execute()
    {
        var troops = _game.GetGroup(GameMatcher.Attacking);
        var entities = troops.GetEntities();

        now = UIService.getInstance().time;
        foreach (var attackerEntity in entities)
        {
            var attackPhrase = attackerEntity.attacking.AttackPhrase;
            var deltaTime = now - attackerEntity.attacking.AttackBeginTimestamp;
            var spell = attackerEntity.attacking.Skill;
            // A spell that allows no target keeps the phase machine running even when the locked
            // target is missing.
            var noTargetAttacking = spell != null && spell.IsAllowNoTarget();
            GameEntity target = null;
            if (attackerEntity.hasLockedTargetUnit)
            {
                target = _game.GetEntityWithId(attackerEntity.lockedTargetUnit.TargetId);
            }


            // Without a resolved target, and without a no-target spell, the attacker is left
            // untouched this frame and keeps its phase and timestamp.
            if (target != null || noTargetAttacking)
            {
                if (attackerEntity.hasHero)
                {
                    casterMasterId = attackerEntity.id.value;
                }
                else
                {
                    casterMasterId = attackerEntity.masterId.value;
                }

                if (target != null)
                {
                    FaceToLockedTarget(attackerEntity, target);
                }

                var castDuration = spell == null
                    ? attackerEntity.attackCaster.AttackCastDuration
                    : spell.spellCastDuration;

                var attackDuration = spell == null
                    ? attackerEntity.attackCaster.AttackDuration
                    : spell.spellDuration;

                // Begin resets AttackBeginTimestamp to now, so every later deltaTime check counts
                // from this frame.
                if (attackPhrase == AttackingComponent.AttackPhraseDefines.Begin)
                {
                    attackerEntity.ReplaceAttacking(spell, now, AttackingComponent.AttackPhraseDefines.Casting);
                }
                else if (attackPhrase == AttackingComponent.AttackPhraseDefines.Casting)
                {
                    if (deltaTime >= castDuration)
                    {
                        // The original timestamp is kept so that PostAttacking measures
                        // attackDuration from the start of the attack, not from the hit.
                        attackerEntity.ReplaceAttacking(spell, attackerEntity.attacking.AttackBeginTimestamp,
                            AttackingComponent.AttackPhraseDefines.DealingAttack);
                        var attackCd = attackerEntity.attackCaster.AttackCd;
                        // Cooldown and back swing start now but are shortened by the time already
                        // spent casting. With AttackCd 1.0, attackDuration 0.8 and deltaTime 0.32,
                        // the cooldown lasts 0.68 and the back swing 0.48, both ending relative to
                        // the attack start.
                        attackerEntity.ReplaceAttackCd(now, attackCd - deltaTime);
                        attackerEntity.ReplaceAttackBackSwing(now, attackDuration - deltaTime);
                        if (spell == null)
                        {
                            CastingAttack(attackerEntity, target);
                        }
                        else
                        {
                            var toHeroId = target == null ? 0 : target.id.value;
                            // The skill itself is resolved by SkillCastSystem, which reacts to the
                            // SkillCast component on this new entity.
                            var skillCastEntity = _game.CreateEntity();
                            skillCastEntity.AddSkillCast(
                                spell,
                                attackerEntity.id.value
                                , 0,
                                toHeroId
                            );

                            //持续时间里不再触发
                            var spellList = attackerEntity.spellCaster.spellList;
                            foreach (var spellCasterVo in spellList)
                            {
                                if (spellCasterVo.SpellConfig == spell)
                                {
                                    spellCasterVo.cdBeginTime = now;
                                }
                            }

                            // Replacing with the same list raises the Entitas replace event, so
                            // observers see the updated cooldown start times.
                            attackerEntity.ReplaceSpellCaster(spellList, attackerEntity.spellCaster.HitDamage);
                        }
                    }
                }
                else if (attackPhrase == AttackingComponent.AttackPhraseDefines.DealingAttack)
                {
                    // DealingAttack lasts exactly one Execute before moving on.
                    attackerEntity.ReplaceAttacking(spell, attackerEntity.attacking.AttackBeginTimestamp,
                        AttackingComponent.AttackPhraseDefines.PostAttacking);
                }
                else if (attackPhrase == AttackingComponent.AttackPhraseDefines.PostAttacking)
                {
                    if (deltaTime >= attackDuration)
                    {
                        // 后摇结束
                        attackerEntity.RemoveAttacking();
                    }
                }
            }
        }
    }

    private void CastingAttack(GameEntity attackerEntity, GameEntity target)
    {
        // Projectile senders launch only when a target exists; other attackers hit the locked
        // target directly.
        if (attackerEntity.hasProjectileSender)
        {
            var senderPos = attackerEntity.position.value;
            if (attackerEntity.hasView)
            {
                var senderRotation = attackerEntity.rotation.value;
                var missileSenderPos = ((TroopViewController) attackerEntity.view.value).missileSenderPos;
                // The launch point is the view's missileSenderPos, rotated into world space.
                // Entities without a view launch from one unit above their position.
                senderPos += senderRotation * missileSenderPos;
            }
            else
            {
                senderPos.y += 1f;
            }


            var flyTime = 1f;
            var explodeAreaRadius = 0f;
            if (target != null)
            {
                var targetPosition = target.position.value;
                var dist = (targetPosition - attackerEntity.position.value).magnitude;
                // Flight time is distance over projectile speed: 10 units at speed 20 gives 0.5 s.
                flyTime = dist / attackerEntity.projectileSender.projectile.speed;
                // The apex is 20% of the distance, clamped between the launch height and 5. At
                // distance 10 with launch height 1.5 it is 2; at distance 30 it is capped at 5.
                var targetHeight = Mathf.Clamp(dist * 0.2f, senderPos.y, 5f);
                explodeAreaRadius = attackerEntity.projectileSender.projectile.explodeRadius;
                var attackDamage = attackerEntity.attackCaster.BuffedHitDamage;
                var compactOnFloor = attackerEntity.projectileSender.projectile.compactOnFloor;
                var desiredRotation =
                    Quaternion.LookRotation(new Vector3(targetPosition.x, targetHeight, targetPosition.z) - senderPos);
                DotsUtils.CastProjectile(
                    attackerEntity.lockedTargetUnit.TargetId,
                    now,
                    attackerEntity.projectileSender.projectile.assetPrefab, senderPos, flyTime, targetHeight,
                    attackDamage, explodeAreaRadius,
                    attackerEntity.id.value, casterMasterId,
                    compactOnFloor,
                    targetPosition, desiredRotation, target.faction.value,
                    attackerEntity.projectileSender.projectile.refractTimes);
                AbilityUtil.FrozenCaster(attackerEntity, target);
                SfxService.AttackSfx(((TroopConfig) attackerEntity.configSo.value).attackSfxName, senderPos);
            }
        }
        else
        {
            DotsUtils.CreateHit(
                attackerEntity.attackCaster.BuffedHitDamage,
                attackerEntity.lockedTargetUnit.TargetId,
                casterMasterId, HitType.Normal);
            var config = (TroopConfig) attackerEntity.configSo.value;
            if (config.extraAttackNum > 0)
            {
                // Seeded with the primary target so that target is not hit a second time below.
                var affectedTargets = new List<uint>();
                affectedTargets.Add(attackerEntity.lockedTargetUnit.TargetId);
                var pos = attackerEntity.position.value + attackerEntity.rotation.value * Vector3.forward;
                var effRange = attackerEntity.attackCaster.Range;
                var halfEffRange = effRange * 0.5f;
                tmpRect = new Rect(pos.x - halfEffRange, pos.z - halfEffRange, effRange, effRange);
                // Candidates are all entities whose masterId equals the locked master target's id.
                // Each gets one buffed hit, with Distinct and affectedTargets dropping repeats.
                tmpEntities = _game.GetEntitiesWithMasterId(attackerEntity.lockedMasterTarget.TargetId)
                    .ToList();
                if (tmpEntities.Count > 0)
                {
                    foreach (var meanToHurtGameEntity in tmpEntities.Distinct())
                    {
                        var targetEntityId = meanToHurtGameEntity.id.value;
                        if (!affectedTargets.Contains(targetEntityId))
                        {
                            affectedTargets.Add(targetEntityId);
                            DotsUtils.CreateHit(
                                attackerEntity.attackCaster.BuffedHitDamage,
                                targetEntityId,
                                casterMasterId, HitType.Normal);
                        }
                    }
                }
            }

            SfxService.AttackSfx(config.attackSfxName, attackerEntity.position.value);
        }
    }

    private void FaceToLockedTarget(GameEntity attackerEntity, GameEntity target)
    {
        var troopPosition = attackerEntity.position.value;
        var lookTargetPosition = target.position.value - troopPosition;
        // LookRotation cannot build a rotation from a zero vector, so when both positions coincide
        // the current rotation is kept.
        if (lookTargetPosition != Vector3.zero)
        {
            var desiredQuaternion = Quaternion.LookRotation(lookTargetPosition);
            attackerEntity.ReplaceRotation(desiredQuaternion);
        }
    }
}
