/*
 * Holds one skill row, and derives both an icon URL and a short id by dropping the last two digits
 * of any id above 100000.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class NTCsvSkill
{
    public int skillId;
    public int lv;
    public string nameSkill;
    public string escSkill;
    public int rankUnlocker;

    public List<int> propsPurchase = new List<int>();
    public List<int> skillFragment;
    public List<int> Diamonds;
    public int parameter1;
    public int parameter2;
    public int parameter3;

    public string icon
    {
        get
        {
            return "ui://icons/skill" + (skillId > 100000 ? (skillId/100) : skillId);
        }
    }
    
    public int skillSimpleId
    {
        get
        {
            return skillId > 100000 ? (skillId/100) : skillId;
        }
    }
    
    public static int CalcSkillIndex(int skillId)
    {
        // Maps id 1001 to index 0, 1002 to 1, and so on.
        return skillId - 1001;
    }
}
