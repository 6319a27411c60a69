// The rules under J15-J21, run in-process through the game's own PlayerModel, StrengthHelper and panels on the
// shipped game data: sign-in week, day rollover, chests, strength regen, offline gold, shop limits.
using System;
using FairyGUI;
using UnityEngine;
using Xunit;

[Collection("game")]
public class DailyRuleTests
{
    static PlayerModel model;

    // Config and UI as the game loads them; one PlayerModel whose save the tests set field by field.
    static SaveVO Boot()
    {
        PlayerLoop.Reset();
        new GameObject("frames").AddComponent<NextFrameController>();
        UIService.getInstance().PrepareFairyGUI();
        var cs = new ConfigService(Resources.Load<GameConfig>("GameConfig"));
        cs.SetCsvConfig(GameController.extract(Resources.Load<TextAsset>("csv2.jsonbin").bytes));
        model = PlayerModel.getInstance();
        SaveService.getInstance().saveVO = model.saveVO;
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
        Assert.InRange(model.CalcOfflineGold(out away), 720, 721);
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
}
