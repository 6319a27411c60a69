/*
 * Static helpers that create, re-own and destroy entities in the shared game context. Heroes and
 * troops are built the same way. Stats come from ConfigService, a common set of components is
 * added and skills are filtered by star. Then LifetimeAbility turns skill abilities into
 * components, and MasterBuffLifetime applies a master's max-HP buff; that buff reads HealthMax, so
 * it runs last. Attacks become separate Hit or Projectile entities, LockedCount tracks how many
 * units target an entity, and ClearScene destroys entities group by group.
 */
using System;
using System.Collections.Generic;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using DesperateDevs.Utils;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class DotsUtils {

    /// <summary>
    /// Creates a team-centre entity that copies the hero's position, rotation and faction and keeps
    /// a reference to the hero. TeamCenter.faction is a primary index, so a second centre for the
    /// same faction can't be added while the first exists.
    /// </summary>
    public static void SpawnTeam(GameEntity heroEntity, GameObject prefabTeamCenter) {
        var es = Contexts.sharedInstance.game.CreateEntity();
        es.AddPosition(heroEntity.position.value);
        // 运动朝向和所在阵营同步
        es.AddRotation(heroEntity.rotation.value);
        // 需要自动缩放
        es.AddViewPrefab(prefabTeamCenter);
        // 需要归并对象引用
        es.AddTeamCenter(heroEntity.faction.value, heroEntity);
    }

    /// <summary>
    /// Builds a hero from its config and match data; matchVO must be non-null because its level
    /// feeds CalcHeroVals. Player-faction heroes face +x and are flagged player managed, while
    /// every other faction faces -x.
    /// </summary>
    public static GameEntity SpawnHero(HeroConfig heroConfig, byte star, Vector3 spawnPos, int faction, HeroMatchVO matchVO) {
        ConfigService.getInstance().CalcHeroVals(star, matchVO.level, out var hp, out var atk,
            out var moveSpeed);

        GameEntity es = Contexts.sharedInstance.game.CreateEntity();

        float courage = 1f; // 跨阵营攻击勇气
        // Non-player courage depends on the global intelligence value. Below 0.5 it is 10 -
        // intelligence * 9, so 0 gives 10 and 0.4 gives 6.4; from 0.5 up it is random between 0.9
        // and 1.1.
        if (faction != PlayerModel.FactionPlayer) {
            if (HeroFindTargetSystem.Inteligence < 0.5f) {
                courage = 10 - HeroFindTargetSystem.Inteligence * 9f;
                
            } else {
                courage = ThreadSafeRandom.Range(0.9f, 1.1f);
            }
        }

        // 目前是固定半径，实际应该是计算出来
        float calcArmyRadius = RuleCalculator.CalcArmyRadius(0);
        Vector3 calcArmyCenterPos = RuleCalculator.CalcArmyCenterPos(calcArmyRadius);
        es.AddHero(1, calcArmyRadius, calcArmyCenterPos, 0, courage);
        es.AddFaction(faction);

        es.AddHealth(hp);
        es.AddHealthMax(hp, hp);
        es.AddId(IdService.GetNextId());
        es.AddWalkable(moveSpeed, 0);
        es.AddPosition(spawnPos);

        es.AddRotation(faction == PlayerModel.FactionPlayer ? Quaternion.LookRotation(Vector3.right) : Quaternion.LookRotation(Vector3.left));

        es.AddViewPrefab(heroConfig.assetPrefab);
        es.AddConfigSo(heroConfig);
        es.AddLockedCount(0);

        es.AddGivenUpList(new Dictionary<uint, float>());
        es.AddHeroMatch(matchVO);
        es.isHeroPowerDirty = true;

        // BuffedHitDamage starts at 0 here, as in SpawnTroop and TroopChangeMaster.
        es.AddAttackCaster(atk, heroConfig.attackRange, heroConfig.attackDuration,
            heroConfig.attackCastDuration,
            heroConfig.attackCd, 0f);
        if (heroConfig.useProjectile) {
            es.AddProjectileSender(heroConfig.projectile);
        }

        // 计算出可以选中的技能列表
        es.AddSpellCaster(CalcFilterSpells(star, heroConfig.Skills), atk);
        // LifetimeAbility scans the spellCaster added just above, so it must come after it. The
        // hero is passed as its own master, so its own max-HP ability scales its health.
        LifetimeAbility(es);
        MasterBuffLifetime(es, es);

        if (faction == PlayerModel.FactionPlayer) {
            es.isPlayerManaged = true;
            // Only one id is kept, so a later player hero overwrites it.
            PlayerModel.getInstance().playerHeroId = es.id.value;
        }

        es.isIdle = true;

        return es;
    }

    /// <summary>
    /// Builds a troop, optionally owned by the hero with masterId. Without a found master it uses
    /// level 1 and star 0. With one, level and star come from that master's troopLvs and troopStars
    /// at troopConfig.troopIndex, so those lists must be that long.
    /// </summary>
    public static GameEntity SpawnTroop(TroopConfig troopConfig, Vector3 spawnPos, int faction = FactionDefines.NEUTRAL,
        uint masterId = 0) {
        int level = 1;
        byte star = 0;
        GameEntity mGameEntity = null;
        if (masterId > 0) {
            mGameEntity = Contexts.sharedInstance.game.GetEntityWithId(masterId);
        }

        if (null != mGameEntity) {
            level = mGameEntity.heroMatch.value.troopLvs[troopConfig.troopIndex];
            star = mGameEntity.heroMatch.value.troopStars[troopConfig.troopIndex];
            if (mGameEntity.isPlayerManaged) {
                PlayerModel.getInstance().AddTaskNum(TaskIdDefines.RecruiteSlaves, 1, true);
            }
        }

        ConfigService.getInstance().CalcTroopVals(troopConfig.troopIndex, star, level, out float health,
            out float attack, out float walkSpeed);
        var es = Contexts.sharedInstance.game.CreateEntity();
        es.AddAwakenStar(star);
        es.AddFaction(faction);

        es.AddHealth(health);
        es.AddHealthMax(health, health);
        es.AddId(IdService.GetNextId());

        es.AddWalkable(walkSpeed, 0);
        es.AddPosition(spawnPos);
        es.AddRotation(faction == PlayerModel.FactionPlayer ? Quaternion.LookRotation(Vector3.right) : Quaternion.LookRotation(Vector3.left));

        es.AddViewPrefab(troopConfig.assetPrefab);
        es.AddConfigSo(troopConfig);
        es.AddLockedCount(0);

        es.AddGivenUpList(new Dictionary<uint, float>());
        // MasterId is added whenever masterId is above 0, even if that hero wasn't found; the buff
        // below needs the found entity.
        if (masterId > 0) {
            es.AddMasterId(masterId);
        }

        es.AddAttackCaster(attack, troopConfig.attackRange, troopConfig.attackDuration,
            troopConfig.attackCastDuration,
            troopConfig.attackCd, 0f);

        if (troopConfig.useProjectile) {
            es.AddProjectileSender(troopConfig.projectile);
        }

        // 计算出可以选中的技能列表
        es.AddSpellCaster(CalcFilterSpells(star, troopConfig.Skills), attack);
        LifetimeAbility(es);
        if (null != mGameEntity) {
            MasterBuffLifetime(es, mGameEntity);
        }

        es.isIdle = true;

        return es;
    }
    
    /// <summary>
    /// Moves a troop to a new master. Owner id and faction change, and stats are rebuilt through
    /// GetWizardByLevel from the new master's level for this troopIndex. Health is reset to the
    /// full new value, and configSo must hold a TroopConfig. Ability components are only added or
    /// replaced; none are removed.
    /// </summary>
    public static void TroopChangeMaster(GameEntity troop, GameEntity master) {
        troop.ReplaceMasterId(master.id.value);
        troop.ReplaceFaction(master.faction.value);
        
        var matchVO = master.heroMatch.value;
        var troopConfig = troop.configSo.value as TroopConfig;
        
        // Star only decides which skills pass CalcFilterSpells; stats come from the level alone.
        byte star = matchVO.troopStars[troopConfig.troopIndex];
        int level = matchVO.troopLvs[troopConfig.troopIndex];
        // 召唤物属性联动Master
        NTCsvWizard csv = ConfigService.getInstance().GetWizardByLevel(troopConfig.troopIndex, level);
        float health = csv.hpTop;
        float attack = csv.attackPhys;
        float walkSpeed = csv.moveSpeed;
        
        troop.ReplaceHealth(health);
        troop.ReplaceHealthMax(health, health);
        troop.ReplaceWalkable(walkSpeed, 0);
        troop.ReplaceAttackCaster(attack, troopConfig.attackRange, troopConfig.attackDuration,
            troopConfig.attackCastDuration,
            troopConfig.attackCd, 0f);
        
        // 召唤物技能
        troop.ReplaceSpellCaster(CalcFilterSpells(star, troopConfig.Skills), attack);
        LifetimeAbility(troop);
        MasterBuffLifetime(troop, master);
        

        if (master.isPlayerManaged) {
            PlayerModel.getInstance().AddTaskNum(TaskIdDefines.RecruiteSlaves, 1, true);
        }
    }

    /// <summary>
    /// Turns each spell's LifeAbility into the matching ability component. Spells without one are
    /// skipped, and unhandled types only log a warning. Because Replace is used, two spells with
    /// the same ability type leave the later one in place.
    /// </summary>
    public static void LifetimeAbility(GameEntity entity) {
        if (entity.hasSpellCaster) {
            var spellCount = entity.spellCaster.spellList.Count;
            for (int i = 0; i < spellCount; i++) {
                var spell = entity.spellCaster.spellList[i];
                var ability = spell.SpellConfig.LifeAbility;
                if (null == ability) continue;
                if (ability.type == AbilityType.DianWeiMaxHP) {
                    entity.ReplaceMaxHpAbility(ability);
                }
                else if (ability.type == AbilityType.ReflectRangeHit) {
                    entity.ReplaceReflectRangeHitAbility(ability);
                }
                else if (ability.type == AbilityType.FrozenCaster) {
                    entity.ReplaceFrozenCasterAbility(ability);
                }
                else {
                    Debug.LogWarning("DotsUtils/160 未处理的AbilityType" + ability.type);
                }
            }
        }
    }

    /// <summary>
    /// If the master holds a max-HP ability, the troop's health and buffed max become base max
    /// times values[0], and the base stays. Example: base 100 with values[0] 1.5 gives health 150
    /// and HealthMax (100, 150).
    /// </summary>
    private static void MasterBuffLifetime(GameEntity troop, GameEntity master) {
        if (null == master) return;
        if (master.hasMaxHpAbility) {
            float baseHealth = troop.healthMax.value;
            float buffedHealth = baseHealth * master.maxHpAbility.conf.values[0];
            troop.ReplaceHealth(buffedHealth);
            troop.ReplaceHealthMax(baseHealth, buffedHealth);
        }
    }

    /// <summary>
    /// Keeps the skills whose RequireStar is at most star, in config order, each wrapped in a fresh
    /// VO. Example: star 2 with RequireStar 0, 2 and 3 keeps the first two. An empty list gives an
    /// empty result.
    /// </summary>
    public static List<SpellCasterVO> CalcFilterSpells(byte star, List<SkillConfig> Skills) {
        var spellCasterVos = new List<SpellCasterVO>();
        foreach (var skillConfig in Skills) {
            if (star >= skillConfig.RequireStar) {
                spellCasterVos.Add(new SpellCasterVO() {
                    SpellConfig = skillConfig
                });
            }
        }

        return spellCasterVos;
    }

    /// <summary>
    /// Adds a new entity that holds only a Hit. When newbie protection is at least 0.01 and the
    /// receiver is in the player faction, damage is scaled by 1 - 0.5 * rate, so a rate of 1 halves
    /// it. If the receiver is missing, damage is not scaled, but the hit is still created.
    /// </summary>
    public static void CreateHit(float attackCasterHitDamage, uint receiverId, uint casterMasterId, HitType type) {
        if (LevelService.NewbeProtectRate >= 0.01f) { // 在免伤范围内
           var receiverE = Contexts.sharedInstance.game.GetEntityWithId(receiverId);
           if (null != receiverE && receiverE.faction.value == PlayerModel.FactionPlayer) {
               var damageScale = 1f - 0.5f * LevelService.NewbeProtectRate;
               attackCasterHitDamage *= damageScale;
           }
        }
        Contexts.sharedInstance.game.CreateEntity().AddHit(attackCasterHitDamage, receiverId, casterMasterId, type);
    }

    /// <summary>
    /// Adds delta to the target's LockedCount. Unknown ids and entities without the component are
    /// ignored, and the result is not clamped.
    /// </summary>
    public static void UpdateLockCount(uint entityId, int delta) {
        var ent = Contexts.sharedInstance.game.GetEntityWithId(entityId);
        if (null != ent) {
            if (ent.hasLockedCount) {
                ent.ReplaceLockedCount(ent.lockedCount.value + delta);
            }
        }
    }
    
    public static void UpdateLockCountToHeal(uint entityId, int delta) {
        var ent = Contexts.sharedInstance.game.GetEntityWithId(entityId);
        if (null != ent) {
        }
    }

    /// <summary>
    /// Puts a unit into its dead state. It stops idling, moving and attacking, and it releases its
    /// locked target, which lowers that target's LockedCount by one. It is flagged Dying and
    /// Destroyed, and its health is set to 0, which fires the Health Self event.
    /// </summary>
    public static void TroopDie(GameEntity receiverEntity) {
        receiverEntity.isIdle = false;
        receiverEntity.isMoving = false;
        if (receiverEntity.hasAttacking) {
            receiverEntity.RemoveAttacking();
        }

        if (receiverEntity.hasLockedTargetUnit) {
            UpdateLockCount(receiverEntity.lockedTargetUnit.TargetId, -1);
        }

        receiverEntity.isDying = true;
        receiverEntity.isDestroyed = true;
        // profile: DieSystem 160B
        receiverEntity.ReplaceHealth(0);
    }

    /// <summary>
    /// Unknown ids are ignored.
    /// </summary>
    public static void TroopDieById(uint entityId) {
        var ent = Contexts.sharedInstance.game.GetEntityWithId(entityId);
        if (null == ent) return;
        TroopDie(ent);
    }

    /// <summary>
    /// Creates a projectile entity at fromPos, with the locked target and now as its lock time.
    /// ProjectileRefract is added only when the refract count is positive.
    /// </summary>
    public static void CastProjectile(uint lockedTargetId, float now, GameObject assetPrefab,
        Vector3 fromPos, float missileDuration, float maxY,
        float damage, float explodeRadius, uint attackerId,
        uint casterMasterId, bool compactOnFloor, Vector3 targetPos, Quaternion towardsRot, int targetFaction, int refractTimes) {
        var es = Contexts.sharedInstance.game.CreateEntity();
        es.AddLockedTargetUnit(lockedTargetId, now);
        es.AddViewPrefab(assetPrefab);
        es.AddProjectile(fromPos, now, missileDuration, maxY, damage, explodeRadius, attackerId, casterMasterId,
            compactOnFloor);
        es.AddTargetPosition(targetPos);
        es.AddPosition(fromPos);
        es.AddRotation(towardsRot);
        es.AddTargetFaction(targetFaction);
        if (refractTimes > 0) {
            es.AddProjectileRefract(refractTimes);
        }
    }

    /// <summary>
    /// Destroys units with Health, then projectiles, stackable buffs, remaster records and team
    /// centres. Each group's array is fetched after the previous loop, so entities already
    /// destroyed are not met again. Remaster records are destroyed directly, without view
    /// unbinding.
    /// </summary>
    public static void ClearScene() {
        // 超级安全的按 类型 来清理
        var units = Contexts.sharedInstance.game.GetGroup(GameMatcher.Health).GetEntities();
        foreach (var entity in units) {
            ClearGameEntity(entity);
        }

        var projs = Contexts.sharedInstance.game.GetGroup(GameMatcher.Projectile).GetEntities();
        foreach (var entity in projs) {
            ClearGameEntity(entity);
        }

        var buffs = Contexts.sharedInstance.game.GetGroup(GameMatcher.StackableBuff).GetEntities();
        foreach (var entity in buffs) {
            ClearGameEntity(entity);
        }

        var remasters = Contexts.sharedInstance.game.GetGroup(GameMatcher.DeadTroopRemaster).GetEntities();
        foreach (var entity in remasters) {
            Debug.Log("DotsUtils/todo 有漏的，需要清理");
            entity.Destroy();
        }

        var teamCenters = Contexts.sharedInstance.game.GetGroup(GameMatcher.TeamCenter).GetEntities();
        foreach (var entity in teamCenters) {
            ClearGameEntity(entity);
        }
    }

    /// <summary>
    /// The view is unbound before Destroy, while the view component can still be read.
    /// </summary>
    public static void ClearGameEntity(GameEntity gameEntity) {
        // 其子对象 MainRootGo 也会被清理
        if (gameEntity.hasView) {
            gameEntity.view.value.UnbindEntity(true);
        }

        gameEntity.Destroy();
    }

    /// <summary>
    /// 寻找某个实体单位附近的单位
    /// </summary>
    public static GameEntity FindNearest(GameEntity[] gameEntityWithPosition, GameEntity origin, float fromMaxRange) {
        var maxDistance = fromMaxRange;
        GameEntity findOrNull = null;
        var originPos = origin.position.value;
        var len = gameEntityWithPosition.Length;
        for (int i = 0; i < len; ++i) {
            var item = gameEntityWithPosition[i];
            if (item == origin) continue;
            var deltaPos = originPos - item.position.value;
            var distance = deltaPos.magnitude;
            if (distance < maxDistance) {
                maxDistance = distance; // 不断更新最短距离
                findOrNull = item; // 记录下这个更近的
            }
        }

        return findOrNull;
    }

    /// <summary>
    /// 寻找实体的主人
    /// </summary>
    public static GameEntity FindMaster(GameEntity troopOrHero) {
        if (troopOrHero.hasHero) {
            return troopOrHero;
        }

        if (troopOrHero.hasMasterId) {
            var mGameEntity = Contexts.sharedInstance.game.GetEntityWithId(troopOrHero.masterId.value);
            if (null != mGameEntity) {
                return mGameEntity;
            }
        }

        return null;
    }
}
