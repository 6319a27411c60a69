/*
 * Moves units each frame. Team-center entities copy their hero's position first. Then every
 * walkable, moving, living unit that isn't dashing and has a TargetPosition turns toward that
 * point at a capped rate and steps toward it only once the turn completes within the frame. Speed
 * comes from buffedSpeed, reduced for heroes by their troop count and zeroed while shocked. The
 * TargetPosition is removed when the unit is within 0.2 of it.
 */
using System;
using Entitas;
using UnityEngine;
using Random = UnityEngine.Random;

public class WalkSystem : IExecuteSystem
{
    Contexts _contexts;

    public WalkSystem(Contexts contexts)
    {
        _contexts = contexts;
    }

    private float lastExecuteTime = 0;
    private static GameEntity tmpHeroOrTroop;
    private static GameEntity tmpTroop;
    private static float tmpSpeed;
    private static float now;
    private const float AiHeroRotationSpeed = 960f;
    private const float UnitRotationSpeed = 1200f;
    private static float tmpSlowerRate = 0;

    public void Execute()
    {
        now = UIService.getInstance().time;
        // The frame delta is measured against the previous Execute using UIService time, not
        // Unity's deltaTime.
        var deltaTime = now - lastExecuteTime;

        //处理队伍中心的位置同步
        foreach (var teamEntity in _contexts.game
            .GetGroup(GameMatcher.AllOf(GameMatcher.TeamCenter))
            .GetEntities()
            )
        {
            CalcTeam(teamEntity, deltaTime);
        }


        //处理单体（可能有自己的目的地，也可能没有）的移动
        var walkables = _contexts.game.GetGroup(GameMatcher.AllOf(
            GameMatcher.Walkable, GameMatcher.Moving, GameMatcher.TargetPosition, GameMatcher.Health)
            .NoneOf(GameMatcher.DashMove)).GetEntities();
        foreach (var e in walkables)
        {
            CalcSelf(e, deltaTime);
        }

        lastExecuteTime = now;
    }

    private void CalcTeam(GameEntity teamCenterEntity, float deltaTime)
    {
        var heroEntity = teamCenterEntity.teamCenter.heroEntity;
        // Team centers without a hero entity are left where they are.
        if (heroEntity == null)
        {
            return;
        }
        var newPos = heroEntity.position.value;

        teamCenterEntity.ReplacePosition(newPos);
    }

    private void CalcSelf(GameEntity walkableEntity, float deltaTime)
    {
        var dest = walkableEntity.targetPosition.value;
        var src = walkableEntity.position.value;
        var lastRot = walkableEntity.rotation.value;
        var moveDir = dest - src;
        // A unit already exactly at its destination just drops the TargetPosition, which also
        // avoids a zero-length LookRotation.
        if (moveDir == Vector3.zero)
        {
            walkableEntity.RemoveTargetPosition();
            return;
        }

        // The unit turns toward its path only when more than 0.2 away; closer than that, it copies
        // its master's rotation so it settles facing the same way.
        var isDistanceBigEnouht = moveDir.magnitude > 0.2f; ;
        var slerpWeight = 1f;
        if (isDistanceBigEnouht)
        {
            var toRot = Quaternion.LookRotation(moveDir);
            var deltaAngle = toRot.eulerAngles.y - lastRot.eulerAngles.y;
            // The yaw difference is wrapped into [-180, 180]: from 10° to 350° gives 340, which
            // becomes -20.
            if (deltaAngle < -180) deltaAngle += 360;
            if (deltaAngle > 180) deltaAngle -= 360;
            if (walkableEntity.hasHero && !walkableEntity.isPlayerManaged)
            {
                // The weight is the share of the remaining turn done this frame. At 960°/s and dt
                // 0.02, that is 19.2°, so a 40° turn gives 0.48. The AI-hero weight isn't clamped,
                // but Slerp clamps t to 1, so a value above 1 just finishes the turn.
                slerpWeight = deltaAngle == 0 ? 1.0f : Mathf.Abs(AiHeroRotationSpeed * deltaTime / deltaAngle);
            }
            else
            {
                slerpWeight = deltaAngle == 0 ? 1.0f : Mathf.Clamp01(Mathf.Abs(UnitRotationSpeed * deltaTime / deltaAngle));
            }
            toRot = Quaternion.Slerp(lastRot, toRot, slerpWeight);

            walkableEntity.ReplaceRotation(toRot);
        }
        else if (walkableEntity.hasMasterId)
        {
            var master = _contexts.game.GetEntityWithId(walkableEntity.masterId.value);
            if (master.hasRotation)
            {
                walkableEntity.ReplaceRotation(master.rotation.value);
            }
        }

        tmpSpeed = walkableEntity.walkable.buffedSpeed;

        //英雄移动时，速度修正
        if (walkableEntity.hasHero)
        {
            var tmpTroopEntityList = _contexts.game.GetEntitiesWithMasterId(walkableEntity.id.value);
            // Each troop following the hero slows it by TROOP_SLOWER_RATE, capped at
            // TROOP_SLOWER_RATE_MAX.
            tmpSlowerRate = ConfigService.TROOP_SLOWER_RATE * tmpTroopEntityList.Count;

            if (tmpSlowerRate > ConfigService.TROOP_SLOWER_RATE_MAX) tmpSlowerRate = ConfigService.TROOP_SLOWER_RATE_MAX;
            tmpSpeed *= 1f - tmpSlowerRate;
        }

        // process shock debuff
        if(walkableEntity.hasShockDebuff)
        {
            // The shock debuff expires here once its end time passes; until then the unit's speed
            // is zero.
            if(now > walkableEntity.shockDebuff.endTime)
                walkableEntity.RemoveShockDebuff();
            else
                tmpSpeed = 0;
        }

        // Position changes only on frames whose turn finished (weight of 1 or more), so a unit
        // facing far off its path turns in place first.
        if (slerpWeight >= 1.0f)
        {
            // Lerp clamps its factor, so the step can't overshoot: speed 5 at dt 0.02 covers 0.1
            // units, which is 0.05 of a 2-unit gap.
            var stepRate = tmpSpeed * deltaTime / moveDir.magnitude;
            var pos = Vector3.Lerp(src, dest, stepRate);
            walkableEntity.ReplacePosition(pos);
        }

        // The arrival test uses the distance measured before this frame's step.
        if (moveDir.magnitude < 0.2f)
        {
            walkableEntity.RemoveTargetPosition();
        }
    }
}
