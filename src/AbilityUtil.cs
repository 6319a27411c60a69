/*
 * Applies two chance-based combat abilities whose settings come from an entity's ability config
 * values. FrozenCaster lets an attacker slow the entity it hits with a timed debuff and a visual
 * effect. ReflectRangeHit lets the target of a damaging projectile produce a new hit scaled from
 * that projectile's damage. Both copy the config values into the static scratch fields,
 * overwriting them on every call, and compare ThreadSafeRandom.Range0_1 against the trigger rate.
 */
using UnityEngine;

public class AbilityUtil
{
  private static float tmpTriggerRate;
  private static float tmpHitPercent;
  private static float tmpDuration;

  public static void FrozenCaster(GameEntity attackerEntity, GameEntity receiverEntity)
  {
    if (attackerEntity.hasFrozenCasterAbility)
    {
      // values[0] is a chance in the 0–1 range: with 0.25 the ability fires only when the roll is
      // below 0.25.
      tmpTriggerRate = attackerEntity.frozenCasterAbility.conf.values[0];
      tmpHitPercent = attackerEntity.frozenCasterAbility.conf.values[1];
      tmpDuration = attackerEntity.frozenCasterAbility.conf.values[2];
      if (ThreadSafeRandom.Range0_1() < tmpTriggerRate)
      {
        var curTime = UIService.getInstance().time;
        // The debuff runs from the cached UI time to that time plus the duration: at time 10 with
        // duration 3 it ends at 13.
        receiverEntity.ReplaceFrozenDebuff(curTime, curTime + tmpDuration, tmpHitPercent);
        // 减速特效播放
        AddEffectToTarget(receiverEntity, ConfigService.getInstance().GameConfig.PrefabForFrozen, tmpDuration);
      }
    }
  }

  public static void ReflectRangeHit(GameEntity projectileEntity, ProjectileComponent projectile, GameContext gameContext)
  {
    if (projectile.damage > 0)
    {
      var targetTroopEntity = gameContext.GetEntityWithId(projectileEntity.lockedTargetUnit.TargetId);
      if (targetTroopEntity != null)
      {
        if (targetTroopEntity.hasReflectRangeHitAbility)
        {
          tmpTriggerRate = targetTroopEntity.reflectRangeHitAbility.conf.values[0];
          tmpHitPercent = targetTroopEntity.reflectRangeHitAbility.conf.values[1];
          if (ThreadSafeRandom.Range0_1() < tmpTriggerRate)
          {
            // A 100-damage projectile with a hit percent of 0.2 yields a 20-damage hit.
            var reflectDamage = projectile.damage * tmpHitPercent;
            // Receiver stays 0 when the target has neither a master id nor a hero component.
            uint receiver = 0;
            if (targetTroopEntity.hasMasterId)
            {
              receiver = targetTroopEntity.masterId.value;
            }
            else if (targetTroopEntity.hasHero)
            {
              receiver = targetTroopEntity.id.value;
            }

            DotsUtils.CreateHit(reflectDamage, projectile.casterId, receiver, HitType.Normal);
          }
        }
      }
    }
  }

  public static void AddEffectToTarget(GameEntity receiverEntity, GameObject effPrefab,
    float autoRemoveInSec)
  {
    // Entities without a view get no effect, and the view is assumed to be a TroopViewController.
    if (receiverEntity.hasView)
    {
      ((TroopViewController)receiverEntity.view.value).AddEffect(effPrefab, autoRemoveInSec);
    }
  }
}
