/*
 * Flies each projectile on an arc from fromPos to its target position over its duration, re-aiming
 * at the locked unit each frame while that unit exists. On arrival it snaps to the target and
 * raises hits: area damage when explodeRadius is above 0, otherwise a single hit. It may then
 * spawn a bounce projectile toward the nearest other enemy, and finally marks itself Dying and
 * Destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Entitas;
using UnityEngine;

public class ProjectileSystem: IExecuteSystem {
	readonly Contexts _contexts;
    private readonly GameContext _game;
    /// <summary>
    /// Shared scratch list, replaced by ToList in RaiseRefract and ExplodeDamage.
    /// </summary>
    private static List<GameEntity> tmpEntities = new List<GameEntity>();
    private static Rect tmpRect;
    private static float tmpTriggerRate;
    private static float tmpHitPercent;
    
    /// <summary>
    /// When true, explosions hit every non-dying entity with position and health in range, in any
    /// faction. No code in this class assigns it.
    /// </summary>
    private static bool IsExplodeAffectAllies = false;
    private static float ExplodeAlliesDamageRate = 0.3f;

    public ProjectileSystem(Contexts contexts){
        _contexts = contexts;
        _game = _contexts.game;
    }

    public void Execute() {
	    var projectiles = _contexts.game.GetGroup(GameMatcher
		    .AllOf(GameMatcher.Projectile))
		    .GetEntities();
	    float now = UIService.getInstance().time;
	    
	    foreach (var pro in projectiles) {

            if (pro.hasLockedTargetUnit)
            {
                GameEntity lockedTarget = _contexts.game.GetEntityWithId(pro.lockedTargetUnit.TargetId);
                if (lockedTarget!=null)
                {
                    pro.ReplaceTargetPosition(lockedTarget.position.value);    
                }
            }
            
            // t is the fraction of flight time elapsed. For example, fromTimestamp 2.0, duration
            // 0.5 and now 2.25 give t = 0.5.
            float t = (now - pro.projectile.fromTimestamp) / pro.projectile.duration;
	        
		    if (t < 1) {
                //飞行中
			    Vector3 v0 = pro.projectile.fromPos;
                Vector3 v1 = pro.position.value;//原先的老位置用做预测朝向
                Vector3 v2 = Vector3.Lerp(v0, pro.targetPosition.value, t);
                // Height follows sin(tπ): y is fromPos.y at t = 0, maxY at t = 0.5, and falls back
                // toward fromPos.y as t nears 1.
                v2.y = Mathf.Lerp(v0.y, pro.projectile.maxY, Mathf.Sin(t * Mathf.PI));

                Vector3 diff = v2 - v1;
                // LookRotation needs a non-zero direction, so the rotation is kept when the
                // projectile did not move.
                if (diff != Vector3.zero)
                {
                    Quaternion q = Quaternion.LookRotation(diff);
                    pro.ReplaceRotation(q);
                }
                pro.ReplacePosition(v2);
            } else {
			    //命中抵达目标
	            Vector3 targetPos = pro.targetPosition.value;

	            // Unless compactOnFloor is set, the landing point is raised by the launch height.
	            if (!pro.projectile.compactOnFloor)
	            {
		            targetPos.y += pro.projectile.fromPos.y;
	            }
                pro.ReplacePosition(targetPos);
                // Hits are raised before the bounce, and both use the snapped landing position.
                RaiseHit(pro);
                RaiseRefract(pro);
                
			    pro.isDying = true;
			    // Destroyed hands the entity to DestroySystem for removal.
			    pro.isDestroyed = true;
            }
	    }
    }

    /// <summary>
    /// Needs at least one bounce left and a living caster, whose ProjectileSender settings shape
    /// the new shot. It picks the nearest entity of the target faction other than the current
    /// locked unit, with no range limit. The new shot flies at double speed: distance 10 at speed
    /// 20 gives 10 / 20 × 0.5 = 0.25 s. It deals half the caster's HitDamage and carries one fewer
    /// bounce.
    /// </summary>
    private void RaiseRefract(GameEntity projectileEntity)
    {
        if (!projectileEntity.hasProjectileRefract)
            return;
        if (projectileEntity.projectileRefract.LeftTimes < 1)
            return;
        int currentLeft = projectileEntity.projectileRefract.LeftTimes - 1;
        var pos = projectileEntity.position.value;
        tmpEntities.Clear();
        var caster = _contexts.game.GetEntityWithId(projectileEntity.projectile.casterId);
        if (caster==null)
        {
            return;
        }

        var lookForFaction = projectileEntity.targetFaction.value;
        tmpEntities = _contexts.game.GetEntitiesWithFaction(lookForFaction).ToList();
        if (tmpEntities.Count <= 0)
        {
            return;
        }
                
        //从敌方群中找一个最近的
        float minDis = float.MaxValue;
        GameEntity nearestEnemy = null;
        foreach (var entity in tmpEntities)
        {
            // Reads lockedTargetUnit, so a refracting projectile must carry that component.
            if (entity.id.value == projectileEntity.lockedTargetUnit.TargetId)
            {
                continue;
            }
			var distance = (entity.position.value - pos).magnitude;
            //有当前unit而且不应该是那个 还要是更近的
            if (distance<minDis)
            {
                minDis = distance;
                nearestEnemy = entity;
            }
        }
        if (nearestEnemy==null)
        {
            return;
        }

        float now = UIService.getInstance().time;

        var enemyPos = nearestEnemy.position.value;
        float duration = minDis / caster.projectileSender.projectile.speed *0.5f;//设定的比较快一些
        // The apex is 20% of the distance, limited by the current height and 1.0. For example,
        // from ground level, distance 3 gives 0.6 and distance 10 gives 1.0.
        float midY = Mathf.Clamp(minDis * 0.2f, pos.y, 1.0f);
        float explodeRaidus = caster.projectileSender.projectile.explodeRadius;
        float damage = caster.attackCaster.HitDamage * 0.5f;
        uint masterId = projectileEntity.projectile.casterMasterId;
        bool compactOnFloor = caster.projectileSender.projectile.compactOnFloor;
        Quaternion q = Quaternion.LookRotation(new Vector3(enemyPos.x, midY, enemyPos.z) - pos);
        
        DotsUtils.CastProjectile(
            nearestEnemy.id.value, now, caster.projectileSender.projectile.assetPrefab, pos, duration, midY,
            damage, explodeRaidus, caster.id.value, masterId, compactOnFloor, enemyPos,q, lookForFaction,
            currentLeft
        );
    }

   
    /// <summary>
    /// Area damage when explodeRadius is above 0; otherwise a single hit on the locked unit, plus
    /// AbilityUtil.ReflectRangeHit.
    /// </summary>
    private void RaiseHit(GameEntity projectileEntity) {
        var p = projectileEntity.projectile;
        if (p.explodeRadius > 0) {
            var pos = projectileEntity.position.value;
            if (IsExplodeAffectAllies)
            {
                //重炮，齐射命中任何单位
                var entityGroup = _contexts.game.GetGroup(GameMatcher
                    .AllOf(GameMatcher.Position, GameMatcher.Health).NoneOf(GameMatcher.Dying));
                foreach (var enemy in entityGroup.GetEntities())
                {
                    var distance = (pos - enemy.position.value).magnitude;
                    //发现敌军
                    if (distance <= p.explodeRadius)
                    {
                        DotsUtils.CreateHit(p.damage, enemy.id.value, p.casterMasterId, HitType.Projectile);
                    }
                }
            }
            else
            {
                var lookForFaction = projectileEntity.targetFaction.value;
                //只对指定阵营爆炸
                ExplodeDamage(lookForFaction,pos, p, p.damage);
            }
        }
        else {//没有泛型攻击的直接按照单体攻击处理
            // The single-target path reads lockedTargetUnit, so that component must be present.
            DotsUtils.CreateHit(
                p.damage, 
                projectileEntity.lockedTargetUnit.TargetId, 
                p.casterMasterId,
                HitType.Projectile);

            AbilityUtil.ReflectRangeHit(projectileEntity, p, _contexts.game);
        }
    }

    /// <summary>
    /// Every entity of the given faction within the radius, edge included, takes the full damage,
    /// with no falloff by distance.
    /// </summary>
    private void ExplodeDamage(int lookForFaction, Vector3 explodePos, ProjectileComponent projectile, float damage)
    {
        tmpEntities = _contexts.game.GetEntitiesWithFaction(lookForFaction).ToList();
        if (tmpEntities.Count > 0)
        {
            foreach (var enemy in tmpEntities)
            {
                var distance = (explodePos - enemy.position.value).magnitude;
                //发现敌军
                if (distance <= projectile.explodeRadius)
                {
                    DotsUtils.CreateHit(damage, enemy.id.value, projectile.casterMasterId, HitType.Projectile);
                }
            }
        }
    }
}
