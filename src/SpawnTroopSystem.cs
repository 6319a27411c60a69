/*
 * During Battle, until the level ends, spawns neutral troops in timed batches. Each troop goes to
 * a random spawn point shifted by up to ±5 on x and z. One queued summon point is also spawned
 * each frame. The first batch uses the level's firstSpawnNum. Each later batch, one per
 * spawnInterval, is the living hero count times spawnNumWeight. State is static, so ResetTimes
 * must run before each level.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using UnityEngine;

public class SpawnTroopSystem : IExecuteSystem {
    readonly Contexts _contexts;

    private static float lastTimeSpawned = -9999;
    private static float battleLastTimePlayerSpawned = -9999;
    private static float battleLastTimeEnemySpawned = -9999;
    private static int spawnedWavesPlayer = 0;
    private static int spawnedWavesEnemy = 0;
    /// <summary>
    /// −1 marks that the first batch has not been spawned yet.
    /// </summary>
    private static int lastSpawnPosIndex = -1;

    /// <summary>
    /// Points added through EnqueueSummon. Only one is taken per frame, so a burst of summons
    /// spreads over several frames.
    /// </summary>
    private static Queue<Vector3> _summonNeutrualQueue = new Queue<Vector3>();
    private static Vector3 spawnPosVec = Vector3.zero;
    private ConfigService configService;
    private GameConfig GameConfig;

    private static int diesNumTriggerRainforcements;

    private static int enemyDiesNumTriggerRainforcements;//敌军死亡数量

    public SpawnTroopSystem(Contexts contexts)
    {
        _contexts = contexts;
        configService = ConfigService.getInstance();
        GameConfig = configService.GameConfig;
    }

    public void Execute()
    {
        //仅在战斗中 新布娃娃
        if (_contexts.game.battlefieldState.value == BattlefieldStateComponent.States.Battle
            && !LevelService.getInstance().IsLevelOver
            )
        {
            SpawnForBattle();
            if (_summonNeutrualQueue.Count > 0)
            {
                spawnPosVec = _summonNeutrualQueue.Dequeue();
                DotsUtils.SpawnTroop(ConfigService.getInstance().GetRandomTroopConf(), spawnPosVec, FactionDefines.NEUTRAL,0);
            }
            
        }
    }

    public static void ResetTimes()
    {
        lastSpawnPosIndex = -1;
        lastTimeSpawned = -9999;
        _summonNeutrualQueue.Clear();
    }

    public static void EnqueueSummon(Vector3 point)
    {
        _summonNeutrualQueue.Enqueue(point);
    }


    private void SpawnForBattle()
    {
        float now = UIService.getInstance().time;
        var levelCfg = LevelService.getInstance().curCsvMap;
        if (now - lastTimeSpawned >= LevelService.getInstance().spawnInterval)
        {
            if (lastSpawnPosIndex == -1)
            {
                RandomSpawnBatch(levelCfg.firstSpawnNum);
                // Any value other than −1 marks the first batch as done.
                lastSpawnPosIndex = LevelService.getInstance().spawnPosList.Count;
            }
            else
            {
                //之后依据活着的英雄数量乘以权重 为额外数目，
                var heroGroup = _contexts.game.GetGroup(GameMatcher
                    .AllOf(GameMatcher.Hero).NoneOf(GameMatcher.Dying));
                //现在战斗中活着的，现在在场上的人的数量 
                var extraNum = (int) (heroGroup.count * LevelService.getInstance().spawnNumWeight);
                RandomSpawnBatch(extraNum);
            }

            lastTimeSpawned = now;
        }
    }


    private void RandomSpawnBatch(int max)
    {
        var levelService = LevelService.getInstance();
        for (int i = 0; i < max; i++)
        {
            // Floored into an index of spawnPosList. The list must be non-empty for the lookup
            // below.
            lastSpawnPosIndex = Mathf.FloorToInt(ThreadSafeRandom.Range(0, levelService.spawnPosList.Count));
            spawnPosVec = levelService.spawnPosList[lastSpawnPosIndex];
            spawnPosVec.x += ThreadSafeRandom.Range(-5.0f, 5.0f);
            spawnPosVec.z += ThreadSafeRandom.Range(-5.0f, 5.0f);
            // The troop config comes from the list index chosen by
            // LevelService.GetRandomSpawnIndex. Master id 0 leaves the troop without an owning
            // hero.
            DotsUtils.SpawnTroop(ConfigService.getInstance().GameConfig.TroopsList[levelService.GetRandomSpawnIndex()],
                spawnPosVec, FactionDefines.NEUTRAL,0);
        }
    }
}
