/*
 * Defines the plain data shape of one player's save, with defaults that a fresh save starts from;
 * SaveService holds the instance and PlayerModel reads and edits it in place.
 */
using System;
using System.Collections.Generic;

public class SaveVO
{
    [Serializable]
    public class ItemRawData
    {
        public int itemId;
        public int num;
    }

    [Serializable]
    public class TaskRawData
    {
        public int taskId;
        public int num;
        public bool picked;
    }

    [Serializable]
    public class DailySignRawData
    {
        public int dayIndex;
        public string pickedDate;
    }

    // 存档信息
    public string playerNickname = "我";
    public int exp = 0;
    public int rankId =1001;
    public int highestMapId = ConfigService.DEFAULT_FIRST_MAPID;
    public List<ItemRawData> playerItems = new List<ItemRawData>();

    public List<string> cdTimeHeroBreakthrough = new List<string>{""};
    /// <summary>
    /// The troop lists are index-aligned per troop slot, five by default, and the hero lists hold
    /// the single hero at index 0.
    /// </summary>
    public List<string> cdTimeTroopBreakthrough = new List<string>{"", "", "", "", ""};
    
    public List<int> troopLvs = new List<int>{1,1,1,1,1};
    public List<byte> troopStars = new List<byte>{0,0,0,0,0};
    public List<int> heroLvs = new List<int>{1};
    public List<byte> heroStars = new List<byte>{0};

    public string cdTimeShopDiamond; // 当前魔法石CD刷新时间
    public string cdTimeShopGold1; // 当前金币CD刷新时间
    public string cdTimeShopSuipian; // 当前碎片CD刷新时间
    public string today; // 当前记录的日期
    public int shopDiamondUsed; // 当前免费武器宝箱数
    public int shopGold1Used; // 当前免费1金币宝箱数
    public int shopSuipianUsed; // 当前免费碎片宝箱数

    public List<int> rankRewardPicked = new List<int>();
    /// <summary>
    /// Both are local-time strings in yyyy-MM-dd HH:mm:ss form. An empty saveTime makes offline
    /// gold 0, and an empty lastStrengthTime is replaced with now when PlayerModel starts.
    /// </summary>
    public string saveTime = "";
    public string lastStrengthTime = "";

    public List<int> playerSkills = new List<int>{2};
    public List<int> playerUsingSkills = new List<int>{2};

    /// <summary>
    /// Starts empty and is padded with level 1 up to the configured skill count on the first skill
    /// access.
    /// </summary>
    public List<int> playerSkillLvs = new List<int>();

    public List<TaskRawData> playerTasks = new List<TaskRawData>();

    public DailySignRawData dailySign = new DailySignRawData();
}
