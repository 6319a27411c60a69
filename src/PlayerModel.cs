/*
 * Keeps the player's live state on top of the save object from SaveService: items and currencies,
 * rank and experience, daily tasks, skill levels, cooldown timestamps and offline gold. It is a
 * lazily created singleton whose constructor seeds a fresh save and builds the strength timer from
 * the last stored strength time. Mutators edit the shared SaveVO in place, call
 * SaveService.MarkDirty and, where one exists, dispatch a Signal so views can refresh. Item and
 * task lookups create missing entries, so even reads can grow the save lists.
 */
using System;
using System.Collections.Generic;
using strange.extensions.signal.impl;
using UnityEngine;

public class PlayerModel
{
    private static PlayerModel _instance;

    /// <summary>
    /// There is no guard for concurrent first access, and the first call runs the constructor,
    /// which needs SaveService and ConfigService to be ready.
    /// </summary>
    public static PlayerModel getInstance()
    {
        if(_instance == null) {
            _instance = new PlayerModel();
        }
        return _instance;
    }

    public readonly Signal<int> OnCoinChanged = new Signal<int>();
    public readonly Signal<int> OnGemChanged = new Signal<int>();
    public readonly Signal<int> OnStrengthChanged = new Signal<int>();

    public readonly Signal OnNicknameChanged = new Signal();

    public readonly Signal OnUserRankChanged = new Signal();

    public readonly Signal<int> OnRankRewardPicked = new Signal<int>();

    public readonly Signal OnDailyTaskProgress = new Signal();

    public uint playerHeroId;

    private StrengthHelper _strengthHelper;
    public StrengthHelper strengthHelper {
        get{ return _strengthHelper; }
    }

    private SaveVO _saveVO;
    public SaveVO saveVO {
        get{ return _saveVO; }
    }

    public PlayerModel()
    {
        SaveService ss = SaveService.getInstance();
        ConfigService cs = ConfigService.getInstance();

        _saveVO = ss.saveVO;

        // A new save gets its nickname, its starting rank and first map, and starting coin, gem
        // and strength from param1 of the matching config coefficients. IsNewSave is cleared
        // first, so this runs once per save.
        if (ss.IsNewSave) {
            ss.IsNewSave = false;

            _saveVO.playerNickname = "我";
            _saveVO.rankId = 1001;
            _saveVO.highestMapId = ConfigService.DEFAULT_FIRST_MAPID;

            int coinInit = cs.GetCoef("Role_Glod").param1;
            SetItem(COIN_ID, coinInit);

            int gemInit = cs.GetCoef("Role_Diamond").param1;
            SetItem(GEM_ID, gemInit);

            int strengthInit = cs.GetCoef("Role_Strength").param1;
            SetItem(STRENGTH_ID, strengthInit);
        }

        if (_saveVO.lastStrengthTime.Length <= 0) {
            _saveVO.lastStrengthTime = CalcNow();
        }

        AnalyRankRewardPicked();

        ss.MarkDirty();

        DateTime t = CdRefreshHelper.ParseUpgradeCdEndTime(_saveVO.lastStrengthTime);
        DateTime now = DateTime.Now;
        _strengthHelper = new StrengthHelper(cs.GetCoef("Role_Strength"), (now - t).TotalSeconds);
    }

    /// <summary>
    /// The lookup is a linear search by id. On a miss it appends a zero-count entry to the save
    /// list and returns it, so the result is never null and reading an unknown id adds an entry.
    /// </summary>
    public SaveVO.ItemRawData GetItem(int itemId)
    {
        foreach (SaveVO.ItemRawData itemData in SaveService.getInstance().saveVO.playerItems) {
            if (itemData.itemId == itemId) {
                return itemData;
            }
        }
        SaveVO.ItemRawData newData = new SaveVO.ItemRawData {
            itemId = itemId,
            num = 0
        };
        saveVO.playerItems.Add(newData);
        return newData;
    }

    public int GetItemNum(int itemId)
    {
        SaveVO.ItemRawData itemData = GetItem(itemId);
        if (itemData != null) {
            return itemData.num;
        }
        return 0;
    }

    /// <summary>
    /// Deducts only when the current count covers useNum. Otherwise it shows an alert naming the
    /// item from config and leaves the count unchanged.
    /// </summary>
    public bool UseItem(int itemId, int useNum)
    {
        SaveVO.ItemRawData itemData = GetItem(itemId);
        int curNum = 0;
        if (itemData != null) {
            curNum = itemData.num;
        }
        if (curNum >= useNum) {
            itemData.num -= useNum;
            SaveService.getInstance().MarkDirty();
            OnItemNumChanged(itemId, itemData.num);
            return true;
        }
        else {
            NTCsvItem ntItem = ConfigService.getInstance().GetItemById(itemId);
            UIService.getInstance().ShowAlert(ntItem.itemName + "不足");
            Debug.Log("PlayerModel/61 alert not enough " + ntItem.itemName);
            return false;
        }
    }

    /// <summary>
    /// Marks the save dirty and reports the new total, not the amount added, through
    /// OnItemNumChanged.
    /// </summary>
    public void AddItem(int itemId, int addNum)
    {
        SaveVO.ItemRawData itemData = GetItem(itemId);
        if (itemData != null) {
            itemData.num += addNum;
        }
        else {
            itemData = new SaveVO.ItemRawData {
                itemId = itemId,
                num = addNum
            };
            SaveService.getInstance().saveVO.playerItems.Add(itemData);
        }
        SaveService.getInstance().MarkDirty();
        OnItemNumChanged(itemId, itemData.num);
    }

    public void SetItem(int itemId, int num)
    {
        SaveVO.ItemRawData itemData = GetItem(itemId);
        if (itemData != null) {
            itemData.num = num;
        }
        else {
            SaveVO.ItemRawData newData = new SaveVO.ItemRawData {
                itemId = itemId,
                num = num
            };
            SaveService.getInstance().saveVO.playerItems.Add(newData);
        }
        SaveService.getInstance().MarkDirty();
        OnItemNumChanged(itemId, num);
    }

    private void OnItemNumChanged(int itemId, int num)
    {
        if (itemId == GEM_ID) {
            OnGemChanged.Dispatch(num);
        }
        else if (itemId == COIN_ID) {
            OnCoinChanged.Dispatch(num);
        }
        else if (itemId == STRENGTH_ID) {
            OnStrengthChanged.Dispatch(num);
        }
    }

    public int coin {
        get { return GetItemNum(COIN_ID); }
    }

    public int gem {
        get { return GetItemNum(GEM_ID); }
    }

    public int strength {
        get { return GetItemNum(STRENGTH_ID); }
    }

    public void ChangeNickname(string newName)
    {
        SaveService.getInstance().saveVO.playerNickname = newName;
        SaveService.getInstance().MarkDirty();
        OnNicknameChanged.Dispatch();
    }

    public string nickname {
        get{ return SaveService.getInstance().saveVO.playerNickname; }
    }

    /// <summary>
    /// On a win, highestMapId advances to the current map's nextTower. Rank exp then rises by
    /// Rank_Exp param1 on a win, or falls by param2 on a loss once rankId is at least param3; below
    /// that rank, losses cost nothing.
    /// </summary>
    public void SetNextMap(bool isWin)
    {
        SaveVO ss = SaveService.getInstance().saveVO;
        if (isWin) {
            int curMapId = ss.highestMapId;
            NTCsvMap curMap = ConfigService.getInstance().GetMapById(curMapId);
            ss.highestMapId = curMap.nextTower;
        }

        int curRankId = ss.rankId;
        NTCsvCoef expCoef = ConfigService.getInstance().GetCoef("Rank_Exp");
        NTCsvRank rank = ConfigService.getInstance().GetRankById(curRankId);
        int addExp = 0;
        if (isWin) {
            addExp = expCoef.param1;
        }
        else if(curRankId >= expCoef.param3) {
            addExp = -expCoef.param2;
        }
        ss.exp += addExp;

        // The thresholds come from the rank held before this call. Going past rank.exp, not just
        // reaching it, carries the excess into the next rank: with rank.exp 100, exp 90 and a win
        // worth 20, exp becomes 10 at nextID. A nextID of 0 marks the top rank, where exp is held
        // at rank.exp.
        if (ss.exp > rank.exp) {
            if(rank.nextID > 0) {
                ss.exp -= rank.exp;
                ss.rankId = rank.nextID;
                UnlockedPanelMediator.OnRankChanged(ss.rankId);
                TroopUnlockMediator.OnRankChanged(ss.rankId);
            }
            else {
                ss.exp = rank.exp;
            }
        }
        else if (ss.exp < 0) {
            NTCsvRank prevRank = ConfigService.getInstance().GetPrevRank(curRankId);
            ss.exp = prevRank.exp + ss.exp;
            ss.rankId = prevRank.rankId;
        }

        SaveService.getInstance().MarkDirty();
        OnUserRankChanged.Dispatch();
    }

    /// <summary>
    /// This is an in-memory mirror of saveVO.rankRewardPicked for constant-time checks. It is
    /// filled once in the constructor and kept in step by SetRankPicked.
    /// </summary>
    private Dictionary<int, bool> _rankRewardPickedDic = new Dictionary<int, bool>();

    private void AnalyRankRewardPicked()
    {
        foreach(int rankId in _saveVO.rankRewardPicked) {
            _rankRewardPickedDic[rankId] = true;
        }
    }

    public bool IsRankPicked(int rankId)
    {
        return _rankRewardPickedDic.ContainsKey(rankId);
    }

    /// <summary>
    /// Repeat calls for the same rank return early, so the saved list gets no duplicates and the
    /// signal fires only once.
    /// </summary>
    public void SetRankPicked(int rankId)
    {
        if (_rankRewardPickedDic.ContainsKey(rankId)) {
            return;
        }
        _rankRewardPickedDic[rankId] = true;
        _saveVO.rankRewardPicked.Add(rankId);
        OnRankRewardPicked.Dispatch(rankId);
        SaveService.getInstance().MarkDirty();
    }

    public static string CalcUpgradeCdEndTime(double seconds)
    {
        DateTime t = DateTime.Now;
        t = t.AddSeconds(seconds);
        return t.ToString("yyyy-MM-dd HH:mm:ss");
    }

    public static string CalcToday()
    {
        return DateTime.Now.ToString("yyyy-MM-dd");
    }

    public static string CalcNow()
    {
        return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// Runs the reset at most once per calendar day by comparing saveVO.today with the current
    /// local date string. On the first call of a new day it clears the shop usage counters and the
    /// daily tasks.
    /// </summary>
    public void RefreshDaily()
    {
        string nowDate = CalcToday();
        if (saveVO.today != nowDate) {
            saveVO.today = nowDate;
            saveVO.shopDiamondUsed = 0;
            saveVO.shopSuipianUsed = 0;
            saveVO.shopGold1Used = 0;
            RefreshDailyTask();
            SaveService.getInstance().MarkDirty();
        }
    }

    /// <summary>
    /// Clears every task id from LoginToday to OpenAnyChest and from DauChestBegin to DauChestMax,
    /// both ranges inclusive, creating entries as needed. The login task is set to 1 after the
    /// first loop so that the day's login already counts.
    /// </summary>
    private void RefreshDailyTask()
    {
        for(int i=TaskIdDefines.LoginToday; i<=TaskIdDefines.OpenAnyChest; i++) {
            SaveVO.TaskRawData taskData = GetTask(i);
            taskData.num = 0;
            taskData.picked = false;
        }
        // 登录游戏
        SaveVO.TaskRawData loginTask = GetTask(TaskIdDefines.LoginToday);
        loginTask.num = 1;
        loginTask.picked = false;

        for(int i=TaskIdDefines.DauChestBegin; i<=TaskIdDefines.DauChestMax; i++) {
            SaveVO.TaskRawData taskData = GetTask(i);
            taskData.num = 0;
            taskData.picked = false;
        }

        SaveService.getInstance().MarkDirty();
    }

    /// <summary>
    /// Uses the same lookup-or-append pattern as GetItem: it never returns null and appends a
    /// zeroed, unpicked entry for an unknown id.
    /// </summary>
    public SaveVO.TaskRawData GetTask(int taskId)
    {
        foreach (SaveVO.TaskRawData taskData in SaveService.getInstance().saveVO.playerTasks) {
            if (taskData.taskId == taskId) {
                return taskData;
            }
        }
        SaveVO.TaskRawData newData = new SaveVO.TaskRawData {
            taskId = taskId,
            num = 0,
            picked = false
        };
        saveVO.playerTasks.Add(newData);
        return newData;
    }

    public int GetTaskNum(int taskId)
    {
        return GetTask(taskId).num;
    }

    public void SetTaskNum(int taskId, int val)
    {
        GetTask(taskId).num = val;
        SaveService.getInstance().MarkDirty();
        OnDailyTaskProgress.Dispatch();
    }

    /// <summary>
    /// With markDirty false, the dirty flag is left to the caller, but the progress signal is still
    /// dispatched.
    /// </summary>
    public void AddTaskNum(int taskId, int addVal, bool markDirty = true)
    {
        GetTask(taskId).num += addVal;
        if (markDirty) {
            SaveService.getInstance().MarkDirty();
        }
        OnDailyTaskProgress.Dispatch();
    }

    public void SetTaskPicked(int taskId, bool picked)
    {
        GetTask(taskId).picked = picked;
        SaveService.getInstance().MarkDirty();
        OnDailyTaskProgress.Dispatch();
    }

    /// <summary>
    /// Grants each id and amount pair of quest.Reward multiplied by nums, then marks the task whose
    /// id is the quest's id as picked. For example, Reward {1002, 100} with nums 2 adds 200 coins.
    /// Each AddItem call marks dirty and signals on its own.
    /// </summary>
    public void SendQuestReward(NTCsvQuest quest, int nums = 1)
    {
        int len = quest.Reward.Count / 2;
        for (int i=0; i<len; i++) {
            int itemId = quest.Reward[i*2];
            int itemNum = quest.Reward[i*2+1] * nums;
            AddItem(itemId, itemNum);
        }
        SetTaskPicked(quest.questId, true);
    }

    public void LevelupHero()
    {
        _saveVO.heroLvs[0]++;
        SaveService.getInstance().MarkDirty();
    }

    public void StarupHero()
    {
        _saveVO.heroStars[0]++;
        SaveService.getInstance().MarkDirty();
    }

    public void LevelupTroop(int idx)
    {
        _saveVO.troopLvs[idx]++;
        SaveService.getInstance().MarkDirty();
    }

    public void StarupTroop(int idx)
    {
        _saveVO.troopStars[idx]++;
        SaveService.getInstance().MarkDirty();
    }

    /// <summary>
    /// Restores a one-element list if the saved one is empty, so index 0 can always be read.
    /// SetCdBreakthroughTimeHero writes index 0 without this check, so call this first when the
    /// list may be empty.
    /// </summary>
    public string GetCdBreakthroughTimeHero()
    {
        if (_saveVO.cdTimeHeroBreakthrough.Count < 1) {
            _saveVO.cdTimeHeroBreakthrough = new List<string>{""};
        }
        return _saveVO.cdTimeHeroBreakthrough[0];
    }

    public void SetCdBreakthroughTimeHero(string cdEndTime)
    {
        _saveVO.cdTimeHeroBreakthrough[0] = cdEndTime;
        SaveService.getInstance().MarkDirty();
    }

    /// <summary>
    /// Pads the list with empty strings up to and including troopIndex: with 5 entries and
    /// troopIndex 6, indices 5 and 6 are added. The setter does not pad, so call this first for a
    /// new index.
    /// </summary>
    public string GetCdBreakthroughTimeTroop(int troopIndex)
    {
        if (_saveVO.cdTimeTroopBreakthrough.Count <= troopIndex) {
            for (int i=_saveVO.cdTimeTroopBreakthrough.Count; i<=troopIndex; i++) {
                _saveVO.cdTimeTroopBreakthrough.Add("");
            }
        }
        return _saveVO.cdTimeTroopBreakthrough[troopIndex];
    }

    public void SetCdBreakthroughTimeTroop(int troopIndex, string cdEndTime)
    {
        _saveVO.cdTimeTroopBreakthrough[troopIndex] = cdEndTime;
        SaveService.getInstance().MarkDirty();
    }

    /// <summary>
    /// Returns 0 and an empty duration string when no save time is stored. Otherwise the seconds
    /// since saveTime are capped at Offline_Gold param3, and 600 seconds or less, including
    /// negative spans, yields 0. Above that the gold is seconds * param1 / 10000 * hero level,
    /// truncated: 3600 s with param1 50 and level 3 gives 54.
    /// </summary>
    public int CalcOfflineGold(out string durationStr)
    {
        if (_saveVO.saveTime == null || _saveVO.saveTime.Length <= 0) {
            Debug.Log("saveTime null");
            durationStr = "";
            return 0;
        }
        DateTime now = DateTime.Now;
        DateTime targetDate = CdRefreshHelper.ParseUpgradeCdEndTime(_saveVO.saveTime);
        TimeSpan duration = now.Subtract(targetDate);
        durationStr = duration.ToString(@"hh\:mm\:ss");
        
        double seconds = duration.TotalSeconds;
        NTCsvCoef offlineGoldCoef = ConfigService.getInstance().GetCoef("Offline_Gold");
        if (seconds > offlineGoldCoef.param3) {
            seconds = offlineGoldCoef.param3;
        }
        if(seconds > 600) { 
            int level = _saveVO.heroLvs[0];
            return (int)(seconds * offlineGoldCoef.param1 / 10000d * level);
        }
        else {
            return 0;
        }
    }

    /// <summary>
    /// Returns true whenever the last sign-in pick was not on today's local date, including when
    /// pickedDate was never set.
    /// </summary>
    public bool CalcNeedShowDailySign()
    {
        string nowDate = CalcToday();
        return _saveVO.dailySign.pickedDate != nowDate;
    }

    public void StrengthAddedByTime()
    {
        _saveVO.lastStrengthTime = CalcNow();
        SaveService.getInstance().MarkDirty();
    }

    /// <summary>
    /// Pads playerSkillLvs with level 1 until there is one entry per configured skill; any extra
    /// entries are kept. Every skill-level read calls this first, so indexing lines up with the
    /// config.
    /// </summary>
    public void FixSkillLvs()
    {
        int len = ConfigService.getInstance().GameConfig.Skills.Count;
        if (_saveVO.playerSkillLvs == null) {
            _saveVO.playerSkillLvs = new List<int>();
        }
        if (_saveVO.playerSkillLvs.Count < len) {
            for (int i=_saveVO.playerSkillLvs.Count; i<len; i++) {
                _saveVO.playerSkillLvs.Add(1);
            }
        }
    }

    public NTCsvSkill GetPlayerSkillWithLv(int skillIndex)
    {
        FixSkillLvs();
        int level = _saveVO.playerSkillLvs[skillIndex];
        return ConfigService.getInstance().GetPlayerSkill(skillIndex, level);
    }

    public int GetPlayerSkillLv(int skillIndex)
    {
        FixSkillLvs();
        return _saveVO.playerSkillLvs[skillIndex];
    }

    /// <summary>
    /// Returns false without spending anything when there is no config for the next level or either
    /// cost cannot be covered. Both costs come from the current level's row as id and amount pairs,
    /// and both are checked before either one is deducted.
    /// </summary>
    public bool UpgradeSkill(int skillIndex)
    {
        FixSkillLvs();
        int oldLv = _saveVO.playerSkillLvs[skillIndex];
        NTCsvSkill oldSkill = ConfigService.getInstance().GetPlayerSkill(skillIndex, oldLv);
        NTCsvSkill newSkill = ConfigService.getInstance().GetPlayerSkill(skillIndex, oldLv+1);
        if (newSkill == null) {
            UIService.getInstance().ShowAlert("已经是顶级");
            return false;
        }

        int costItemId = oldSkill.skillFragment[0];
        int costItemNum = oldSkill.skillFragment[1];
        int costGemId = oldSkill.Diamonds[0];
        int costGemNum = oldSkill.Diamonds[1];

        if (GetItemNum(costItemId) < costItemNum || GetItemNum(costGemId) < costGemNum) {
            UIService.getInstance().ShowAlert("升级所需资源不足");
            return false;
        }

        UseItem(costItemId, costItemNum);
        UseItem(costGemId, costGemNum);
        _saveVO.playerSkillLvs[skillIndex] = oldLv + 1;

        SaveService.getInstance().MarkDirty();

        return true;
    }

    public const int GEM_ID   = 1001; // 钻石id 1001
    public const int COIN_ID  = 1002; // 金币id 1002
    public const int STRENGTH_ID  = 1003; // 体力 1003
    public const int DAU_ID  = 1004; // 活跃度id 1004
    public const int SUIPIAN_ID  = 1011; // 魔法碎片id 1011
    public const int FactionPlayer = 0; // the player is match slot 0, spawned with faction 0
}
