/*
 * Sets up, runs and scores one battle through a lazily created shared instance. PrepareLevel reads
 * the map row, builds a match entry for the player at index 0 and eleven AI entries, lays out the
 * playable area and hero spawn grid, and sets newbie protection. SetShrinkProgress narrows the
 * area as the battle goes on, and IsInMist and CalcMistBounceForce test positions against it.
 * Scores are kept per faction, with index 0 read as the player's. LevelOver slows time, and when
 * the camera callback fires, OnDelayLevelOver ranks the player and computes earnings.
 */
using DesperateDevs.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
using wackyWonders.Generation;
using Random = System.Random;

public class LevelService
{
    private static LevelService _instance;
    /* 地图可用的矩形区域 */
    public Rect curMapAvaiArea;
    /* 当前关卡csv配置 */
    public NTCsvMap curCsvMap;
    /* 布阵点容器 */
    public List<Vector3> spawnPosList = new List<Vector3>();
    public List<HeroMatchVO> matchVos = new List<HeroMatchVO>();
    /* 部队产生权重 */
    List<float> weightForTroopIdx;
    /* 队长产生点 */
    public List<Vector3> heroSpawnPosList = new List<Vector3>();
    public float spawnNumWeight = 0.5f;
    public float spawnInterval = 1f;

    Vector2 tmpVec2 = new Vector2();
    const float TOO_NEAR_RANGE = 1f;
    public bool IsLevelOver;
    List<float> scores;
    public int playerGrade;//玩家当前排名
    public int playerEarn;//玩家目前的收益
    public System.Random rand;
    //新手支援
    public static float NewbeProtectRate = 0f;

    public static LevelService getInstance()
    {
        if (_instance == null) { _instance = new LevelService(); }
        return _instance;
    }

    public void PrepareLevel(int mapId)
    {
        float now = UIService.getInstance().time;
        ConfigService cs = ConfigService.getInstance();
        matchVos.Clear();

        /* 根据当前赛道的不同，初始化布阵面积 */
        curCsvMap = cs.GetMapById(mapId);
        // Map values are in ten-thousandths: a spawnNum of 5000 gives 0.5.
        spawnNumWeight = curCsvMap.spawnNum / 10000f;
        spawnInterval = curCsvMap.spawnInterval / 10000f;
        // The return value is ignored; the cumulative table is kept in weightForTroopIdx for
        // GetRandomSpawnIndex.
        AnalySpawnPowerGroup(curCsvMap.spawnTroops);

        int i = 0;
        SaveVO saveVo = PlayerModel.getInstance().saveVO;
        HeroMatchVO v = new HeroMatchVO();
        v.nickname = PlayerModel.getInstance().nickname;
        v.level = saveVo.heroLvs[0];
        v.star = saveVo.heroStars[0];
        v.troopLvs = saveVo.troopLvs;
        v.troopStars = saveVo.troopStars;
        v.playerSkills = new List<SpellCasterVO>();
        // Negative skill indexes are skipped, so they add no SpellCasterVO.
        foreach (int idx in saveVo.playerUsingSkills)
        {
            if(idx < 0) { continue; }
            var lv = PlayerModel.getInstance().GetPlayerSkillLv(idx);
            v.playerSkills.Add(new SpellCasterVO { SpellConfig = cs.DecoratedSkillConfig(idx, lv) });
        }
        matchVos.Add(v);

        // Eleven AI entries plus the player make twelve, one for each cell of the 3 × 4 hero spawn
        // grid below.
        for (i = 0; i < 11; i++)
        {
            v = new HeroMatchVO();
            v.nickname = NicknameGenerator.getInstance().Next();
            v.level = curCsvMap.CalcAiHeroLevel();
            v.star = curCsvMap.CalcAiHeroStar();
            v.troopLvs = curCsvMap.CalcAiTroopLvs();
            v.troopStars = curCsvMap.CalcAiTroopStars();
            v.playerSkills = new List<SpellCasterVO>();
            foreach (int idx in curCsvMap.CalcAiSkillsForHero(i))
            {
                v.playerSkills.Add(new SpellCasterVO { SpellConfig = cs.DecoratedSkillConfig(idx, 1), cdBeginTime = now });
            }
            matchVos.Add(v);
        }

        RefreshMapAvaiArea(curCsvMap.maxAreaW, curCsvMap.maxAreaW);
        /* 初始化队长布阵点 */
        heroSpawnPosList.Clear();
        // Places points at cell centres; for an area 30 wide starting at x = -15, the column
        // centres are -10, 0 and 10.
        for (int c = 0; c < 3; c++)
            for (int r = 0; r < 4; r++)
            {
                heroSpawnPosList.Add(
                    new Vector3(curMapAvaiArea.x + curMapAvaiArea.width / 3f * (c + 0.5f),
                        0,
                        curMapAvaiArea.y + curMapAvaiArea.height / 4f * (r + 0.5f))
                );
            }

        // Swaps slot 0 with a randomly chosen slot, so the point stored first changes between
        // levels.
        int randIdx = ThreadSafeRandom.Range(0, 11);
        Vector3 tmpV3 = heroSpawnPosList[randIdx];
        heroSpawnPosList[randIdx] = heroSpawnPosList[0];
        heroSpawnPosList[0] = tmpV3;
        playerGrade = 0;
        playerEarn = 0;
        //新手支援
        NewbeProtectRate = Mathf.Clamp01(1 - (saveVo.rankId - 1001f)/5f);
        HeroFindTargetSystem.Inteligence = 1f - NewbeProtectRate;
        // DotsPrepareLevel, which resets IsLevelOver and creates one zero score per match entry,
        // is passed to utils.Loom.InvokeAsync rather than called directly.
        utils.Loom.InvokeAsync(DotsPrepareLevel);


    }

    public int GetRandomSpawnIndex()
    {
        float rand = ThreadSafeRandom.Range0_1();
        List<float> list = weightForTroopIdx;
        for (int i = 0; i < list.Count; ++i)
        {
            float value = list[i];
            if (rand <= value)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Spawn weights [2, 2, 4] become the running shares 0.25, 0.5 and 1.0.
    /// </summary>
    List<float> AnalySpawnPowerGroup(List<int> list)
    {
        weightForTroopIdx = new List<float>();
        float totalAutoSpawnPower = 0f;
        foreach (int p in list)
        {
            totalAutoSpawnPower += p;
        }

        float accWeight = 0f;
        foreach (int p in list)
        {
            float asp = p / totalAutoSpawnPower;
            accWeight += asp;
            weightForTroopIdx.Add(accWeight);
        }
        return weightForTroopIdx;
    }

    /* 根据屠杀进度 更新可用布阵面积 */
    public void SetShrinkProgress(float t)
    {

        // t = 0 keeps the full maxAreaW and t = 1 shrinks to minAreaW; Mathf.Lerp clamps t to the
        // range 0–1.
        float border = Mathf.Lerp(curCsvMap.maxAreaW, curCsvMap.minAreaW, t);

        RefreshMapAvaiArea(border, border);

    }

    /* 根据地图的 可用布阵面积， 生成可用的布阵点 */
    void RefreshMapAvaiArea(float w, float h)
    {
        curMapAvaiArea.x = ConfigService.MAP_CENTER_X - w / 2;
        curMapAvaiArea.y = ConfigService.MAP_CENTER_Z - h / 2;
        curMapAvaiArea.width = w;
        curMapAvaiArea.height = h;
        spawnPosList.Clear();
        // Spawn points fill the inner 80% of the area. For w = 40 the span is -16 to 16 with step
        // 40 × 0.8 / 8 = 4, giving 9 values per axis and 81 points.
        float x1 = ConfigService.MAP_CENTER_X - w * 0.4f;
        float x2 = ConfigService.MAP_CENTER_X + w * 0.4f;
        float z1 = ConfigService.MAP_CENTER_Z - h * 0.4f;
        float z2 = ConfigService.MAP_CENTER_Z + h * 0.4f;
        float step = w * 0.8f / ConfigService.SPAWN_COLS;
        for (float j = x1; j <= x2; j += step)
        {
            for (float i = z1; i <= z2; i += step)
            {
                spawnPosList.Add(new Vector3(j, 0, i));
            }
        }

        ViewService.getInstance().RefreshMist((w * 0.5f));
    }

    /* 判断某点是否在迷雾墙外 */
    public bool IsInMist(Vector3 pos)
    {
        // The map's z axis is stored in the Rect's y axis.
        tmpVec2.x = pos.x;
        tmpVec2.y = pos.z;
        return !curMapAvaiArea.Contains(tmpVec2);
    }

    /* 计算某点在地图中 需要弹回的力 
     */
    public Vector3 CalcMistBounceForce(Vector3 pos, float armyRadius)
    {
        Vector3 v3 = Vector3.zero;
        tmpVec2.x = pos.x;
        tmpVec2.y = pos.z;
        // Pushes a position back inward when it lies within 1 + armyRadius of an edge. With the
        // left edge at -20, a radius of 0.5 and x = -19, ex = 0.5 pushes +0.5. On each axis the
        // later check overwrites the earlier one.
        float ex = curMapAvaiArea.x + (1f + armyRadius) - tmpVec2.x;
        if (ex > 0) { v3.x = ex; }

        float ex2 = curMapAvaiArea.xMax - (1f + armyRadius) - tmpVec2.x;
        if (ex2 < 0) { v3.x = ex2; }

        float ey2 = curMapAvaiArea.yMax - (1f + armyRadius) - tmpVec2.y;
        if (ey2 < 0) { v3.z = ey2; }

        float ey = curMapAvaiArea.yMin + (1f + armyRadius) - tmpVec2.y;
        if (ey > 0) { v3.z = ey; }

        return v3;
    }

    void DotsPrepareLevel()
    {
        IsLevelOver = false;
        scores = new List<float>();
        for (int i = 0; i < matchVos.Count; i++)
        {
            scores.Add(0);
        }
    }

    public void LevelBegin()
    {

    }

    public void ThrowToSceneTempContainer(Transform trans)
    {
    }

    /* 发生游戏结局时候调用 */
    public void LevelOver(bool isWin)
    {
        SfxService.SetBgm("");
        SfxService.LevelOverSfx(isWin);
        // Time runs at half speed until OnDelayLevelOver restores it through the camera's
        // callback.
        Time.timeScale = 0.5f;
        GameController.instance.MainCamController.SetEndPos(OnDelayLevelOver);
    }
    void OnDelayLevelOver()
    {
        Time.timeScale = 1f;
        CalcPlayerEarn();

        PlayerModel plyMdl = PlayerModel.getInstance();
        // Only a first-place finish passes true to SetNextMap.
        plyMdl.SetNextMap(playerGrade == 1);

        GameController.instance.EndBattle();
    }

    /* 处理玩家战绩，收益 */
    public void AddScoreWhenEatTroop(GameEntity troop)
    {
        // Negative factions add nothing to the score.
        int faction = troop.faction.value;
        if (faction >= 0)
        {
            scores[faction] += troop.healthMax.buffedValue;
        }
    }
    /// <summary>
    /// Grade is 1 plus the number of scores above the player's; ties do not lower the grade. Reward
    /// is the grade's coefficient times the player's own score.
    /// </summary>
    void CalcPlayerEarn()
    {
        playerGrade = 1;
        float playerScore = scores[0];
        foreach (float f in scores)
        {
            if (f > playerScore) { playerGrade++; }
        }

        NTCsvCoef rewardCoef = ConfigService.getInstance().GetCoef("GameOver_Reward");
        // First place uses param1 and every other grade uses param2; with param2 = 0.5 and a
        // player score of 50, playerEarn is 25.
        float param = (playerGrade == 1) ? rewardCoef.param1 : rewardCoef.param2;
        playerEarn = Mathf.RoundToInt(param * playerScore);
    }

    float[,] perlinNoise;
    /// <summary>
    /// Rows 145–154 never have trees. Other positions read the noise cell for their 4 × 4 block
    /// relative to RandomNatureArea's origin, so (128, 108) reads [2, 2]. Generate must have filled
    /// perlinNoise first.
    /// </summary>
    public bool IsTree(int posX, int posY)
    {
        //河里不长草、离河近不长草
        if (155 > posY && posY >= 145) { return false; }
        return perlinNoise[(posX - RandomNatureArea.x) / 4, (posY - RandomNatureArea.y) / 4] > 0.6f;
    }
    void Generate()
    {
        // Seeded once from the current time's hash and then reused by later calls.
        if (rand == null)
        {
            rand = new System.Random(DateTime.Now.GetHashCode());
        }
        // A 15 × 25 grid with 4-unit cells covers the 60 × 100 RandomNatureArea.
        int width = 15;
        int height = 25;
        float zoom = 99f;
        int octaves = 3;
        float persistance = 0.9f;
        float redistribution = 5f;
        perlinNoise = WGPerlinNoiseGen.DoGenerate(width, height, zoom, octaves, persistance, redistribution, ref rand, Vector2.zero);
    }

    public static readonly RectInt RandomNatureArea = new RectInt(120, 100, 60, 100);

}
