/*
 * Each frame, chooses an action for every living hero that has no locked unit and no target
 * position: either lock onto another hero to fight, or pick a point to move toward. For each other
 * hero within AI_ESCAPE_DETECT_DISTANCE, an AI hero compares fight powers against its own courage.
 * A stronger foe pushes it away and adds the mist bounce force. A weaker or nearby foe becomes a
 * candidate to attack. With no fight target, an AI hero heads for a neutral troop outside the
 * mist, or else the map center. Reset must run before Execute, because heroIsFightToDeathList is
 * null until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Entitas;
using UnityEngine;
using Random = System.Random;

public class HeroFindTargetSystem : IExecuteSystem
{
    readonly Contexts _contexts;
    private readonly GameContext _game;
    /// <summary>
    /// Rebuilt at the start of each Execute with the neutral troops outside the mist, then shared
    /// by every hero's search in that frame.
    /// </summary>
    private readonly List<GameEntity> neutralGroupNotInMist = new List<GameEntity>();
    /// <summary>
    /// Keyed by hero id; only the presence of a key is checked.
    /// </summary>
    public static Dictionary<uint, bool> heroIsFightToDeathList;//玩家主动战斗持续到死亡
    /// <summary>
    /// Difficulty setting. Below 0.1, AI heroes flip the power ratio against the player. Values of
    /// 0.5 and 0.1 or less also enable the extra respawns in DeadTroopRemasterSystem.
    /// </summary>
    public static float Inteligence = 1f;
    /// <summary>
    /// MistShrinkSystem writes the mist shrink progress here.
    /// </summary>
    public static float InteligencePhrase = 1f;

    public HeroFindTargetSystem(Contexts contexts)
    {
        _contexts = contexts;
        _game = contexts.game;
    }

    public static void Reset()
    {
        heroIsFightToDeathList = new Dictionary<uint, bool>();
    }
    public void Execute()
    {
        float now = UIService.getInstance().time;
        // Only idle heroes get new decisions, while allHeros also includes busy heroes, so those
        // can still be chosen as targets.
        var heroGroup = _game.GetGroup(GameMatcher
            .AllOf(GameMatcher.Hero).NoneOf(GameMatcher.LockedTargetUnit,GameMatcher.TargetPosition,GameMatcher.Dying)
        );
        var allHeros = _game.GetGroup(GameMatcher.AllOf(GameMatcher.Hero).NoneOf(GameMatcher.Dying));
        
        var neutralGroup = _game.GetEntitiesWithFaction(FactionDefines.NEUTRAL);
        CalcNeutralGroupNotInMist(neutralGroup);

        int maxFindRoundInNeutral = 5;

        foreach (var h in heroGroup.GetEntities())
        {
            GameEntity closetMatched = null;
            // The starting threshold is attack range plus army radius, so the no-advantage branch
            // only accepts heroes closer than that.
            float closetMatchedD = h.attackCaster.Range + h.hero.ArmyRadius;
            GameEntity nearetNeturalGrp = null;
            
            int heroCreationIdx = h.creationIndex;
            Vector3 selfPos = h.position.value;
            uint selfFightPower = h.hero.FightPower;
            float selfCourage = h.hero.Courage;
            bool isPlayerManaged = h.isPlayerManaged;
            
            Vector3 runTowardVec = Vector3.zero;

            foreach (var other in allHeros)
            {
                if (other == h)
                {
                    continue;
                }

                Vector3 vecFromOther = selfPos - other.position.value;
                // This is the real distance, since it uses magnitude.
                float distanceFromOther = vecFromOther.magnitude;
                if (distanceFromOther > ConfigService.AI_ESCAPE_DETECT_DISTANCE)
                {
                    continue;
                }
                float advantage = 0;
                bool isHeroFightToDeath = heroIsFightToDeathList.ContainsKey(h.id.value);
                // A count of 2 means this hero and exactly one rival. In such a duel the AI never
                // weighs advantage, which stays 0, so it fights.
                bool onlyOneHero = allHeros.count == 2;
                // Player-managed and fight-to-death heroes skip this block. Their advantage stays
                // 0, so they treat every nearby hero as beatable.
                if (!isPlayerManaged && !isHeroFightToDeath && !onlyOneHero)
                {
                    if (other.isPlayerManaged && Inteligence < 0.1f)
                    {
                        //降低玩家难度 玩家敌人会无视战力差距
                        advantage = ((float) selfFightPower) / ((float) other.hero.FightPower) - selfCourage;
                    }
                    else
                    {
                        // Opponent power divided by own power, minus courage. For example,
                        // opponent 150, self 100, courage 0.3 gives 1.5 − 0.3 = 1.2, which is
                        // above 0, so the hero flees.
                        advantage = ((float) other.hero.FightPower) / ((float) selfFightPower) - selfCourage;
                    }

                    if (advantage > 0)
                    {
                        // vecFromOther points from the other hero to this one, so each stronger
                        // hero adds one unit of push away from it.
                        runTowardVec += vecFromOther.normalized;
                    }

                    // The mist force is added once for every nearby hero checked, so it grows with
                    // the number of neighbors.
                    runTowardVec += LevelService.getInstance().CalcMistBounceForce(selfPos, h.hero.ArmyRadius);
                }

                // A hero that is not stronger is taken only if it is nearer than the best distance
                // so far.
                if (advantage <= 0)
                {
                    //对方不比我强 
                    if (distanceFromOther < closetMatchedD)
                    {
                        //进入攻击范围满足条件，打他
                        closetMatchedD = distanceFromOther;
                        closetMatched = other;
                    }
                }
                else
                {
                    //对方比我强，考虑背水一战
                    if (distanceFromOther < ConfigService.AI_LASTSTAND_DISTANCE && h.hero.numTroops > ConfigService.AI_LASTSTAND_MIN_TROOPNUM)
                    {
                        // A stronger hero is still engaged at last-stand distance when this hero
                        // has enough troops. The best distance is overwritten without comparison,
                        // so a later qualifying hero replaces an earlier, nearer one.
                        closetMatchedD = distanceFromOther;
                        closetMatched = other;
                    }
                    else if (distanceFromOther < h.hero.ArmyRadius && advantage <= 1)
                    {
                        closetMatchedD = distanceFromOther;
                        closetMatched = other;
                    }
                }
            }

            if (closetMatched != null)
            {
                uint lockedId = closetMatched.id.value;
                h.ReplaceLockedMasterTarget(lockedId,now);
                
                if (!h.isPlayerManaged)
                {
                    PlayerSkillCastHelper.CastPlayerSkill(h.heroMatch.value.playerSkills,
                        PlayerSkillCastHelper.PlayerSkillTrigertime.WhenLocked, h.id.value);    
                }
                
                //1.先攻击该英雄的护卫
                GameEntity firstLeft = null;
                // The target's first troop is locked if it has any troops; otherwise the target
                // hero itself is locked.
                var heroMates = _game.GetEntitiesWithMasterId(lockedId).ToList();
                if (heroMates.Count == 0)
                {
                    firstLeft = closetMatched;
                }
                else
                {
                    firstLeft = heroMates[0];
                }
                
                h.ReplaceLockedTargetUnit(firstLeft.id.value,now);
                // The locked unit's own counter rises by one.
                firstLeft.ReplaceLockedCount(firstLeft.lockedCount.value + 1);
                // If the player's hero is locking this hero in return, this hero is marked
                // fight-to-death, and on later frames it no longer weighs advantage.
                if (closetMatched.isPlayerManaged && closetMatched.hasLockedMasterTarget 
                                                  && closetMatched.lockedMasterTarget.TargetId == h.id.value)
                {
                    heroIsFightToDeathList[h.id.value] = true;
                }
            }
            else if(!isPlayerManaged)
            {
                //没有攻击的，去拿中立
                nearetNeturalGrp = FindNearestNeutral(selfPos, maxFindRoundInNeutral,heroCreationIdx);
                if (nearetNeturalGrp != null)
                {
                    Vector3 vecFromNeutral = nearetNeturalGrp.position.value - selfPos;
                    runTowardVec+=vecFromNeutral;
                }

                // Vector3.Equals compares exactly, so this fallback applies only when no flee
                // force, no mist force, and no neutral target added anything.
                if (runTowardVec.Equals(Vector3.zero))
                {
                    runTowardVec += new Vector3(ConfigService.MAP_CENTER_X - selfPos.x, 0, ConfigService.MAP_CENTER_Z - selfPos.z);
                }

                // The target is one unit along the chosen direction. Because the hero now has
                // TargetPosition, later frames skip it until that component is removed.
                selfPos += runTowardVec.normalized;
                h.ReplaceTargetPosition(selfPos);
                
                if (!h.isPlayerManaged)
                {
                    PlayerSkillCastHelper.CastPlayerSkill(h.heroMatch.value.playerSkills,
                        PlayerSkillCastHelper.PlayerSkillTrigertime.WhenRun, h.id.value);    
                }
            }
        }

    }

    /// <summary>
    /// Walks the precomputed list, skipping entries in the mist, and keeps the closest one under
    /// AI_NEUTRAL_DETECT_DISTANCE. The counter is checked after each neutral that is not skipped,
    /// so a limit of 5 compares at most 6 of them. If none is close enough, it falls back to
    /// list[creationIndex % count], which spreads different heroes over different neutrals. It
    /// returns null only when the list is empty.
    /// </summary>
    private GameEntity FindNearestNeutral(Vector3 selfPos,int maxTryTime, int creationIndex)
    {
        GameEntity targetNeutral = null;
        float minDistance = ConfigService.AI_NEUTRAL_DETECT_DISTANCE;//比这还远的不管它。
        int curTry = 0;
        foreach (var neutral in neutralGroupNotInMist)
        {
            var neutralPos = neutral.position.value;
            if (LevelService.getInstance().IsInMist(neutralPos))
            {
                continue;//跳过迷雾中心内的中立，只追脚边的肉丝
            }
            var offset = neutralPos - selfPos;
            float dis = offset.magnitude;
            if (dis < minDistance)
            {
                minDistance = dis;
                targetNeutral = neutral;
            }

            if (++curTry > maxTryTime)
            {
                break;
            }
        }

        if (targetNeutral == null && neutralGroupNotInMist.Count>0)
        {
            return neutralGroupNotInMist[creationIndex % neutralGroupNotInMist.Count];
        }
        return targetNeutral;
    }

    /// <summary>
    /// 只计算迷雾外的中立军
    /// 效率较高，减少每次重复计算
    /// </summary>
    private void CalcNeutralGroupNotInMist(ICollection<GameEntity> neutralGroup)
    {
        // The list field is reused across frames, so it is cleared before being refilled.
        neutralGroupNotInMist.Clear();
        foreach (var neutral in neutralGroup)
        {
            var neutralPos = neutral.position.value;
            if (LevelService.getInstance().IsInMist(neutralPos))
            {
                continue;
            }
            neutralGroupNotInMist.Add(neutral);
        }
    }
}
