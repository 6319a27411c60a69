using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

// J10-J14 played through the host, each from a save written with the game's own SaveVO and LZMA format.
public class HeroJobTests
{
    static void WriteSave(GameSession game, int rankId, int coin, Action<SaveVO> change)
    {
        game.WriteSave(vo =>
        {
            vo.rankId = rankId;
            vo.playerItems.Add(new SaveVO.ItemRawData { itemId = 1002, num = coin });
            change(vo);
        });
    }

    // The dump lines of one list row, up to the next row.
    static string Row(string dump, string row)
    {
        Match found = Regex.Match(dump, Regex.Escape(row) + "[ \n]");
        Assert.True(found.Success, row + " not on screen");
        int start = found.Index;
        int end = dump.IndexOf(" #", start + row.Length);
        return end < 0 ? dump.Substring(start) : dump.Substring(start, end - start);
    }

    // J10: at rank 1004 (青铜4) claim rank 1004 plainly and rank 1002 doubled by the ad; a claimed row hides its
    // buttons, a second click adds nothing, rank 1005's row is disabled.
    [Fact]
    public void RankRewardsAreClaimedOncePlainOrDoubled()
    {
        using (var game = new GameSession())
        {
            WriteSave(game, 1004, 1000, vo => { });
            string[] screen = game.Play("wait 3", "click MainUI/sections/war/reward", "wait 0.5",
                "click RewardPanel/list/32/btn", "click RewardPanel/list/34/doubleBtn", "wait 0.5", "ui",
                "click RewardPanel/list/32/btn", "click RewardPanel/list/31/btn", "wait 0.3", "quit");
            GameSession.At(screen[6], "RewardPanel/list");
            Assert.Contains("picked=picked", Row(screen[6], "RewardLi #32"));
            Assert.DoesNotContain("btn", Row(screen[6], "RewardLi #34"));
            Assert.Contains("btn \"领取\" [disabled]", Row(screen[6], "RewardLi #31"));
            Assert.Contains("btn \"领取\"\n", Row(screen[6], "RewardLi #33"));
            SaveVO save = game.ReadSave();
            Assert.Equal(10, GameSession.Num(save, 1011));
            Assert.Equal(1000 + 2 * 1000, GameSession.Num(save, 1002));
            Assert.Equal(new List<int> { 1004, 1002 }, save.rankRewardPicked);
        }
    }

    // J11: level 4 -> 5 costs 152 gold and starts level 5's 10-minute breakthrough cooldown; the next click plays
    // the ad, which levels up for free, ends the cooldown and counts task 5.
    [Fact]
    public void HeroLevelUpSpendsGoldThenAnAdEndsTheCooldown()
    {
        using (var game = new GameSession())
        {
            WriteSave(game, 1002, 1000, vo => vo.heroLvs[0] = 4);
            string[] screen = game.Play("wait 3", "click MainUI/bottomMenu/btn1", "wait 0.5",
                "click MainUI/sections/hero/upgradeBtn", "wait 0.3", "ui",
                "click MainUI/sections/hero/upgradeBtn", "wait 0.5", "ui", "quit");
            string hero = "MainUI/sections/hero/";
            Assert.EndsWith("\"等级：5\"", GameSession.At(screen[5], hero + "levelTf"));
            Assert.EndsWith("\"602.0\"", GameSession.At(screen[5], hero + "powerTf"));
            Assert.Contains("cd=cooling", GameSession.At(screen[5], hero + "upgradeBtn"));
            Assert.StartsWith("GTextField cdTf \"00:09:5", GameSession.At(screen[5], hero + "upgradeBtn/cdTf").Trim());

            Assert.EndsWith("\"等级：6\"", GameSession.At(screen[8], hero + "levelTf"));
            Assert.Contains("cd=ready", GameSession.At(screen[8], hero + "upgradeBtn"));
            Assert.Contains("state=breakthrough", GameSession.At(screen[8], "StarupPanel"));
            Assert.EndsWith("\"645.0\"", GameSession.At(screen[8], "StarupPanel/card2/fightPowerTf"));
            SaveVO save = game.ReadSave();
            Assert.Equal(848, GameSession.Num(save, 1002));
            Assert.Equal(1, save.playerTasks.Find(t => t.taskId == 5).num);
        }
    }

    // J12: awakening at level 4 is refused ("5级才可以觉醒"); at level 5 it spends 5 awaken stones, shows the
    // star-up panel with skill 重击 and moves the hero to star 1 (优秀), whose next star needs level 10.
    [Fact]
    public void HeroAwakenSpendsItemsOnceTheLevelIsReached()
    {
        using (var game = new GameSession())
        {
            WriteSave(game, 1002, 1000, vo =>
            {
                vo.heroLvs[0] = 4;
                vo.playerItems.Add(new SaveVO.ItemRawData { itemId = 1005, num = 7 });
            });
            string[] screen = game.Play("wait 3", "click MainUI/bottomMenu/btn1", "wait 0.5",
                "click MainUI/sections/hero/starupBtn", "wait 0.2", "ui",
                "click MainUI/sections/hero/upgradeBtn", "wait 0.3", "click MainUI/sections/hero/starupBtn", "wait 0.5", "ui",
                "quit");
            Assert.EndsWith("\"5级才可以觉醒\"", GameSession.At(screen[5], "Alert/title"));
            Assert.Contains("state=starup", GameSession.At(screen[10], "StarupPanel"));
            Assert.EndsWith("\"重击:攻击时有机会重击当前目标，造成2.5倍伤害\"", GameSession.At(screen[10], "StarupPanel/skillTf"));
            Assert.EndsWith("\"优秀\"", GameSession.At(screen[10], "MainUI/sections/hero/starIcon/title"));
            Assert.Contains("\"10级觉醒\"", GameSession.At(screen[10], "MainUI/sections/hero/starupBtn"));
            SaveVO save = game.ReadSave();
            Assert.Equal(1, save.heroStars[0]);
            Assert.Equal(2, GameSession.Num(save, 1005));
        }
    }

    // J13: at star 1, level 10 the first skill is unlocked, the second (精良) is lit as reachable by level, the
    // third (史诗, level 20) is not; clicking a skill bar opens the skills tab.
    [Fact]
    public void HeroSkillBarsShowNamesDescriptionsAndUnlockState()
    {
        using (var game = new GameSession())
        {
            WriteSave(game, 1002, 0, vo => { vo.heroLvs[0] = 10; vo.heroStars[0] = 1; });
            string[] screen = game.Play("wait 3", "click MainUI/bottomMenu/btn1", "wait 0.5",
                "click MainUI/sections/hero/skillBar1/btn", "ui", "quit");
            string bar = "MainUI/sections/hero/skillBar";
            Assert.EndsWith("\"战吼\"", GameSession.At(screen[4], bar + "1/nameTf"));
            Assert.EndsWith("\"振臂高呼，全军攻击力提升20%，持续6秒\"", GameSession.At(screen[4], bar + "1/descTf"));
            Assert.EndsWith("\"已解锁\"", GameSession.At(screen[4], bar + "0/btn"));
            Assert.EndsWith("\"精良解锁\"", GameSession.At(screen[4], bar + "1/btn"));
            GameSession.At(screen[4], bar + "1/btn/bubble");
            Assert.EndsWith("\"史诗解锁\"", GameSession.At(screen[4], bar + "2/btn"));
            string lastBar = screen[4].Substring(screen[4].IndexOf("史诗解锁"));
            Assert.DoesNotContain("bubble", lastBar.Substring(0, lastBar.IndexOf("topBar")));
            Assert.Contains("activeTab=skills", GameSession.At(screen[4], "MainUI/sections/hero"));
        }
    }

    // J14: at rank 1006 rows 0-1 are open and rows 2-4 locked; row 0 levels 4 -> 5 for 91 gold (cooldown), then by
    // ad to 6, then awakens to star 1 for 3 stones; a click on locked row 2 changes nothing.
    [Fact]
    public void TroopRowsUpgradeAwakenAndBreakThroughByAd()
    {
        using (var game = new GameSession())
        {
            WriteSave(game, 1006, 1000, vo =>
            {
                vo.troopLvs[0] = 4;
                vo.playerItems.Add(new SaveVO.ItemRawData { itemId = 1005, num = 3 });
            });
            const string row = "MainUI/sections/troops/list/";
            string[] screen = game.Play("wait 3", "click MainUI/bottomMenu/btn3", "wait 0.5",
                "click " + row + "0/upgradeBtn", "click " + row + "2/upgradeBtn", "wait 0.3", "ui",
                "click " + row + "0/upgradeBtn", "wait 0.5", "click StarupPanel/btn", "wait 0.3",
                "click " + row + "0/starupBtn", "wait 0.5", "ui", "quit");
            GameSession.At(screen[6], "MainUI/sections/troops/list");
            Assert.Contains("upgradeBtn \"升级\" cd=cooling", Row(screen[6], "TroopLi #0"));
            Assert.Contains("lvTf \"5\"", Row(screen[6], "TroopLi #0"));
            Assert.StartsWith("TroopLi #2 [disabled]", Row(screen[6], "TroopLi #2"));
            Assert.DoesNotContain("[disabled]", Row(screen[6], "TroopLi #1"));
            string troop = Row(screen[13], "TroopLi #0");
            Assert.Contains("lvTf \"6\"", troop);
            Assert.Contains("title \"优秀\"", troop);
            Assert.Contains("skillTf \"破甲斩：剑士猛力劈砍，造成2倍伤害\"", troop);
            SaveVO save = game.ReadSave();
            Assert.Equal(new List<int> { 6, 1, 1, 1, 1 }, save.troopLvs);
            Assert.Equal(1, save.troopStars[0]);
            Assert.Equal(909, GameSession.Num(save, 1002));
            Assert.Equal(1, save.playerTasks.Find(t => t.taskId == 5).num);
        }
    }
}
