// The rules under J15-J21, in-process through the game's own model and panels on the shipped data.
using System;
using System.IO;
using Bomb.Scripts.gui;
using FairyGUI;
using UnityEngine;
using Xunit;

[Collection("game")]
public class DailyRuleTests
{
    static PlayerModel model;

    // Config and UI as the game loads them; the PlayerModel's own strength ticks go with the first frame queue.
    static SaveVO Boot()
    {
        PlayerLoop.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "daily-rules-none");
        new GameObject("frames").AddComponent<NextFrameController>();
        UIService.getInstance().PrepareFairyGUI();
        var cs = new ConfigService(Resources.Load<GameConfig>("GameConfig"));
        cs.SetCsvConfig(GameController.extract(Resources.Load<TextAsset>("csv2.jsonbin").bytes));
        model = PlayerModel.getInstance();
        SaveService.getInstance().saveVO = model.saveVO;
        PlayerLoop.Reset();
        new GameObject("frames").AddComponent<NextFrameController>();
        AdService.loadVideo();
        utils.Loom.Instance();
        return model.saveVO;
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) PlayerLoop.RunFrame(1 / 30f);
    }

    static string Ago(double seconds)
    {
        return DateTime.Now.AddSeconds(-seconds).ToString("yyyy-MM-dd HH:mm:ss");
    }

    // J17: nothing without a save time or within 10 minutes; gold per second times hero level, time capped at
    // 2 hours; a resume in the lobby shows the panel.
    [Fact]
    public void OfflineGoldNeedsTenMinutesAndIsCapped()
    {
        SaveVO vo = Boot();
        string away;
        vo.heroLvs[0] = 2;
        vo.saveTime = "";
        Assert.Equal(0, model.CalcOfflineGold(out away));
        vo.saveTime = Ago(590);
        Assert.Equal(0, model.CalcOfflineGold(out away));
        vo.saveTime = Ago(3600);
        Assert.Equal(720, model.CalcOfflineGold(out away));
        vo.saveTime = Ago(5 * 3600);
        Assert.Equal(1440, model.CalcOfflineGold(out away));
        Assert.StartsWith("05:00:0", away);

        vo.dailySign.pickedDate = PlayerModel.CalcToday();
        vo.playerItems.Clear();
        UIService.getInstance().ShowMain();
        Assert.DoesNotContain("itemNum \"1.4K\"", UITree.Dump());
        UIService.getInstance().ShowOfflineGold();
        Assert.Contains("itemNum \"1.4K\"", UITree.Dump());
        Assert.True(UITree.Click(UITree.Find("OfflineGold/pickBtn")));
        Assert.Equal(1440, model.coin);
        UIService.getInstance().mainUi.HideInRoot();
    }

    // J15: closing the sign-in claims nothing and it stays due; claiming day 7 gives both its rewards and wraps
    // the week to day 1.
    [Fact]
    public void SignInCloseKeepsItDueAndDaySevenWrapsTheWeek()
    {
        SaveVO vo = Boot();
        vo.dailySign = new SaveVO.DailySignRawData { dayIndex = 6, pickedDate = "2000-01-01" };
        model.SetItem(1001, 0);
        model.SetItem(1005, 0);
        new DailySignPanelMediator().ShowInRoot();
        Assert.True(UITree.Click(UITree.Find("DailySign/closeBtn")));
        Assert.True(model.CalcNeedShowDailySign());
        new DailySignPanelMediator().ShowInRoot();
        Assert.Equal("today", UITree.Find("DailySign/choiceBtn6").asCom.GetController("today").selectedPage);
        Assert.True(UITree.Click(UITree.Find("DailySign/pickBtn")));
        Assert.Equal(100, model.gem);
        Assert.Equal(10, model.GetItemNum(1005));
        Assert.Equal(0, vo.dailySign.dayIndex);
        Assert.False(model.CalcNeedShowDailySign());
        Assert.Null(UITree.Find("DailySign"));
    }

    // J16/J19/J20: a new day zeroes the shop counters and resets tasks and chests (login counted done), keeps the
    // activity points, and resets only once that day.
    [Fact]
    public void NewDayResetsShopCountersAndTasksOnce()
    {
        SaveVO vo = Boot();
        vo.today = "2000-01-01";
        vo.shopDiamondUsed = vo.shopGold1Used = 5;
        model.SetItem(1004, 40);
        model.SetTaskNum(2, 3);
        model.SetTaskPicked(2, true);
        model.SetTaskPicked(201, true);
        model.RefreshDaily();
        Assert.Equal(0, vo.shopDiamondUsed + vo.shopGold1Used);
        Assert.Equal(1, model.GetTaskNum(1));
        Assert.Equal(0, model.GetTaskNum(2));
        Assert.False(model.GetTask(2).picked || model.GetTask(201).picked);
        Assert.Equal(40, model.GetItemNum(1004));
        model.AddTaskNum(2, 1);
        model.RefreshDaily();
        Assert.Equal(1, model.GetTaskNum(2));
    }

    // J16: a chest is refused while activity is short, an unfinished task gives nothing.
    [Fact]
    public void ChestShortOfActivityAndUnfinishedTaskAreRefused()
    {
        SaveVO vo = Boot();
        vo.today = PlayerModel.CalcToday();
        model.SetItem(1004, 25);
        model.SetItem(1002, 0);
        model.SetTaskNum(2, 1);
        model.SetTaskPicked(2, false);
        model.SetTaskPicked(202, false);
        new DailyTaskPanelMediator().ShowInRoot();
        Assert.True(UITree.Click(UITree.Find("DailyTask/chest1")));
        Assert.True(UITree.Click(UITree.Find("DailyTask/list/1")));
        Assert.Contains("活跃度不足", UITree.Dump());
        Assert.Contains("请先完成任务", UITree.Dump());
        Assert.Equal(25, model.GetItemNum(1004));
        Assert.Equal(0, model.coin);
        Assert.False(model.GetTask(202).picked || model.GetTask(2).picked);
        Assert.True(UITree.Click(UITree.Find("DailyTask/closeBtn")));
    }

    // J18: whole 300 s intervals away add 1 each; a part interval shortens the countdown and ticks when it ends;
    // the ad adds 10 up to the max of 30 and leaves a stock above the max alone.
    [Fact]
    public void StrengthRegenAndAdStopAtTheMax()
    {
        SaveVO vo = Boot();
        NTCsvCoef coef = ConfigService.getInstance().GetCoef("Role_Strength");
        float t = UIService.getInstance().time;
        model.SetItem(1003, 10);
        new StrengthHelper(coef, 1000);
        var helper = new StrengthHelper(coef, 290);
        Frames(1);
        Assert.Equal(13, model.strength);
        Assert.Equal(10f, helper.strengthRecoveryLeftSec, 3);
        UIService.getInstance().time = t + 10;
        Frames(2);
        Assert.Equal(14, model.strength);
        Assert.Equal(300f, helper.strengthRecoveryLeftSec, 3);
        model.SetItem(1003, 25);
        helper.AddStrByAd();
        Assert.Equal(30, model.strength);
        model.SetItem(1003, 35);
        helper.AddStrByAd();
        Assert.Equal(35, model.strength);
    }

    // J19/J20: the fifth gem ad of the day rolls slot 5 (40-50 or 80-100) and uses the card up; a used-up gold
    // card takes no touch; slots past 5 fall back to 30-54.
    [Fact]
    public void ShopCardsStopAtTheDailyLimit()
    {
        SaveVO vo = Boot();
        vo.today = PlayerModel.CalcToday();
        vo.rankId = 1003;
        vo.shopDiamondUsed = 4;
        vo.cdTimeShopDiamond = "";
        vo.shopGold1Used = 5;
        model.SetItem(1001, 0);
        model.SetItem(1002, 0);
        GComponent view = UIPackage.CreateObject("common", "SectionShop").asCom;
        GRoot.inst.AddChild(view);
        new SectionShopUIMediator(view).RefreshData();
        Assert.True(UITree.Click(UITree.Find("SectionShop/b1/btn")));
        Frames(2);
        Assert.True(model.gem >= 40 && model.gem <= 50 || model.gem >= 80 && model.gem <= 100, model.gem.ToString());
        Assert.Equal("0/5", UITree.Find("SectionShop/b1/usedTimeTf").text);
        Assert.Equal("今日已用完", UITree.Find("SectionShop/b1/cdTimeTf").text);
        Assert.False(UITree.Find("SectionShop/b1/btn").enabled);
        Assert.False(UITree.Click(UITree.Find("SectionShop/s0")));
        Assert.Equal(0, model.coin);
        Assert.InRange(ConfigService.getInstance().GetRandomGem(6), 30, 54);
        view.Dispose();
        UITree.Click(UITree.Find("ItemsGotPanel"));
    }
}
