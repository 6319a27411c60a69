/*
 * Assigns each hero's troops either a formation slot around the hero or an enemy unit to lock
 * onto. For every living hero, its troops are numbered in enumeration order, and that index picks
 * both the formation slot and which enemy troop to attack. When the hero holds a unit lock on a
 * master target that still exists, troops within the army radius are spread across that enemy's
 * troops. Troops elsewhere drop their lock, decrementing the target's lock counter, and return to
 * formation. The resulting LockedTargetUnit and TargetPosition components are what
 * TroopDecideSystem and WalkSystem act on.
 */
using UnityEngine;
using Entitas;
using Bomb.Scripts.configs;
using System.Collections.Generic;
using System.Linq;
using DefaultNamespace.configs;

/// <summary>
/// 遍历队伍，为每个士兵实体挑选最佳的目标单位。
/// 1、默认从身边的敌方单位里挑一个最近的
/// 2、生物兵种的话，还要把攻击和移动的状态一起考虑
/// 3、如果英雄有锁目标，那么尽可能切换到这个目标上
/// </summary>
public class TroopFindTargetUnitSystem : IExecuteSystem
{
    private readonly Contexts _contexts;
    private readonly GameContext _game;
    public TroopFindTargetUnitSystem(Contexts contexts)
    {
        this._contexts = contexts;
        this._game = contexts.game;
    }

    public void Execute()
    {
        float now = UIService.getInstance().time;
        //para1 : 英雄为原点，英雄侧方为x轴，
        var heroEntities = _contexts.game.GetGroup(GameMatcher.AllOf(GameMatcher.Hero)
            .NoneOf(GameMatcher.Dying)
            ).GetEntities();
        foreach (var hero in heroEntities)
        {
            var masterId = hero.id.value;
            var masterPos = hero.position.value;
            var masterRotation = hero.rotation.value;
            // The hero's yaw is turned into radians so the formation offsets rotate with the
            // hero's facing.
            var angleInRad = Mathf.Deg2Rad * (masterRotation.eulerAngles.y);

            var myTroopsEntities = _contexts.game.GetEntitiesWithMasterId(masterId);
            // The index counts every troop of this hero in order, whichever branch it takes, so
            // formation slots and target spreading stay stable for a given order.
            var myindex = 0;

            //先找到目标中的奴隶兵 方阵
            List<GameEntity> targetSlaveTroops = null;
            GameEntity targetMasterHero = null;
            // The enemy's troop list and hero are looked up once per hero, not once per troop.
            if (hero.hasLockedMasterTarget)
            {
                targetSlaveTroops = _game.GetEntitiesWithMasterId(hero.lockedMasterTarget.TargetId).ToList();
                targetMasterHero = _game.GetEntityWithId(hero.lockedMasterTarget.TargetId);
            }

            foreach (var troop in myTroopsEntities)
            {
                var distance = (troop.position.value - masterPos).magnitude;
                // Only troops within ArmyRadius of their hero join the attack; stragglers fall
                // back to the formation branch.
                var closeToHero = distance <= hero.hero.ArmyRadius;


                //如果英雄有 锁，且士兵在英雄身边，向目标靠近
                if (hero.hasLockedTargetUnit && targetMasterHero != null && closeToHero)
                {
                    AutoSplitLockTargetIfNeed(troop, myindex, targetMasterHero, targetSlaveTroops);
                }
                else
                {
                    // Releasing the lock also decrements the old target's lock counter, so the
                    // counter reflects current lockers.
                    if (troop.hasLockedTargetUnit)
                    {
                        DotsUtils.UpdateLockCount(troop.lockedTargetUnit.TargetId, -1);
                        troop.RemoveLockedTargetUnit();
                    }
                    AutoSplitPos(troop, myindex, masterPos, angleInRad);
                }
                myindex++;
            }
        }
    }



    private void AutoSplitPos(GameEntity eachTroopEntity, int index, Vector3 heroPosition, float heroAngle)
    {
        // The slot offset for this index is rotated by the hero's yaw and added to the hero's
        // position.
        var pair = PosDisplaceHelper.getInstance().CalcSquareOffset(index);
        var pos = heroPosition;
        pos.x += PointUtil.rotateOffsetX2(pair.x, pair.y, heroAngle);
        pos.z += PointUtil.rotateOffsetY2(pair.x, pair.y, heroAngle);

        // A troop standing exactly on its slot gets no new TargetPosition, so once WalkSystem
        // removes the old one, TroopDecideSystem idles it.
        if (!eachTroopEntity.position.value.Equals(pos))
        {
            eachTroopEntity.ReplaceTargetPosition(pos);
        }
    }

    /// <summary>
    /// A troop is retargeted only when it has no lock, when its target no longer exists, or when
    /// its target belongs to a group other than the locked enemy hero's.
    /// </summary>
    private void AutoSplitLockTargetIfNeed(GameEntity attackerEntity, int index, GameEntity targetMasterHero, List<GameEntity> targetSlaveTroops)
    {
        float now = UIService.getInstance().time;
        var overridenMasterId = targetMasterHero.id.value;
        var shouldOverride = false;
        if (attackerEntity.hasLockedTargetUnit)
        {
            var attackedId = attackerEntity.lockedTargetUnit.TargetId;
            var attacked =  _game.GetEntityWithId(attackedId);
            if (attacked == null)
            {
                shouldOverride = true;
            }
            else
            {
                // A unit's group is the hero's own id for a hero, or its masterId for a troop.
                var attackedGroupId = attacked.hasHero ? attackedId : attacked.masterId.value;
                if (attackedGroupId != overridenMasterId)
                {
                    shouldOverride = true;
                }
            }
        }
        else
        {
            shouldOverride = true;
        }

        if (shouldOverride)
        {
            GameEntity overridenTargetUnit = null;
            // An enemy with no troops left is attacked through its hero directly.
            if (targetSlaveTroops.Count == 0)
            {
                overridenTargetUnit = targetMasterHero;
            }
            else
            {
                //分类集合，按index平均分摊目标。
                var attackMeIndex = index % targetSlaveTroops.Count;
                overridenTargetUnit = targetSlaveTroops[attackMeIndex];
            }
            if (attackerEntity.hasLockedTargetUnit)
            {
                // The old target's counter drops before the new one's rises.
                DotsUtils.UpdateLockCount(attackerEntity.lockedTargetUnit.TargetId, -1);
            }
            attackerEntity.ReplaceLockedTargetUnit(overridenTargetUnit.id.value, now);
            
            // The troop records the enemy hero as its master target too, which ClearMasterTarget
            // compares against.
            attackerEntity.ReplaceLockedMasterTarget(overridenMasterId, now);

            //更新被攻击单位身上的【被攻击锁定计数器】+1
            overridenTargetUnit.ReplaceLockedCount(overridenTargetUnit.lockedCount.value + 1);
        }
    }

}
