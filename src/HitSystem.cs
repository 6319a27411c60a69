/*
 * Resolves each Hit entity against its receiver. The owning hero (the receiver's master, or the
 * receiver itself) is flagged power-dirty, and damage becomes 0 while an invincibility buff is
 * unexpired. Negative damage heals, up to buffed max health. A troop reaching 0 leaves a DeadTroop
 * marker for its hero. A hero reaching 0 creates a DeadTroopRemaster request when an attacking
 * hero is known, posts a death notice on the main thread, and marks its team center Destroyed.
 * Every Hit entity is destroyed whether or not it applied.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using UnityEngine;

public class HitSystem : ReactiveSystem<GameEntity>
{
    private readonly Contexts _contexts;

    /// <summary>
    /// Scratch fields reused by each hit inside Execute. tmpReceiverHero is reset to null per hit.
    /// </summary>
    static Vector3 tmpPos = Vector3.zero;
    static uint tmpReceiverHeroId = 0;
    static GameEntity tmpReceiverHero = null;
    private static float _now;

    public HitSystem(Contexts contexts) : base(contexts.game)
    {
        _contexts = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.Hit);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasHit;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        _now = UIService.getInstance().time;
        foreach (var e in entities)
        {
            var receiver = _contexts.game.GetEntityWithId(e.hit.AttackReceiver);
            // Hits on missing, healthless or already dying receivers do nothing, but the Hit is
            // still destroyed at the end.
            if (receiver != null && receiver.hasHealth && !receiver.isDying)
            {
                float dmg = e.hit.Damage;
                tmpReceiverHero = null;
                if (receiver.hasMasterId)
                {
                    tmpReceiverHeroId = receiver.masterId.value;
                    tmpReceiverHero = _contexts.game.GetEntityWithId(tmpReceiverHeroId);
                }else if (receiver.hasHero)
                {
                    tmpReceiverHeroId = receiver.id.value;
                    tmpReceiverHero = receiver;
                }
                if (tmpReceiverHero != null)
                {
                    tmpReceiverHero.isHeroPowerDirty = true;
                    // Only positive damage checks the buff. A buff found expired is removed, and
                    // this hit's damage goes through.
                    if (dmg > 0 && tmpReceiverHero.hasInvincibleBuff)
                    {
                        //无敌buff 存在
                        var endTime = tmpReceiverHero.invincibleBuff.endTime;
                        if (_now > endTime)
                        {
                            tmpReceiverHero.RemoveInvincibleBuff();
                        }
                        else
                        {
                            dmg = 0;//无敌时间内 伤害判定为0
                        }
                    }
                }
                
                // Negative damage heals, and zero damage leaves health untouched.
                if (dmg != 0)
                {
                    float newHealth = receiver.health.value - dmg;
                    // A hero cannot die while he still has living troops; his health stops at 1.
                    if (newHealth <= 0 &&  receiver.hasHero)
                    {
                        //如果英雄血量归0 但是还有活着的护卫则蹭蹭掉为1
                        int countTemates = _contexts.game.GetEntitiesWithMasterId(receiver.id.value).Count(t => !t.isDying);
                        if (countTemates>0)
                        {
                            newHealth = 1; 
                        }
                    }

                    if (newHealth <= 0)
                    {
                        newHealth = 0;
                        // The marker stores the owning hero's id, config and position, which
                        // DeadTroopRemasterSystem later looks up by that hero id.
                        if (receiver.hasMasterId)
                        {
                            //是护卫阵亡，生成墓碑 并赋值 我的英雄
                            _contexts.game.CreateEntity().AddDeadTroop(tmpReceiverHeroId,(TroopConfig)receiver.configSo.value,receiver.position.value);
                        }

                        else if (receiver.hasHero)
                        {
                            //英雄阵亡战报
                            Color attackerColor;
                            string attackerName;
                            uint atackerMasterId = e.hit.AttackCasterMaster;
                            // A master id of 0 means no attacking hero, as with mist damage. In
                            // that case no remaster request is made, and the kill shows the system
                            // label in white.
                            if (atackerMasterId > 0)
                            {
                                // Hands this hero's dead-troop markers over to the attacking hero.
                                _contexts.game.CreateEntity().AddDeadTroopRemaster(tmpReceiverHeroId,atackerMasterId);
                    
                                var attacker = _contexts.game.GetEntityWithId(atackerMasterId);
                                attackerColor = ConfigService.getInstance().GetFactionColor(attacker.faction.value);
                                attackerName = attacker.heroMatch.value.nickname;
                                
                            }
                            else
                            {
                                attackerColor = Color.white;
                                attackerName = "【系统】";
                            }
                            var receiverName = receiver.heroMatch.value.nickname;
                            Color receiverColor = ConfigService.getInstance().GetFactionColor(receiver.faction.value);
                            // The UI call is queued on the main thread; names and colors are read
                            // into locals first.
                            utils.Loom.InvokeMain(()=> {
                                UIService.getInstance().NoticeDead(
                                    attackerColor, attackerName, receiverColor,receiverName);
                            });

                            //触发英雄死亡
                            _contexts.game.GetEntityWithTeamCenter(receiver.faction.value).isDestroyed = true;
                        }

                        // Runs for both troops and heroes, after the marker or notice above.
                        DotsUtils.TroopDie(receiver);
                    }
                    else
                    {
                        // Healing stops at buffed max. For example, max 100, health 95, damage −20
                        // gives 100.
                        float maxHp = receiver.healthMax.buffedValue;
                        if (newHealth >= maxHp)
                        {
                            newHealth = maxHp;
                        }
                    }

                    // Health is written even when it is 0.
                    receiver.ReplaceHealth(newHealth);
                }
            }

            // The Hit is consumed whether or not it changed anything.
            e.Destroy();
        }
    }
}
