/*
 * Recomputes every unit's buffed walk speed and hit damage each frame and advances timed status
 * effects. Execute resets the buffed fields to base values, then adds the contribution of each
 * live stackable buff through CalcBuffedValue. It then ticks fire damage, applies the frozen
 * slowdown on top of the stacked values, and removes fire, frozen and shock components once the
 * shared clock passes their end time.
 */
using Bomb.Scripts.configs;
using Entitas;
using UnityEngine;

// ReSharper disable PossibleNullReferenceException

public class BuffSystem : IExecuteSystem
{
    private readonly Contexts _contexts;
    private readonly GameContext _game;

    /// <summary>
    /// Read once per Execute, so every expiry and tick check in a frame compares against the same
    /// clock value.
    /// </summary>
    private static float now;
    private float lastExecuteTime;

    private GameEntity tmpHeroOrTroop;
    private GameEntity tmpTroop;

    public BuffSystem(Contexts contexts)
    {
        _contexts = contexts;
        _game = _contexts.game;
    }

    public void Execute()
    {
        now = UIService.getInstance().time;

        /*
         * 重置基础值
         */
        ResetBaseValue();


        /*
         * 安心计算buff
         */
        foreach (var buff in _contexts.game.GetGroup(GameMatcher.StackableBuff).GetEntities())
        {
            // Expired buffs are destroyed before they contribute, so a buff only counts while now
            // is at or below its endTime.
            var endTime = buff.stackableBuff.endTime;
            if (now > endTime)
            {
                buff.Destroy();
                continue;
            }

            // Contributions add onto base values: speed 5 with buffs of 0.2 and -0.5 gives 5 + 1 -
            // 2.5 = 3.5.
            CalcBuffedValue(buff);
        }


        /*
         * fireHurt Tick
         */
        foreach (var entity in _contexts.game.GetGroup(GameMatcher.FireHurtBuff).GetEntities())
        {
            var fireHurtBuff = entity.fireHurtBuff;
            // The replace stores now as the new lastTickTime, so at most one hit lands per frame
            // even after a long gap.
            if ((now - fireHurtBuff.lastTickTime) >= fireHurtBuff.tickInterval)
            {
                DotsUtils.CreateHit(fireHurtBuff.hitDmg, entity.id.value, fireHurtBuff.casterMasterId, HitType.Normal);
                entity.ReplaceFireHurtBuff(fireHurtBuff.tickInterval, now, fireHurtBuff.endTime,
                    fireHurtBuff.hitDmg, fireHurtBuff.casterMasterId);
            }


            // Expiry is checked after the tick, so a tick due in the same frame as endTime still
            // lands.
            if (now >= entity.fireHurtBuff.endTime) entity.RemoveFireHurtBuff();
        }

        /*
         * frozen
         */
        foreach (var entity in _contexts.game.GetGroup(GameMatcher.FrozenDebuff).GetEntities())
        {
            var frozenDebuff = entity.frozenDebuff;
            if (entity.hasWalkable)
            {
                // Scaled from base speed and added after the stacked buffs; an adjustSpeedRate of
                // -0.3 on speed 5 adds -1.5.
                entity.walkable.buffedSpeed += entity.walkable.speed * frozenDebuff.adjustSpeedRate;
            }

            if (now >= entity.frozenDebuff.endTime) entity.RemoveFrozenDebuff();
        }

        /*
         * shock
         * 重复执行，直到now超过结束时间然后删除（注意不能在刚添加就删除）
         */
        foreach (var entity in _contexts.game.GetGroup(GameMatcher.ShockDebuff).GetEntities())
        {
            if (now >= entity.shockDebuff.endTime) entity.RemoveShockDebuff();
        }

        lastExecuteTime = now;
    }

    /// <summary>
    /// Adds base times value to the matching buffed field; any other buff type leaves the unit
    /// unchanged. The unit needs the walkable or attackCaster component for that type.
    /// </summary>
    private void CalcBuffedValueForTroop(GameEntity troop, BuffTypes type, float value)
    {
        switch (type)
        {
            case BuffTypes.WalkSpeedAdjust:
                troop.walkable.buffedSpeed += troop.walkable.speed * value;
                break;

            case BuffTypes.DamageAdjust:
                troop.attackCaster.BuffedHitDamage += troop.attackCaster.HitDamage * value;
                break;
        }
    }

    private void CalcBuffedValue(GameEntity eachBuff)
    {
        // The buff stores only its target's id, so if that target no longer exists the buff entity
        // itself is destroyed.
        tmpHeroOrTroop = _contexts.game.GetEntityWithId(eachBuff.stackableBuff.targetId);

        if (tmpHeroOrTroop == null)
        {
            eachBuff.Destroy();
            return;
        }

        // ArmyWithMaster applies the value to the target and to every entity whose master id is
        // the target; ChosenUnit applies it to the target alone.
        if (eachBuff.stackableBuff.BuffConfig.BuffTarget == BuffTarget.ArmyWithMaster)
        {
            CalcBuffedValueForTroop(tmpHeroOrTroop, eachBuff.stackableBuff.BuffConfig.buffType,
                eachBuff.stackableBuff.value);
            // apply to all slaves
            foreach (var slave in _contexts.game.GetEntitiesWithMasterId(eachBuff.stackableBuff.targetId))
                CalcBuffedValueForTroop(slave, eachBuff.stackableBuff.BuffConfig.buffType,
                    eachBuff.stackableBuff.value);
        }
        else if (eachBuff.stackableBuff.BuffConfig.BuffTarget == BuffTarget.ChosenUnit)
        {
            tmpTroop = _contexts.game.GetEntityWithId(eachBuff.stackableBuff.targetId);
            CalcBuffedValueForTroop(tmpHeroOrTroop, eachBuff.stackableBuff.BuffConfig.buffType,
                eachBuff.stackableBuff.value);
        }
    }

    /// <summary>
    /// Must run before any buff is summed, or the additive contributions would pile up from frame
    /// to frame. Only entities that also have Health are reset.
    /// </summary>
    private void ResetBaseValue()
    {
        foreach (var character in _contexts.game
                     .GetGroup(GameMatcher.AllOf(GameMatcher.Walkable, GameMatcher.Health)))
        {
            character.walkable.buffedSpeed = character.walkable.speed;
        }

        foreach (var character in _contexts.game.GetGroup(
                     GameMatcher.AllOf(GameMatcher.AttackCaster, GameMatcher.Health)))
        {
            character.attackCaster.BuffedHitDamage = character.attackCaster.HitDamage;
        }
    }
}

public class FireHurtBuffComponent : IComponent
{
    public float tickInterval;
    public float lastTickTime;
    public float endTime;
    public float hitDmg;
    public uint casterMasterId;
}

public class FrozenCasterAbilityComponent : IComponent
{
    public LifeAbilityConfig conf;
}

public class FrozenDebuffComponent : IComponent
{
    public float beginTime;
    public float endTime;
    public float adjustSpeedRate;
}

public class InvincibleBuffComponent : IComponent
{
    public float beginTime;
    public float endTime;
}

public class MaxHpAbilityComponent : IComponent
{
    public LifeAbilityConfig conf;
}

public class ReflectRangeHitAbilityComponent : IComponent
{
    public LifeAbilityConfig conf;
}

public class ShockDebuffComponent : IComponent
{
    public float beginTime;
    public float endTime;
}
