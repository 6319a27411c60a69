/*
 * Holds game configuration tables that are read in one pass from a single JSON document, one list
 * per table, along with the row types whose public fields are filled by name. The only behaviour
 * is building a rich-text reward description from a quest's flat reward list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class NTCsvData
{
    public List<NTCsvCoef> coefList;
    public List<NTCsvItem> itemList;
    public List<NTCsvMap> mapList;
    public List<NTCsvWizard> wizardList;
    public List<NTCsvRank> rankList;
    public List<NTCsvShop> shopList;
    public List<NTCsvSkill> skillList;
    public List<NTCsvLevel> levelList;
    public List<NTCsvQuest> questList;

    /// <summary>
    /// JsonUtility matches JSON keys to these field names, so renaming a field stops that table
    /// from loading.
    /// </summary>
    public static NTCsvData CreateFromJSON(string jsonString)
    {
        return JsonUtility.FromJson<NTCsvData>(jsonString);
    }
}

[System.Serializable]
public class NTCsvWizard
{
    public string wizardId;
    public string name;
    public int type;
    public int lv;
    public int moveSpeed;
    public int hpTop;
    public int attackPhys;
    public List<int> awaken;
    public int awakenHpTop;
    public int awakenAttackPhys;
}

public class NTStarWizard
{
    public int type;
    public int star;
    public int requireLv;
    public int costItemId;
    public int costItemNum;
    public int awakenHpTop;
    public int awakenAttackPhys;
}

[System.Serializable]
public class NTCsvRank
{
    public int rankId;
    public int rankGrade = 1;
    public int nextID = 0;
    public string rankName;
    public int rankLv;
    public int exp;
    public int itemID;
    public int itemNum;
}

[System.Serializable]
public class NTCsvCoef
{
    public string coefId;
    public int param1;
    public int param2;
    public int param3;
    public int param4;
    public List<int> param5;
}

[System.Serializable]
public class NTCsvShop
{
    public int shopId;
    public int time;
    public int minNum;
    public int maxNum;
    public int trigger;
    public float accWeight;
}

[System.Serializable]
public class NTCsvLevel
{
    public int lv;
    public int heroGold;
    public int raceGold1;
    public int raceGold2;
    public int raceGold3;
    public int raceGold4;
    public int raceGold5;
    public int breachTime;
}

[System.Serializable]
public class NTCsvQuest
{
    public int questId = 0;
    public int Type = 0;
    public string Name;
    public int Finish = 0;
    public int FinshNum = 0;
    /// <summary>
    /// This is a flat list of pairs: even positions hold item ids, and each odd position holds the
    /// amount for the id before it.
    /// </summary>
    public List<int> Reward = null;

    public string GetRewardDesc()
    {
        string str = "";
        // Integer division pairs the entries, so a trailing unpaired id is ignored, and Reward
        // must be non-null. For example, {1004, 20, 1002, 500} gives the text label for the
        // activity id with x20, then an icon tag for item1002 with x500, each followed by two
        // spaces.
        int len = (Reward.Count / 2);
        for (int i = 0; i < len; i++) {
            int itemId = Reward[i*2];
            // The activity-point id gets a plain text label, while every other id becomes an
            // inline image tag that points at the item's icon path.
            if (itemId == PlayerModel.DAU_ID) {
                str += "活跃度x" + Reward[i*2+1] + "  ";
            }
            else {
                str += "<img src=\"ui://icons/item"+itemId+"\" height=\"41\"  width=\"41\"/>" + "x" + Reward[i*2+1] + "  ";
            }
        }
        return str;
    }
}
