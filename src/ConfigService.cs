/*
 * Holds the game's static configuration: the GameConfig passed to the constructor and the CSV
 * tables loaded by SetCsvConfig, shared through one instance reached by getInstance. The
 * constructor numbers troops and skills by list position and builds a cumulative spawn-weight
 * table before registering itself, so getInstance throws until one exists. SetCsvConfig parses
 * JSON into NTCsvData and indexes it into dictionaries and ordered lists, and every table lookup
 * needs it to have run first. Stat, skill and description helpers join both sources by index: a
 * troop's list position selects its wizard rows, a skill's position selects its player-skill row.
 */
using DesperateDevs.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConfigService
{
    /// <summary>
    /// Assigned at the end of each constructor call, so the most recently constructed instance is
    /// the one returned.
    /// </summary>
    private static ConfigService _instance;

    public bool IsAutoSpawnPlayer = true;
    public bool IsAutoSpawnEnemy = true;
    public bool IsPairPut = false;


    System.Random _rand;

    /// <summary>
    /// Throws instead of creating one, because an instance can only be built with a GameConfig.
    /// </summary>
    public static ConfigService getInstance() {
        if (_instance == null)
        {
            throw new Exception("Config Service null");
        }
        return _instance;
    }

    public GameConfig GameConfig { get; } 

    /// <summary>
    /// AnalyConfig runs before _instance is assigned, so nothing it calls may use getInstance.
    /// </summary>
    public ConfigService(GameConfig gameConfig)
    {
        GameConfig = gameConfig;
        this._rand = new System.Random();

        AnalyConfig();
        _instance = this;
    }

    public void AnalyConfig()
    {
        // Index numbering runs first so troopIndex and skillIndex match list positions before
        // anything uses them.
        AnalyTroopIndex();

        AnalySpawnPower();
    }

    public TroopConfig GetRandomTroopConf()
    {
        // Picks a troop in proportion to its AutoSpawnPower; with powers 1 and 3 the second troop
        // is chosen about 75% of the time.
        return GameConfig.TroopsList[GetRandomSpawnIndex()];
    }

    public Color GetFactionColor(int faction) 
    {
        // Offset by one: faction -1 reads slot 0 and faction 0 reads slot 1, so the color list
        // needs one more entry than the highest faction.
        return GameConfig.troopFactionTintColors[faction + 1];
    }

    public string GetStarString(int star)
    {
        // Star 0 and any value outside 1–4 share the default label.
        switch (star)
        {
            case 4: return "传说";
            case 3: return "史诗";
            case 2: return "精良";
            case 1: return "优秀";
            case 0:
            default:
                return "普通";
        }
    }

    /// <summary>
    /// Uses the same tiers as GetStarString, with white for 0 and anything out of range.
    /// </summary>
    public Color GetStarColor(int star)
    {
        switch (star)
        {
            case 4: return Color.yellow;
            case 3: return Color.magenta;
            case 2: return Color.blue;
            case 1: return Color.green;
            case 0:
            default:
                return Color.white;
        }
    }

    //================ 配置表 ================
    const int WIZARD_TYPE_HERO = 1;
    /// <summary>
    /// Troop wizard types start at 2: troopIndex 0 maps to type 2, troopIndex 1 to type 3, while
    /// the hero is type 1.
    /// </summary>
    const int WIZARD_TYPE_TROOP_BEGIN = 2;
    Dictionary<int, NTCsvWizard> _wizardDic;
    Dictionary<int, NTStarWizard> _starWizardDic;
    Dictionary<int, NTCsvMap> _mapDic;
    List<NTCsvMap> _mapList;
    Dictionary<int, NTCsvRank> _rankDic;
    Dictionary<int, NTCsvItem> _itemDic;
    Dictionary<int, NTCsvSkill> _skillDic;
    Dictionary<int, NTCsvLevel> _levelDic;
    /// <summary>
    /// Counts, per section, the maps found on the chain walked by AnalyMapCsv.
    /// </summary>
    Dictionary<int, int> _mapSectionCountDic;
    Dictionary<string, NTCsvCoef> _coefDic;

    List<NTCsvQuest> _dailyTaskList;
    List<NTCsvQuest> _dailyChestList;
    List<NTCsvQuest> _dailyLoginList;
    public const int DEFAULT_FIRST_MAPID = 1001;

    //读取配置表
    NTCsvData _csvConfig;
    /// <summary>
    /// Shop rows grouped by their time value, each list kept in CSV order with a running accWeight
    /// set by AnalyShopCsv.
    /// </summary>
    Dictionary<int, List<NTCsvShop>> _shopGemWeightDic;

    public NTCsvWizard GetWizardByLevel(int troopIndex, int level)
    {
        // troopIndex 1 at level 12 gives type 3 and key 300012; a missing key throws
        // KeyNotFoundException.
        int key = CalcWizardKey(troopIndex + WIZARD_TYPE_TROOP_BEGIN, level);
        return _wizardDic[key];
    }

    public NTCsvWizard GetHeroWizardByLevel(int level)
    {
        int key = CalcWizardKey(WIZARD_TYPE_HERO, level);
        return _wizardDic[key];
    }

    public void SetCsvConfig(string json)
    {
        // Every dictionary and list is rebuilt here, so a second call replaces all earlier tables.
        _csvConfig = NTCsvData.CreateFromJSON(json);

        _wizardDic = new Dictionary<int, NTCsvWizard>();
        _starWizardDic = new Dictionary<int, NTStarWizard>();
        // star counts the rows carrying awaken data within one wizard type and restarts when the
        // type changes, so a type's rows must be contiguous; star n is the nth such row in CSV
        // order.
        byte star = 0;
        int lastType = 0;
        foreach (NTCsvWizard wiz in _csvConfig.wizardList)
        {
            int key = CalcWizardKey(wiz.type, wiz.lv);
            // Rows whose key is not positive are skipped; for duplicate keys the later row
            // replaces the earlier one.
            if (key > 0)
            {
                if (lastType != wiz.type) { lastType = wiz.type; star = 0; }
                _wizardDic[key] = wiz;

                // awaken holds an item id followed by a count. If type 1 has awaken data on its
                // level 10 and level 20 rows, star 1 requires level 10 and star 2 requires level
                // 20.
                if (wiz.awaken.Count >= 2)
                {
                    star++;//0星没有觉醒材料需求
                    int starKey = CalcStarWizardKey(wiz.type, star);
                    NTStarWizard starWiz = new NTStarWizard();
                    starWiz.type = lastType;
                    starWiz.star = star;
                    starWiz.requireLv = wiz.lv;
                    starWiz.costItemId = wiz.awaken[0];
                    starWiz.costItemNum = wiz.awaken[1];
                    starWiz.awakenHpTop = wiz.awakenHpTop;
                    starWiz.awakenAttackPhys = wiz.awakenAttackPhys;
                    _starWizardDic[starKey] = starWiz;
                }
            }
        }

        // Maps are indexed first; if map 1001 is absent this throws and none of the later tables
        // are built.
        AnalyMapCsv();

        _rankDic = new Dictionary<int, NTCsvRank>();
        foreach (NTCsvRank rank in _csvConfig.rankList)
        {
            // Ids of zero or below are skipped, and a repeated id keeps the last row; the item,
            // skill and level loops below follow the same rule.
            if (rank.rankId > 0)
            {
                _rankDic[rank.rankId] = rank;
            }
        }
        Debug.Log("ConfigService/rankDic=" + _rankDic.Count);

        _itemDic = new Dictionary<int, NTCsvItem>();
        foreach (NTCsvItem itm in _csvConfig.itemList)
        {
            if (itm.itemId > 0)
            {
                _itemDic[itm.itemId] = itm;
            }
        }
        Debug.Log("ConfigService/243itemDic=" + _itemDic.Count);

        _skillDic = new Dictionary<int, NTCsvSkill>();
        foreach (NTCsvSkill skill in _csvConfig.skillList)
        {
            if (skill.skillId > 0)
            {
                _skillDic[skill.skillId] = skill;
            }
        }
        Debug.Log("ConfigService/skillDic=" + _skillDic.Count);

        _levelDic = new Dictionary<int, NTCsvLevel>();
        foreach (NTCsvLevel lv in _csvConfig.levelList)
        {
            if (lv.lv > 0)
            {
                _levelDic[lv.lv] = lv;
            }
        }
        Debug.Log("ConfigService/levelDic=" + _levelDic.Count);

        _coefDic = new Dictionary<string, NTCsvCoef>();
        foreach (NTCsvCoef coef in _csvConfig.coefList)
        {
            string coefId = coef.coefId;
            // Rows with an empty coefId are skipped.
            if (coefId.Length > 0)
            {
                _coefDic[coefId] = coef;
            }
        }

        AnalyShopCsv();

        AnalyQuestCsv();
    }

    public List<NTCsvMap> mapList { get { return _mapList; } }
    public List<NTCsvQuest> dailyLoginList { get { return _dailyLoginList; } }
    public List<NTCsvQuest> dailyChestList { get { return _dailyChestList; } }
    public List<NTCsvQuest> dailyTaskList { get { return _dailyTaskList; } }

    public NTCsvCoef GetCoef(string coefId)
    {
        if (!_coefDic.ContainsKey(coefId))
        {
            Debug.LogWarning("ConfigService/配置缺少coef:" + coefId);
            UIService.getInstance().ShowAlert("缺少coef:" + coefId);
        }
        return _coefDic[coefId];
    }

    /// <summary>
    /// Levels must stay below 100000 to keep keys distinct: type 2 at level 100000 gives the same
    /// key as type 3 at level 0.
    /// </summary>
    public static int CalcWizardKey(int wizardType, int level)
    {
        return wizardType * 100000 + level;
    }

    void AnalyMapCsv()
    {
        _mapDic = new Dictionary<int, NTCsvMap>();
        _mapSectionCountDic = new Dictionary<int, int>();
        foreach (NTCsvMap map in _csvConfig.mapList)
        {
            if (map.mapId > 0)
            {
                _mapDic[map.mapId] = map;
            }
        }

        _mapList = new List<NTCsvMap>();
        // The ordered list starts at DEFAULT_FIRST_MAPID; without that row the indexer throws
        // KeyNotFoundException.
        NTCsvMap lastMap = _mapDic[DEFAULT_FIRST_MAPID];
        int clen = _mapDic.Count;
        // The loop is capped at the number of maps, so a nextTower cycle cannot loop forever.
        for (int i = 0; i < clen; ++i)
        {
            // Writes the chain position onto the shared map row; GetMapByIndex relies on this
            // order.
            lastMap.index = i;
            _mapList.Add(lastMap);

            if (_mapSectionCountDic.ContainsKey(lastMap.section))
            {
                _mapSectionCountDic[lastMap.section] += 1;
            }
            else
            {
                _mapSectionCountDic[lastMap.section] = 1;
            }

            // The chain ends at the first nextTower id with no map, such as 0; maps not reachable
            // from 1001 stay in _mapDic but never enter _mapList.
            if (!_mapDic.ContainsKey(lastMap.nextTower)) { break; }
            lastMap = _mapDic[lastMap.nextTower];
        }
        Debug.Log("ConfigService/mapDic=" + _mapDic.Count + ",mapList=" + _mapList.Count);
    }

    public NTCsvMap GetMapById(int mapId) 
    {
        if (_mapDic.ContainsKey(mapId)){ return _mapDic[mapId]; }
        throw new Exception(mapId + "地图id不存在");
    }

    public NTCsvMap GetMapByIndex(int mapIndex)
    {
        return _mapList[mapIndex];
    }

    public int GetMapSectionCount(int section)
    {
        return _mapSectionCountDic[section];
    }

    /// <summary>
    /// Scans the raw CSV list rather than the dictionary, so it also sees rows with non-positive
    /// ids; returns null when no row points to curMapId.
    /// </summary>
    public NTCsvMap GetPrevMap(int curMapId) 
    {
        return _csvConfig.mapList.Find((NTCsvMap map) => {
            return map.nextTower == curMapId; 
        });
    }

    public NTCsvItem GetItemById(int itemId)
    {
        return _itemDic[itemId];
    }
    public NTCsvRank GetRankById(int rankId)
    {
        return _rankDic[rankId];
    }
    /// <summary>
    /// Same reverse lookup for ranks, through nextID; null when no rank points to curRankId.
    /// </summary>
    public NTCsvRank GetPrevRank(int curRankId)
    {
        return _csvConfig.rankList.Find((NTCsvRank rank) => {
            return rank.nextID == curRankId; 
        });
    }
    /// <summary>
    /// Returns null for an unknown level, unlike GetItemById and GetRankById, which throw.
    /// </summary>
    public NTCsvLevel GetLevel(int lv)
    {
        if (!_levelDic.ContainsKey(lv)) { return null; }
        return _levelDic[lv];
    }
    /// <summary>
    /// Null when the type has no awakening row for that star; CalcTroopVals then adds no bonus.
    /// </summary>
    public NTStarWizard GetWizardByStar(int troopIndex, byte star)
    {
        int key = CalcStarWizardKey(troopIndex + WIZARD_TYPE_TROOP_BEGIN, star);
        if (!_starWizardDic.ContainsKey(key)) { return null; }
        return _starWizardDic[key];
    }
    public NTStarWizard GetHeroWizardByStar(byte star)
    {
        int key = CalcStarWizardKey(WIZARD_TYPE_HERO, star);
        if (!_starWizardDic.ContainsKey(key)) { return null; }
        return _starWizardDic[key];
    }

    /// <summary>
    /// Same formula as CalcWizardKey, but star keys live in their own dictionary, so they cannot
    /// clash with level keys.
    /// </summary>
    public static int CalcStarWizardKey(int wizardType, byte star)
    {
        return wizardType * 100000 + star;
    }

    /// <summary>
    /// Base stats come from the level row, and for star above 0 only that star's own awaken values
    /// are added. A level hpTop of 100 with a star 2 awakenHpTop of 30 gives 130. walkSpeed never
    /// changes with star.
    /// </summary>
    public void CalcHeroVals(byte star, int level, out float health, out float hitDamage, out float walkSpeed)
    {
        NTCsvWizard csvWizard = this.GetHeroWizardByLevel(level);
        health = csvWizard.hpTop;
        hitDamage = csvWizard.attackPhys;
        walkSpeed = csvWizard.moveSpeed;
        if (star > 0)
        {
            NTStarWizard starWizard = this.GetHeroWizardByStar(star);
            if (starWizard != null)
            {
                health = health + starWizard.awakenHpTop;
                hitDamage = hitDamage + starWizard.awakenAttackPhys;
            }
        }
    }

    /// <summary>
    /// Same calculation as CalcHeroVals, reached through troopIndex + 2.
    /// </summary>
    public void CalcTroopVals(int troopIndex, byte star, int level, out float health, out float hitDamage, out float walkSpeed)
    {
        NTCsvWizard csvWizard = this.GetWizardByLevel(troopIndex, level);
        health = csvWizard.hpTop;
        hitDamage = csvWizard.attackPhys;
        walkSpeed = csvWizard.moveSpeed;
        if (star > 0)
        {
            NTStarWizard starWizard = this.GetWizardByStar(troopIndex, star);
            if (starWizard != null)
            {
                health = health + starWizard.awakenHpTop;
                hitDamage = hitDamage + starWizard.awakenAttackPhys;
            }
        }
    }

    void AnalyShopCsv()
    {
        _shopGemWeightDic = new Dictionary<int, List<NTCsvShop>>();
        foreach (NTCsvShop shop in _csvConfig.shopList)
        {
            if (!_shopGemWeightDic.ContainsKey(shop.time)) {
                _shopGemWeightDic[shop.time] = new List<NTCsvShop>();
            }
            _shopGemWeightDic[shop.time].Add(shop);
        }

        // Turns triggers into running totals: triggers 3000, 5000 and 2000 give accWeight 0.3, 0.8
        // and 1.0.
        foreach (KeyValuePair<int, List<NTCsvShop>> pair in _shopGemWeightDic)
        {
            float accWeight = 0f;//累加权重
            foreach (NTCsvShop item in pair.Value)
            {
                accWeight += item.trigger / 10000f;
                item.accWeight = accWeight;
            }
        }
    }
    public int GetRandomGem(int timeToday)
    {
        // For an unknown time value, a warning is logged and the 30–55 fallback range is used.
        float r = ThreadSafeRandom.Range0_1();
        if (!_shopGemWeightDic.ContainsKey(timeToday))
        {
            Debug.LogWarning("ConfigService/配置分区不存在timeToday=" + timeToday);
            return ThreadSafeRandom.Range(30,55);
        }
        List<NTCsvShop> list = _shopGemWeightDic[timeToday];
        // With accWeights 0.3, 0.8 and 1.0, r = 0.55 selects the second row's min–max range; r
        // above the last accWeight falls through to 0.
        for (int i = 0; i < list.Count; ++i)
        {
            float weight = list[i].accWeight;
            if(r <= weight) {
                return ThreadSafeRandom.Range(list[i].minNum, list[i].maxNum);
            }
        }

        return 0;
    }


    /// <summary>
    /// idx 2 at techLv 3 gives key (1003 × 100) + 3 = 100303; returns null when the row is absent.
    /// </summary>
    public NTCsvSkill GetPlayerSkill(int idx, int techLv = 1)
    {
        int key = (1001 + idx) * 100 + techLv;
        if (_skillDic.ContainsKey(key)) { return _skillDic[key]; }
        return null;
    }
    /// <summary>
    /// Hero keys are 2001 + idx and troop keys are 3001 + idx; unlike GetPlayerSkill, both throw
    /// when absent.
    /// </summary>
    public NTCsvSkill GetHeroSkill(int idx)
    {
        return _skillDic[2001 + idx];
    }
    public NTCsvSkill GetTroopSkill(int idx)
    {
        return _skillDic[3001 + idx];
    }

    /// <summary>
    /// Returns a clone of the GameConfig skill with CSV values written into it, so the shared
    /// GameConfig.Skills entry keeps its own values. A row must exist for (skillIndex, lv), because
    /// GetPlayerSkill returns null otherwise. Values in ten-thousandths become fractions, so 2500
    /// becomes 0.25.
    /// </summary>
    public Bomb.Scripts.configs.SkillConfig DecoratedSkillConfig(int skillIndex, int lv)
    {
        Bomb.Scripts.configs.SkillConfig sc = (Bomb.Scripts.configs.SkillConfig)GameConfig.Skills[skillIndex].PublicMemberClone();
        NTCsvSkill csv = GetPlayerSkill(skillIndex, lv);

        if (skillIndex == 0) {
            sc.KillNum = csv.parameter2;
            sc.KillRange = csv.parameter1;
        }else if (skillIndex == 1) {
            // The sign is flipped, so a parameter1 of 1500 stores -0.15.
            sc.HitPercent = -csv.parameter1 / 10000f;
            sc.areaBuffDuration = csv.parameter2;
        }else if (skillIndex == 2) {
            // castBuff is replaced by its own PublicMemberClone before its fields are written, so
            // the writes go to the new object.
            sc.castBuff = sc.castBuff.PublicMemberClone<Bomb.Scripts.configs.BuffConfig>();
            sc.castBuff.value = csv.parameter1 / 10000f;
            sc.castBuff.buffDuration = csv.parameter2;
        }else if (skillIndex == 3) {
            sc.castBuff = sc.castBuff.PublicMemberClone<Bomb.Scripts.configs.BuffConfig>();
            sc.castBuff.value = -csv.parameter1 / 10000f;
        }else if (skillIndex == 4) {
            sc.HitPercent = csv.parameter1 / 10000f;
        }else if (skillIndex == 5) {
            sc.areaBuffDuration = csv.parameter1;
            sc.HitPercent = csv.parameter2/10000f;
        }else if (skillIndex == 6) {
            // Divided by 1000 instead: 1500 becomes 1.5.
            sc.areaBuffDuration = csv.parameter1 / 1000f;
        }else if (skillIndex == 7) {
            sc.castBuff = sc.castBuff.PublicMemberClone<Bomb.Scripts.configs.BuffConfig>();
            sc.castBuff.value = csv.parameter1 / 10000f;
        }else if (skillIndex == 8) {
            sc.tickInterval = csv.parameter1;
            sc.SummonNum = csv.parameter2;
            sc.areaBuffDuration = csv.parameter3 / 1000f;
        }

        return sc;
    }

    //计算技能描述
    public string CalcSkillDesc(int skillIndex, int lv)
    {
        // Each "%d" is filled left to right in the order the parameters are listed. Percentages
        // are shown as parameter / 100, so 2500 displays "25%", the same value
        // DecoratedSkillConfig stores as 0.25.
        NTCsvSkill csv = ConfigService.getInstance().GetPlayerSkill(skillIndex, lv);
        string desc = csv.escSkill;

        if (skillIndex == 0) {
            desc = ReplaceOnce(desc, "%d", csv.parameter1.ToString());
            desc = ReplaceOnce(desc, "%d", csv.parameter2.ToString());
        }else if (skillIndex == 1) {
            desc = ReplaceOnce(desc, "%d", csv.parameter1 / 100f + "%");
            desc = ReplaceOnce(desc, "%d", csv.parameter2.ToString());
        }else if (skillIndex == 2) {
            desc = ReplaceOnce(desc, "%d", csv.parameter1 / 100f + "%");
            desc = ReplaceOnce(desc, "%d", csv.parameter2.ToString());
        }else if (skillIndex == 3) {
            desc = ReplaceOnce(desc, "%d", csv.parameter1 / 100f + "%");
        }else if (skillIndex == 4) {
            desc = ReplaceOnce(desc, "%d", csv.parameter1/100f + "%");
        }else if (skillIndex == 5) {
            desc = ReplaceOnce(desc, "%d", csv.parameter1.ToString());
            desc = ReplaceOnce(desc, "%d", csv.parameter2 / 100f+"%");
        }else if (skillIndex == 6) {
            // Divided by 1000 to match DecoratedSkillConfig: 1500 shows "1.5".
            desc = ReplaceOnce(desc, "%d", (csv.parameter1 * 0.001f).ToString());
        }else if (skillIndex == 7) {
            desc = ReplaceOnce(desc, "%d", csv.parameter1 / 100f + "%");
        }else if (skillIndex == 8) {
            desc = ReplaceOnce(desc, "%d", csv.parameter1.ToString());
            desc = ReplaceOnce(desc, "%d", csv.parameter2.ToString());
            desc = ReplaceOnce(desc, "%d", (csv.parameter3 * 0.001f).ToString());
        }

        return desc;
    }
    /// <summary>
    /// Replaces only the first match: "a%db%d" with "X" becomes "aXb%d"; a string without find
    /// comes back unchanged.
    /// </summary>
    string ReplaceOnce(string originStr, string find, string replace)
    {
        int index = originStr.IndexOf(find);
        if (index > -1) {
            return originStr.Substring(0, index) + replace + originStr.Substring(index + find.Length);
        }
        return originStr;
    }

    void AnalyQuestCsv()
    {
        _dailyTaskList = new List<NTCsvQuest>();
        _dailyChestList = new List<NTCsvQuest>();
        _dailyLoginList = new List<NTCsvQuest>();
        // Quests of any other Type are not kept in any list.
        foreach (NTCsvQuest quest in _csvConfig.questList)
        {
            if(quest.Type == QuestTypeDefines.DailyTask) {
                _dailyTaskList.Add(quest);
            }else if(quest.Type == QuestTypeDefines.DailyChest) {
                Debug.Log("ConfigService/585csvQuest=" + quest.questId+","+quest.FinshNum);
                _dailyChestList.Add(quest);
            }else if(quest.Type == QuestTypeDefines.DailyLogin) {
                _dailyLoginList.Add(quest);
            }
        }
    }


    //========AI
    int GetRandomSpawnIndex()
    {
        // Walks the cumulative table built by AnalySpawnPowerGroup; falls back to index 0 if rand
        // exceeds the last value through float rounding.
        float rand = ThreadSafeRandom.Range0_1();
        List<float> list = spawnPowersA;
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
    [NonSerialized] List<float> spawnPowersA;
    void AnalySpawnPower()
    {
        spawnPowersA = AnalySpawnPowerGroup(GameConfig.TroopsList);
    }
    /// <summary>
    /// With a total power of 0, every entry is NaN; comparisons with NaN are false, so
    /// GetRandomSpawnIndex then always returns 0.
    /// </summary>
    List<float> AnalySpawnPowerGroup(List<TroopConfig> list)
    {
        List<float> outVar = new List<float>();
        float totalAutoSpawnPower = 0f;
        foreach (TroopConfig config in list)
        {
            totalAutoSpawnPower += config.AutoSpawnPower;
        }

        float offAsp = 0f;
        foreach (TroopConfig config in list)
        {
            // Powers 1 and 3 give a total of 4 and running shares 0.25 and 1.0.
            float asp = config.AutoSpawnPower / totalAutoSpawnPower;
            offAsp += asp;
            outVar.Add(offAsp);
        }
        return outVar;
    }

    void AnalyTroopIndex()
    {
        AnalyTroopIndexGroup(GameConfig.TroopsList);
        AnalySkillIndexGroup(GameConfig.Skills);
    }
    /// <summary>
    /// After this, troopIndex equals the list position; GetWizardByLevel adds 2 to it to form the
    /// wizard type.
    /// </summary>
    void AnalyTroopIndexGroup(List<TroopConfig> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].troopIndex = i;
        }
    }
    void AnalySkillIndexGroup(List<Bomb.Scripts.configs.SkillConfig> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].skillIndex = i;
        }
    }

    #region 命名空间

    public static string POOL_GUI = "GUI";
    public static string POOL_SHAPES = "Shapes";
    public static string POOL_PARTICLES = "Particles";

    #endregion

    #region 地图

    public static int MAP_W = 300;
    public static int MAP_H = 300;
    public static float MAP_CENTER_X = 0;
    public static float MAP_CENTER_Z = 0;

    #endregion


    #region AI参数

    public static float AI_NEUTRAL_DETECT_DISTANCE = 6f;
    public static float AI_ESCAPE_DETECT_DISTANCE = 8f;
    public static float AI_LASTSTAND_DISTANCE = 2f;
    public static float AI_LASTSTAND_MIN_TROOPNUM = 2f;

    #endregion

    /// <summary>
    /// LevelService divides 80% of the area width by this to get the spacing of spawn points.
    /// </summary>
    public static float SPAWN_COLS = 8;
    //军队死亡，等待多少秒才消失
    public static float DEADBODY_STILLTIME = 1.5f;
    //自动部署军队的数量
    public static int DEPLOY_NUMSLOTS_MAX_TROOP = 36;
    //游戏初始金币
    public static int PLAYER_INIT_COIN = 100;
    //游戏初始钻石
    public static int PLAYER_INIT_GEM = 0;

    public static float STALEMATE_DURATION = 60;
    public static float TROOP_SLOWER_RATE_MAX = 0.5f;
    /// <summary>
    /// Evaluates to 0.5 / 40 = 0.0125.
    /// </summary>
    public static float TROOP_SLOWER_RATE = TROOP_SLOWER_RATE_MAX / 40f;
    //升级价格增加百分比
    public static float UPGRADE_PRICE_PO = 1.15f;

    //敌人增援兵
    public static float ENEMY_SPAWN_INTERVAL_MIN = 0.1f;
    public static float ENEMY_SPAWN_INTERVAL_MAX = 5f;
    public static int ENEMY_RAINFORCEMENTS_SPAWN_BASIC = 30;
}
