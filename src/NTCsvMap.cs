/*
 * Holds one map row read from JSON and derives random AI settings from it. The level and star
 * methods draw from two-entry range lists through ThreadSafeRandom.Range. Troop levels and stars
 * are drawn once and copied to all five troops. Hero skills come from a flat list that holds three
 * slots per AI hero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NTCsvMap
{
    public int mapId;
    
    
    public int nextTower;
    public string sectionName;
    public int section;


    public int sectionLv;
    public List<int> spawnTroops;
    public int firstSpawnNum;
    public int spawnInterval;
    public int spawnNum;


    // ai生成
    // [min, max) 的 int
    public List<int> aiHeroLvs;
    public List<int> aiHeroStars;
        
    public List<int> aiTroopLvs;
    public List<int> aiTroopStars;


    public int mistShrinkDelay;
    public int mistShrinkDuration;

    public int minAreaW;
    public int maxAreaW;
    
    public List<int> aiSkills;
    public int index;

    public static NTCsvMap CreateFromJSON(string jsonString)
    {
        return JsonUtility.FromJson<NTCsvMap>(jsonString);
    }

    /// 配置表里是从0开始的
    public List<int> CalcAiTroopLvs()
    {
        var aiTroopLevels = new List<int>(TroopNums);
        
        // A wrong length is only logged, and the next line still reads the first two entries.
        if (aiTroopLvs.Count != 2)
        {
            Debug.LogError($"NTCsvMap/84 map配置不正确 mapId={mapId}");
        }

        var troopLv = ThreadSafeRandom.Range(aiTroopLvs[0], aiTroopLvs[1]);
        
        for (var i = 0; i < TroopNums; ++i)
        {
            aiTroopLevels.Add(troopLv);
        }

        return aiTroopLevels;
    }

    public List<byte> CalcAiTroopStars()
    {
        var aiTroopStarList = new List<byte>(TroopNums);

        var troopStar = (byte)ThreadSafeRandom.Range(aiTroopStars[0], aiTroopStars[1]);
        
        for (var i = 0; i < TroopNums; ++i)
        {
            aiTroopStarList.Add(troopStar);
        }

        return aiTroopStarList;
    }
    public byte CalcAiHeroStar()
    {
        return (byte) ThreadSafeRandom.Range(aiHeroStars[0], aiHeroStars[1]);
    }
    
    public int CalcAiHeroLevel()
    {
        return ThreadSafeRandom.Range(aiHeroLvs[0], aiHeroLvs[1]);
    }

    public List<int> CalcAiSkillsForHero(int aiIndex)
    {
        var resultSkills = new List<int>();

        // aiIndex picks a slice of three entries: aiIndex 2 reads entries 6, 7 and 8, so the list
        // must hold at least (aiIndex + 1) * 3 values.
        for (int index = aiIndex * SkillNums, end = index+SkillNums; index < end; index++)
        {
            var skill = aiSkills[index];
            // Values of zero or below mark empty slots and are skipped. Other values have
            // SKILL_OFFSET subtracted, so map skill 4 becomes index 3.
            if (skill > 0)
            {
                resultSkills.Add(CalcSkillIndexByMap(skill));
            }
        }

        return resultSkills;
    }
    
    public static int CalcSkillIndexByMap(int mapSkillId)
    {
        return mapSkillId - SKILL_OFFSET;
    }

    public const int SKILL_OFFSET = 1;
    const int SkillNums = 3;
    const int TroopNums = 5;
    const int AiHeroNums = 11;
}
