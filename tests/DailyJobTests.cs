// J15-J21 played through the host, each from a save written with the game's own SaveVO and LZMA format.
using System;
using Xunit;

public class DailyJobTests
{
    const string Shop = "MainUI/sections/shop/";

    // Rank 1003 (shop open), 1000 gold, 100 gems, 30 strength, today's sign-in taken, then edit.
    static void WriteSave(GameSession game, Action<SaveVO> edit)
    {
        game.WriteSave(vo =>
        {
            vo.rankId = 1003;
            vo.today = PlayerModel.CalcToday();
            vo.playerItems.Add(new SaveVO.ItemRawData { itemId = 1002, num = 1000 });
            vo.playerItems.Add(new SaveVO.ItemRawData { itemId = 1001, num = 100 });
            vo.playerItems.Add(new SaveVO.ItemRawData { itemId = 1003, num = 30 });
            edit(vo);
        });
    }

    static string Ago(double seconds)
    {
        return DateTime.Now.AddSeconds(-seconds).ToString("yyyy-MM-dd HH:mm:ss");
    }

    // J15: signed yesterday as day 1, the lobby shows day 2 (30 gems) as today's; the ad doubles it to 60, and a
    // restart the same day shows no sign-in.
    [Fact]
    public void DailySignShownOnceADayAndDoubledByAd()
    {
        using (var game = new GameSession())
        {
            WriteSave(game, vo => vo.dailySign = new SaveVO.DailySignRawData { dayIndex = 1, pickedDate = "2000-01-01" });
            string[] screen = game.Play("wait 3", "ui", "click DailySign/doubleBtn", "wait 0.5", "ui", "quit");
            Assert.Contains("today=today", GameSession.At(screen[1], "DailySign/choiceBtn1"));
            Assert.Contains("open=signed", GameSession.At(screen[1], "DailySign/choiceBtn0"));
            Assert.DoesNotContain("DailySign", screen[4]);
            Assert.EndsWith("\"160\"", GameSession.At(screen[4], "MainUI/topBar/n8/tf"));
            Assert.DoesNotContain("DailySign", game.Play("wait 2.5", "ui", "quit")[1]);
            SaveVO save = game.ReadSave();
            Assert.Equal(2, save.dailySign.dayIndex);
        }
    }

    // J16: buying gold in the shop completes task 6 (2/2); its reward doubled by the ad brings activity to 20,
    // which opens the 20 chest (spent on it: 1000 gold, 5 fragments).
    [Fact]
    public void ShopPlayCompletesTaskWhoseActivityOpensAChest()
    {
        using (var game = new GameSession())
        {
            WriteSave(game, vo => vo.playerTasks.Add(new SaveVO.TaskRawData { taskId = 6, num = 1 }));
            string[] screen = game.Play("wait 3", "click MainUI/bottomMenu/btn0", "wait 0.5", "click " + Shop + "s1",
                "click MainUI/bottomMenu/btn2", "wait 0.5", "click MainUI/sections/war/war/dailyBtn", "wait 0.5", "ui",
                "click DailyTask/list/5/n32", "wait 0.3", "click DailyTask/chest0", "wait 0.5", "ui", "quit");
            Assert.Contains("title \"在商店领取2次奖励(2/2)\"", screen[8]);
            Assert.Contains("open=open", GameSession.At(screen[13], "DailyTask/chest0"));
            SaveVO save = game.ReadSave();
            Assert.Equal(0, GameSession.Num(save, 1004));
            Assert.Equal(1000 + 500 + 2 * 500 + 1000, GameSession.Num(save, 1002));
            Assert.Equal(5, GameSession.Num(save, 1011));
            Assert.True(save.playerTasks.Find(t => t.taskId == 201).picked);
        }
    }

    // J17: away 2.5 hours (capped at 2), the start shows 720 gold; it is claimed; a short pause in the lobby
    // brings no panel.
    [Fact]
    public void OfflineGoldPanelOnStartIsClaimed()
    {
        using (var game = new GameSession())
        {
            WriteSave(game, vo => vo.saveTime = Ago(9000));
            string[] screen = game.Play("wait 3", "ui", "click OfflineGold/pickBtn", "pause", "wait 1", "resume",
                "wait 0.5", "ui", "quit");
            Assert.StartsWith("GTextField title \"已经离线02:30:0", GameSession.At(screen[1], "OfflineGold/title").Trim());
            Assert.EndsWith("\"720\"", GameSession.At(screen[1], "OfflineGold/itemNum"));
            Assert.DoesNotContain("OfflineGold", screen[7]);
            Assert.Equal(1720, GameSession.Num(game.ReadSave(), 1002));
        }
    }

    // J18: 1000 s since the last tick regenerates 3 strength (one per 300 s) with the next countdown running; the
    // top bar's ad adds 10.
    [Fact]
    public void StrengthRegeneratesWhileAwayAndAdAddsTen()
    {
        using (var game = new GameSession())
        {
            WriteSave(game, vo => { vo.playerItems[2].num = 10; vo.lastStrengthTime = Ago(1000); });
            string[] screen = game.Play("wait 3", "ui", "click MainUI/topBar/n5", "wait 0.5", "ui", "quit");
            Assert.EndsWith("\"13\"", GameSession.At(screen[1], "MainUI/topBar/n5/tf"));
            Assert.StartsWith("GTextField timeTf \"4:5", GameSession.At(screen[1], "MainUI/topBar/timeTf").Trim());
            Assert.EndsWith("\"23\"", GameSession.At(screen[4], "MainUI/topBar/n5/tf"));
            Assert.Equal(23, GameSession.Num(game.ReadSave(), 1003));
        }
    }

    // J19: the gem ad adds the rolled gems (first of the day: 20-30 or 40-60) with the got-item panel, then the
    // card shows 4/5 left and a minute's cooldown.
    [Fact]
    public void ShopGemAdAddsGemsThenCoolsDown()
    {
        using (var game = new GameSession())
        {
            WriteSave(game, vo => { });
            string[] screen = game.Play("wait 3", "click MainUI/bottomMenu/btn0", "wait 0.5", "click " + Shop + "b1/btn",
                "wait 0.5", "ui", "quit");
            int gems = int.Parse(GameSession.At(screen[5], "ItemsGotPanel/tf").Split('"')[1]);
            Assert.True(gems >= 20 && gems <= 30 || gems >= 40 && gems <= 60, gems.ToString());
            Assert.EndsWith("\"4/5\"", GameSession.At(screen[5], Shop + "b1/usedTimeTf"));
            Assert.Contains("cd=cooling", GameSession.At(screen[5], Shop + "b1"));
            Assert.EndsWith("[disabled]", GameSession.At(screen[5], Shop + "b1/btn"));
            SaveVO save = game.ReadSave();
            Assert.Equal(100 + gems, GameSession.Num(save, 1001));
            Assert.Equal(1, save.shopDiamondUsed);
        }
    }

    // J20: the gold ad adds 200 and cools down; 20 gems buy 500 gold; the 100-gem offer is refused with 80 left.
    [Fact]
    public void ShopGoldByAdAndForGems()
    {
        using (var game = new GameSession())
        {
            WriteSave(game, vo => { });
            string[] screen = game.Play("wait 3", "click MainUI/bottomMenu/btn0", "wait 0.5", "click " + Shop + "s0",
                "wait 0.3", "click ItemsGotPanel", "click " + Shop + "s1", "click " + Shop + "s2", "wait 0.3", "ui", "quit");
            Assert.Contains("[disabled] cd=cooling", GameSession.At(screen[9], Shop + "s0"));
            Assert.EndsWith("\"4/5\"", GameSession.At(screen[9], Shop + "s0/usedTimeTf"));
            Assert.EndsWith("\"钻石不足\"", GameSession.At(screen[9], "Alert/title"));
            SaveVO save = game.ReadSave();
            Assert.Equal(1000 + 200 + 500, GameSession.Num(save, 1002));
            Assert.Equal(80, GameSession.Num(save, 1001));
            Assert.Equal(1, save.shopGold1Used);
            Assert.Equal(2, save.playerTasks.Find(t => t.taskId == 6).num);
        }
    }

    // J21: the got-item panel's double button plays the ad, adds the 200 gold again and closes.
    [Fact]
    public void GotItemDoubledByAd()
    {
        using (var game = new GameSession())
        {
            WriteSave(game, vo => { });
            string[] screen = game.Play("wait 3", "click MainUI/bottomMenu/btn0", "wait 0.5", "click " + Shop + "s0",
                "wait 0.3", "click ItemsGotPanel/doubleBtn", "wait 0.5", "ui", "quit");
            Assert.DoesNotContain("ItemsGotPanel", screen[7]);
            Assert.EndsWith("\"1.4K\"", GameSession.At(screen[7], "MainUI/topBar/n7/tf"));
            Assert.Equal(1400, GameSession.Num(game.ReadSave(), 1002));
        }
    }
}
