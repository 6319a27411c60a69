/*
 * Checks that the shipped game tables and config assets meet the conditions the game relies on,
 * reading them through ConfigService as the game does. The constructor builds a ConfigService from
 * the GameConfig asset and the unpacked csv2 JSON. It also parses that same JSON straight into
 * NTCsvData, so service answers can be compared against raw row counts. cap, the highest level in
 * the level table, bounds the per-level loops. The tests only read data, and the "game" collection
 * keeps them from running in parallel with other tests in that collection.
 */
using System.Collections.Generic;
using System.Linq;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using Bomb.Scripts.gui;
using Bomb.Scripts.ngui;
using Bomb.Scripts.ugui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The shipped game data (Resources/csv2.jsonbin, packed from data/csv2.json) and config assets,
/// read through the game's own ConfigService the way GameController loads them.
/// </summary>
[Collection("game")]
public class ConfigDataTests
{
    /// <summary>
    /// Every coefficient id that GetCoef must resolve; any id missing from the data fails
    /// EveryLookupAJobMakesAnswers.
    /// </summary>
    static readonly string[] CoefIds =
    {
        "Role_Glod", "Role_Diamond", "Role_Strength", "GameOver_Reward", "Rank_Exp", "Shop_Gold1", "Shop_Gold2",
        "Shop_Gold3", "Unlocker_SoldierSkill_1", "Unlocker_SoldierSkill_2", "Unlocker_SoldierSkill_3",
        "Unlocker_SoldierSkill_4", "Unlocker_SoldierSkill_5", "Unlocker_ShopUi", "Unlocker_HeroUi",
        "Unlocker_SoldierUi", "Unlocker_SkillUi", "Offline_Gold"
    };
    /// <summary>
    /// Coefficients whose param1 is read as a rank id; RanksChainAndUnlocks requires four distinct
    /// ones between rank 1002 and the second-to-last rank.
    /// </summary>
    static readonly string[] SectionLocks = { "Unlocker_ShopUi", "Unlocker_HeroUi", "Unlocker_SoldierUi", "Unlocker_SkillUi" };

    readonly ConfigService cs;
    readonly NTCsvData data;
    /// <summary>
    /// Highest lv in the level table; loops below probe up to cap, or up to cap + 1 for wizard
    /// rows.
    /// </summary>
    readonly int cap;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own ConfigService and
    /// parsed data.
    /// </summary>
    public ConfigDataTests()
    {
        cs = new ConfigService(Resources.Load<GameConfig>("GameConfig"));
        // The same JSON text feeds both the service and the raw NTCsvData.
        string json = GameController.extract(Resources.Load<TextAsset>("csv2.jsonbin").bytes);
        cs.SetCsvConfig(json);
        data = NTCsvData.CreateFromJSON(json);
        // Max throws on an empty level list, which fails every test at construction.
        cap = data.levelList.Max(l => l.lv);
    }

    /// <summary>
    /// Follows nextID from rank 1001 and stops at a nextID of 0 or less or at a missing rank. The
    /// count guard allows at most one more entry than the table holds, so a looping chain ends as a
    /// count mismatch instead of running forever.
    /// </summary>
    List<NTCsvRank> RankChain()
    {
        var chain = new List<NTCsvRank>();
        for (var r = cs.GetRankById(1001); r != null && chain.Count <= data.rankList.Count;
             r = r.nextID > 0 ? cs.GetRankById(r.nextID) : null)
        {
            chain.Add(r);
        }
        return chain;
    }

    [Fact]
    public void EveryLookupAJobMakesAnswers()
    {
        foreach (var id in CoefIds) Assert.NotNull(cs.GetCoef(id));
        Assert.True(cs.GetCoef("Role_Strength").param4 > 0 && cs.GetCoef("Role_Strength").param5.Count > 0);
        Assert.True(cs.GetCoef("Shop_Gold2").param5.Count > 1 && cs.GetCoef("Shop_Gold3").param5.Count > 1);
        foreach (var id in new[] { 1001, 1002, 1003, 1004, 1011 }) Assert.NotNull(cs.GetItemById(id));
        // Each rank's successor must name an item that exists.
        foreach (var rank in RankChain().Where(r => r.nextID > 0))
        {
            Assert.NotNull(cs.GetItemById(cs.GetRankById(rank.nextID).itemID));
        }
        // param1 of each section lock must be a rank id that exists.
        foreach (var id in SectionLocks) Assert.NotNull(cs.GetRankById(cs.GetCoef(id).param1));
        // Wizard rows must exist one level past cap, because WizardLevelsAndStars calls
        // CalcHeroVals and CalcTroopVals at lv + 1; level rows are only needed up to cap.
        for (int lv = 1; lv <= cap + 1; lv++)
        {
            Assert.NotNull(cs.GetHeroWizardByLevel(lv));
            for (int i = 0; i < 5; i++) Assert.NotNull(cs.GetWizardByLevel(i, lv));
        }
        for (int lv = 1; lv <= cap; lv++) Assert.NotNull(cs.GetLevel(lv));
        // Nine player skills, indices 0 to 8; each needs an existing unlock rank and an existing
        // item at propsPurchase[0].
        for (int idx = 0; idx < 9; idx++)
        {
            var skill = cs.GetPlayerSkill(idx);
            Assert.NotNull(cs.GetRankById(skill.rankUnlocker));
            Assert.NotNull(cs.GetItemById(skill.propsPurchase[0]));
        }
        for (int i = 0; i < 4; i++) Assert.NotNull(cs.GetHeroSkill(i));
        for (int i = 0; i < 5; i++) Assert.NotNull(cs.GetTroopSkill(i));
        // The colour is not checked; the call only has to run without throwing for factions -1
        // through 11.
        for (int f = -1; f <= 11; f++) cs.GetFactionColor(f);
        Assert.NotNull(cs.GetMapById(ConfigService.DEFAULT_FIRST_MAPID));
        Assert.NotNull(cs.GetRandomTroopConf());

        var gc = cs.GameConfig;
        Assert.False(string.IsNullOrEmpty(gc.ver));
        Assert.Equal(5, gc.TroopsList.Count);
        Assert.Equal(9, gc.Skills.Count);
        // Index fields must equal list positions, so list order and troopIndex or skillIndex never
        // disagree.
        for (int i = 0; i < 5; i++) Assert.Equal(i, gc.TroopsList[i].troopIndex);
        for (int i = 0; i < 9; i++) Assert.Equal(i, gc.Skills[i].skillIndex);
        Assert.All(gc.TroopsList.Concat(gc.HeroesList), t =>
        {
            Assert.NotEmpty(t.Skills);
            Assert.NotNull(t.attackSfxName);
            Assert.NotNull(t.HurtEffectPrefabs);
            Assert.NotNull(t.DiedEffectPrefabs);
            Assert.All(t.Skills, s => Assert.NotNull(s.tickSfx));
        });
        // Single with a predicate fails unless exactly one troop uses a projectile, and that
        // projectile's speed must be positive.
        Assert.Single(gc.TroopsList, t => t.useProjectile && t.projectile.speed > 0);
        Assert.All(new[] { gc.PrefabEffectHeroUpgrade, gc.PrefabEffectTroopUpgrade, gc.PrefabEffectStarup,
            gc.PrefabEffectItemGot, gc.PrefabEffectLoopFlow, gc.PrefabEffectLoopFlowS, gc.PrefabEffectSkillChosen,
            gc.PrefabForFrozen }, Assert.NotNull);
    }

    [Fact]
    public void PrefabsCarryWhatTheCodeFetches()
    {
        var gc = cs.GameConfig;
        // Only the first hero prefab must carry a HeroController; every troop prefab must carry a
        // TroopController that is not a HeroController.
        AssertUnit(gc.HeroesList[0].assetPrefab, true);
        foreach (var troop in gc.TroopsList) AssertUnit(troop.assetPrefab, false);
        Assert.NotNull(gc.HeroesList[0].ui3DPrefab.GetComponent<UI3DTroopController>());
        Assert.NotEmpty(gc.HeroesList[0].ui3DPrefab.GetComponentsInChildren<MBAnimator>());
        Assert.NotNull(gc.PrefabTeamCenter.GetComponent<TeamCenterController>().armyRangeCircle);
        Assert.NotNull(gc.TroopsList.Single(t => t.useProjectile).projectile.assetPrefab.GetComponent<ProjectileController>());

        var canvas = Resources.Load<GameObject>("scene/Canvas").GetComponent<UGUICanvas>();
        Assert.NotNull(canvas.LifeBars);
        Assert.NotNull(canvas.LifeBarPrefab.GetComponent<LifeBar>().tf);
        var heroBar = canvas.HeroBarPrefab.GetComponent<HeroBar>();
        Assert.NotNull(heroBar.tf);
        Assert.NotNull(heroBar.nameTf);
        Assert.NotNull(heroBar.Green.GetComponent<Image>());
        var mist = Resources.Load<GameObject>("scene/Mist").GetComponent<MistController>();
        Assert.All(new[] { mist.Mist1, mist.Mist2, mist.Mist3, mist.Mist4 }, Assert.NotNull);
        Assert.NotNull(Resources.Load<GameObject>("scene/MainCamera").GetComponentInChildren<MainCamController>().wrapper);
    }

    /// <summary>
    /// A unit prefab needs a TroopController on its root that is a HeroController exactly when
    /// isHero. It also needs at least one MBAnimator in its children, each with four or more clips
    /// and a MeshRenderer on the same object.
    /// </summary>
    static void AssertUnit(GameObject prefab, bool isHero)
    {
        var controller = prefab.GetComponent<TroopController>();
        Assert.NotNull(controller);
        Assert.Equal(isHero, controller is HeroController);
        var animators = prefab.GetComponentsInChildren<MBAnimator>();
        Assert.NotEmpty(animators);
        Assert.All(animators, a =>
        {
            Assert.True(a.clips.Count >= 4);
            Assert.NotNull(a.GetComponent<MeshRenderer>());
        });
    }

    [Fact]
    public void WizardLevelsAndStars()
    {
        for (int lv = 1; lv <= cap; lv++)
        {
            cs.CalcHeroVals(0, lv, out float hp, out float atk, out float speed);
            cs.CalcHeroVals(0, lv + 1, out float hpNext, out float atkNext, out _);
            // Stats must not drop between levels, compared by hp + atk: 100 + 20 at one level
            // allows 110 + 15 at the next (125 ≥ 120), but not 100 + 15.
            Assert.True(speed > 0 && hpNext + atkNext >= hp + atk);
            for (int i = 0; i < 5; i++)
            {
                // The second argument is the star, as in CalcHeroVals, so 0 gives stats without
                // any star bonus.
                cs.CalcTroopVals(i, 0, lv, out hp, out atk, out speed);
                cs.CalcTroopVals(i, 0, lv + 1, out hpNext, out atkNext, out _);
                Assert.True(speed > 0 && hpNext + atkNext >= hp + atk);
            }
            // The last level's price is unpayable, so nobody levels past the rows that exist.
            Assert.Equal(lv == cap, cs.GetLevel(lv).heroGold == int.MaxValue);
        }
        // breachTime must be 0 on the level just before the last one.
        Assert.Equal(0, cs.GetLevel(cap - 1).breachTime);

        // type -1 selects the hero and 0 to 4 the five troops; Star picks the matching table.
        for (int type = -1; type < 5; type++)
        {
            int lastLv = 0, lastBonus = 0;
            byte star = 1;
            // Stars are read from 1 upward until the lookup gives null. Each star must need a
            // higher level than the previous one, no more than cap, and a larger awakenHpTop.
            for (var s = Star(type, star); s != null; s = Star(type, ++star))
            {
                Assert.True(s.requireLv > lastLv && s.requireLv <= cap && s.awakenHpTop > lastBonus);
                Assert.NotNull(cs.GetItemById(s.costItemId));
                Assert.True(s.costItemNum > 0);
                float hp, atk;
                if (type < 0) cs.CalcHeroVals(star, s.requireLv, out hp, out atk, out _);
                else cs.CalcTroopVals(type, star, s.requireLv, out hp, out atk, out _);
                var row = type < 0 ? cs.GetHeroWizardByLevel(s.requireLv) : cs.GetWizardByLevel(type, s.requireLv);
                // At a star's required level, stats must exactly equal the level row plus that
                // star's bonus; for example, hpTop 500 with awakenHpTop 50 must give 550.
                Assert.Equal(row.hpTop + s.awakenHpTop, hp);
                Assert.Equal(row.attackPhys + s.awakenAttackPhys, atk);
                lastLv = s.requireLv;
                lastBonus = s.awakenHpTop;
            }
            // star ends one past the last star found, so star - 1 is the star count, which must be
            // 1 to 4.
            Assert.InRange(star - 1, 1, 4);
            if (type < 0)
            {
                // Hero skills 0 up to count - 1 must all exist, one for each star.
                for (int i = 1; i < star; i++) Assert.NotNull(cs.GetHeroSkill(i - 1));
                Assert.True(cs.GameConfig.HeroesList[0].Skills.Count >= 3);
                // RequireStar < star means each skill needs at most the star count, so every skill
                // can be reached.
                Assert.All(cs.GameConfig.HeroesList[0].Skills, sk => Assert.True(sk.RequireStar < star));
            }
            else
            {
                Assert.All(cs.GameConfig.TroopsList[type].Skills, sk => Assert.True(sk.RequireStar < star));
            }
        }
    }

    /// <summary>
    /// Returns null past the last star, which ends the loop in WizardLevelsAndStars.
    /// </summary>
    NTStarWizard Star(int type, byte star)
    {
        return type < 0 ? cs.GetHeroWizardByStar(star) : cs.GetWizardByStar(type, star);
    }

    [Fact]
    public void MapChainAndSectionCounts()
    {
        var maps = cs.mapList;
        Assert.Equal(data.mapList.Count, maps.Count);
        Assert.Equal(ConfigService.DEFAULT_FIRST_MAPID, maps[0].mapId);
        for (int i = 0; i < maps.Count; i++)
        {
            var map = maps[i];
            Assert.Equal(i, map.index);
            Assert.Same(map, cs.GetMapByIndex(i));
            // nextTower links each map to the next map in the list; the last map links to itself.
            Assert.Equal(i + 1 < maps.Count ? maps[i + 1].mapId : map.mapId, map.nextTower);
            // Section levels must run 1, 2, 3… in list order. For example, three maps in section 2
            // need sectionLv 1, 2, 3, and GetMapSectionCount(2) must give 3.
            var section = maps.Where(m => m.section == map.section).Select(m => m.sectionLv).ToList();
            Assert.Equal(section.Count, cs.GetMapSectionCount(map.section));
            Assert.Equal(Enumerable.Range(1, section.Count), section);
            Assert.True(map.minAreaW > 0 && map.maxAreaW >= map.minAreaW);
            Assert.True(map.mistShrinkDuration > 0 && map.spawnInterval > 0 && map.firstSpawnNum > 0);
            Assert.InRange(map.spawnTroops.Count, 1, 5);
            // CalcAiSkillsForHero is probed for AI heroes 0 to 10, and every skill index it yields
            // must decorate at level 1.
            Assert.Equal(33, map.aiSkills.Count);
            for (int ai = 0; ai < 11; ai++)
            {
                foreach (int idx in map.CalcAiSkillsForHero(ai)) Assert.NotNull(cs.DecoratedSkillConfig(idx, 1));
            }
            // aiHeroLvs is read as a range from [0] up to [1] - 1, or [0] alone when [1] is not
            // larger; every level in it must lie between 1 and cap.
            for (int lv = map.aiHeroLvs[0]; lv <= System.Math.Max(map.aiHeroLvs[0], map.aiHeroLvs[1] - 1); lv++)
            {
                Assert.InRange(lv, 1, cap);
            }
            for (int lv = map.aiTroopLvs[0]; lv <= System.Math.Max(map.aiTroopLvs[0], map.aiTroopLvs[1] - 1); lv++)
            {
                Assert.InRange(lv, 1, cap);
            }
            // Star [1] - 1, but at least 1, must exist for the hero and for troop 4.
            Assert.NotNull(cs.GetHeroWizardByStar((byte)System.Math.Max(1, map.aiHeroStars[1] - 1)));
            Assert.NotNull(cs.GetWizardByStar(4, (byte)System.Math.Max(1, map.aiTroopStars[1] - 1)));
        }
        // The first battle's mist has closed well inside two minutes.
        Assert.True(maps[0].mistShrinkDelay + maps[0].mistShrinkDuration <= 90);
    }

    [Fact]
    public void RanksChainAndUnlocks()
    {
        var chain = RankChain();
        // Following nextID from 1001 must reach as many ranks as the table holds and end at a
        // nextID of 0.
        Assert.Equal(data.rankList.Count, chain.Count);
        Assert.Equal(0, chain.Last().nextID);
        for (int i = 0; i < chain.Count; i++)
        {
            // Rank ids must run consecutively from 1001 in chain order, with positive exp and
            // itemNum.
            Assert.Equal(1001 + i, chain[i].rankId);
            Assert.True(chain[i].exp > 0 && chain[i].itemNum > 0);
        }
        // No exp exceeds int.MaxValue, so the player never reaches the last rank (its nextID 0
        // would break the war section).
        Assert.Equal(int.MaxValue, chain[chain.Count - 2].exp);
        var rankExp = cs.GetCoef("Rank_Exp");
        // Rank_Exp needs a positive param1, and a param3 above 1001 that has a previous rank.
        Assert.True(rankExp.param1 > 0 && rankExp.param3 > 1001);
        Assert.NotNull(cs.GetPrevRank(rankExp.param3));
        var locks = SectionLocks.Select(id => cs.GetCoef(id).param1).ToList();
        Assert.Equal(4, locks.Distinct().Count());
        // Section locks may not use the first or the last rank; soldier skill unlocks may use the
        // first but not the last.
        Assert.All(locks, l => Assert.InRange(l, 1002, chain[chain.Count - 2].rankId));
        for (int i = 1; i <= 5; i++)
        {
            Assert.InRange(cs.GetCoef("Unlocker_SoldierSkill_" + i).param1, 1001, chain[chain.Count - 2].rankId);
        }
        // Player skill 2 is already unlocked at the first rank.
        Assert.Equal(1001, cs.GetPlayerSkill(2).rankUnlocker);
    }

    [Fact]
    public void PlayerSkillsDecorateAtEveryLevel()
    {
        for (int idx = 0; idx < 9; idx++)
        {
            var template = cs.GameConfig.Skills[idx];
            // Read before any decoration so a later check can prove the template's buff value was
            // left alone.
            float templateBuff = template.castBuff != null ? template.castBuff.value : 0;
            int lv = 1;
            // Levels are read from 1 until GetPlayerSkill gives null, so lv ends one past the last
            // level.
            for (var csv = cs.GetPlayerSkill(idx, lv); csv != null; csv = cs.GetPlayerSkill(idx, ++lv))
            {
                var sc = cs.DecoratedSkillConfig(idx, lv);
                Assert.NotSame(template, sc);
                Assert.Equal(idx, sc.skillIndex);
                Assert.NotNull(sc.EffectPrefabList);
                Assert.NotNull(sc.tickSfx);
                Assert.NotEqual(SkillChooseTarget.LockedTarget, sc.ChooseTarget);
                float p1 = csv.parameter1, p2 = csv.parameter2, p3 = csv.parameter3;
                // Each skill maps its CSV parameters onto its own fields. Values in
                // ten-thousandths become fractions: parameter1 1500 on skill 2 must give
                // castBuff.value 0.15. Skills 6 and 8 divide a duration by 1000.
                switch (idx)
                {
                    case 0: Assert.True(sc.ShouldKill && sc.KillRange == p1 && sc.KillNum == p2 && p2 > 0); break;
                    case 1: Assert.True(sc.HitPercent == -p1 / 10000f && sc.HitPercent < 0 && sc.areaBuffDuration == p2); break;
                    case 2: Assert.True(sc.castBuff.value == p1 / 10000f && sc.castBuff.buffDuration == p2); break;
                    case 3: Assert.True(sc.castBuff.value == -p1 / 10000f && sc.castBuff.value > -1); break;
                    case 4: Assert.True(sc.HitPercent == p1 / 10000f && sc.HitPercent > 0); break;
                    case 5: Assert.True(sc.areaBuffDuration == p1 && sc.HitPercent == p2 / 10000f && sc.HitPercent > 0); break;
                    case 6: Assert.True(sc.areaBuffDuration == p1 / 1000f && p1 > 0); break;
                    case 7: Assert.True(sc.castBuff.value == p1 / 10000f); break;
                    case 8: Assert.True(sc.ShouldCastSummonPortal && sc.tickInterval == p1 && sc.SummonNum == p2 && sc.areaBuffDuration == p3 / 1000f); break;
                }
                // Skills 2, 3 and 7 set castBuff, so the decorated config needs its own buff
                // object, and the template's value must stay as captured.
                if (idx == 2 || idx == 3 || idx == 7)
                {
                    Assert.NotSame(template.castBuff, sc.castBuff);
                    Assert.Equal(templateBuff, template.castBuff.value);
                }
                string desc = cs.CalcSkillDesc(idx, lv);
                // The description must have no unfilled %d placeholder and must differ from the
                // raw escSkill text.
                Assert.DoesNotContain("%d", desc);
                Assert.NotEqual(csv.escSkill, desc);
                // Every level except the last needs an upgrade cost: existing fragment and diamond
                // items at index 0 and positive amounts at index 1.
                if (cs.GetPlayerSkill(idx, lv + 1) != null)
                {
                    Assert.NotNull(cs.GetItemById(csv.skillFragment[0]));
                    Assert.NotNull(cs.GetItemById(csv.Diamonds[0]));
                    Assert.True(csv.skillFragment[1] > 0 && csv.Diamonds[1] > 0);
                }
            }
            // lv > 2 means at least two levels were found for this skill.
            Assert.True(lv > 2);
        }
    }

    [Fact]
    public void RandomGemPerShopSlot()
    {
        for (int time = 1; time <= 5; time++)
        {
            var rows = data.shopList.Where(s => s.time == time).ToList();
            // Trigger weights within each time slot must add up to exactly 10000.
            Assert.Equal(10000, rows.Sum(s => s.trigger));
            for (int n = 0; n < 200; n++)
            {
                int gem = cs.GetRandomGem(time);
                // Each of 200 draws must fall within [minNum, maxNum) of some row in that slot;
                // which row and how often are not checked.
                Assert.Contains(rows, s => gem >= s.minNum && gem < s.maxNum);
            }
        }
    }

    [Fact]
    public void QuestLists()
    {
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, cs.dailyTaskList.Select(q => q.questId).OrderBy(i => i));
        Assert.Equal(7, cs.dailyLoginList.Count);
        Assert.Equal(new[] { 201, 202, 203 }, cs.dailyChestList.Select(q => q.questId));
        var thresholds = cs.dailyChestList.Select(q => q.FinshNum).ToList();
        // Chest thresholds must be in ascending order.
        Assert.Equal(thresholds.OrderBy(t => t), thresholds);
        var all = cs.dailyTaskList.Concat(cs.dailyLoginList).Concat(cs.dailyChestList).ToList();
        foreach (var quest in all)
        {
            Assert.False(string.IsNullOrEmpty(quest.GetRewardDesc()));
            // Reward is read as flat pairs, with an item id at even indices and an amount at odd
            // ones; for example, [1001, 50, 1002, 5] is two rewards.
            for (int i = 0; i < quest.Reward.Count; i += 2) Assert.NotNull(cs.GetItemById(quest.Reward[i]));
        }
        // Chests spend the activity they need, so one day of tasks must pay for all three.
        int activity = cs.dailyTaskList.Sum(q => Enumerable.Range(0, q.Reward.Count / 2)
            .Where(i => q.Reward[i * 2] == PlayerModel.DAU_ID).Sum(i => q.Reward[i * 2 + 1]));
        Assert.True(activity >= thresholds.Sum());
    }
}
