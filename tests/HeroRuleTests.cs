/*
 * Drives the hero section, the troop section, the rank reward flag and the breakthrough cooldown
 * in-process on the shipped config data. The constructor resets the player loop and points
 * persistentDataPath at a new folder. It then loads GameConfig and the packed csv2 data and
 * prepares the UI. Finally it ties PlayerModel and SaveService to one SaveVO, reset to level 1, no
 * stars, no items and no picked rank rewards, so every test starts from the same save. Section
 * creates a component from the common package and adds it to the root, where clicks and UI dumps
 * can reach it; Set writes an item count through PlayerModel.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Bomb.Scripts.gui;
using FairyGUI;
using UnityEngine;
using Xunit;

// The rules J10-J14 rest on, in-process on the shipped data.
[Collection("game")]
public class HeroRuleTests
{
    readonly SaveVO save;

    public HeroRuleTests()
    {
        PlayerLoop.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        new ConfigService(Resources.Load<GameConfig>("GameConfig"))
            .SetCsvConfig(GameController.extract(Resources.Load<TextAsset>("csv2.jsonbin").bytes));
        UIService.getInstance().PrepareFairyGUI();
        new GameObject("NextFrame").AddComponent<NextFrameController>();
        // The model and the save service share one SaveVO, as after a load.
        save = PlayerModel.getInstance().saveVO;
        SaveService.getInstance().saveVO = save;
        // Fresh lists of the sizes the sections index: one hero and five troops.
        save.playerItems.Clear();
        save.heroLvs = new List<int> { 1 };
        save.heroStars = new List<byte> { 0 };
        save.troopLvs = new List<int> { 1, 1, 1, 1, 1 };
        save.troopStars = new List<byte> { 0, 0, 0, 0, 0 };
        save.rankRewardPicked = new List<int>();
    }

    static GComponent Section(string name)
    {
        GComponent view = UIPackage.CreateObject("common", name).asCom;
        GRoot.inst.AddChild(view);
        return view;
    }

    static void Set(int itemId, int num)
    {
        PlayerModel.getInstance().SetItem(itemId, num);
    }

    [Fact]
    public void HeroSectionRefusalsSpendNothing()
    {
        save.rankId = 1002;
        save.heroLvs[0] = 4;
        // 151 gold is one short of the level-4 price, and four of item 1005 is one short of the
        // five stones the star needs.
        Set(1002, 151);
        Set(1005, 4);
        GComponent view = Section("SectionHero");
        var hero = new SectionHeroUIMediator(view);
        hero.RefreshData();

        // Level 4 costs 152 gold.
        Assert.True(UITree.Click(view.GetChild("upgradeBtn")));
        // Click returns true here because the button took the click; the refusal appears as text
        // in the UI dump, not as a false return.
        Assert.Contains("金币不足", UITree.Dump());
        Assert.Equal(4, save.heroLvs[0]);
        Assert.Equal(151, PlayerModel.getInstance().coin);

        // Star 1 needs level 5, then 5 awaken stones.
        Assert.True(UITree.Click(view.GetChild("starupBtn")));
        Assert.Contains("5级才可以觉醒", UITree.Dump());
        // RefreshData follows each direct edit of the save, so the section shows the change before
        // the next click.
        save.heroLvs[0] = 5;
        hero.RefreshData();
        Assert.True(UITree.Click(view.GetChild("starupBtn")));
        Assert.Contains("觉醒石不足", UITree.Dump());
        Assert.Equal(0, save.heroStars[0]);
        Assert.Equal(4, PlayerModel.getInstance().GetItemNum(1005));
        // No StarupPanel was opened, and the star and the stones are unchanged.
        Assert.DoesNotContain("StarupPanel", UITree.Dump());

        // At the top star there is nothing to awaken to: the button and the next-star card hide.
        save.heroStars[0] = 4;
        hero.RefreshData();
        Assert.False(view.GetChild("starupBtn").visible);
        Assert.False(view.GetChild("hero2").visible);
    }

    [Fact]
    public void RankRewardIsMarkedOnceAndKnownAfterReload()
    {
        var model = new PlayerModel();
        var signals = new List<int>();
        model.OnRankRewardPicked.AddListener(signals.Add);
        model.SetRankPicked(1002);
        // Marking 1002 twice leaves one entry and one signal: a repeat mark neither duplicates nor
        // fires again.
        model.SetRankPicked(1002);
        Assert.Equal(new List<int> { 1002 }, save.rankRewardPicked);
        Assert.Equal(new List<int> { 1002 }, signals);

        var reloaded = new PlayerModel();
        // A second PlayerModel reads the same shared SaveVO, so it sees what the first one marked.
        Assert.True(reloaded.IsRankPicked(1002));
        Assert.False(reloaded.IsRankPicked(1003));
    }

    [Fact]
    public void BreakthroughCooldownCountsDownUntilItsEndOrAnAd()
    {
        var now = System.DateTime.Now;
        // CalcUpgradeCdEndTime gives the end as a string that ParseUpgradeCdEndTime reads back.
        // Only whole seconds are kept, so up to about one second can be lost, which the range
        // allows.
        var end = CdRefreshHelper.ParseUpgradeCdEndTime(PlayerModel.CalcUpgradeCdEndTime(600));
        Assert.InRange((end - now).TotalSeconds, 598.9, 600.1);
        // An empty string parses to DateTime.MinValue, a time always in the past.
        Assert.Equal(System.DateTime.MinValue, CdRefreshHelper.ParseUpgradeCdEndTime(""));

        GComponent view = UIPackage.CreateObject("common", "UpgradeBtn").asCom;
        var btn = new HeroUpgradeBtnMediator(view);
        btn.SetCd(PlayerModel.CalcUpgradeCdEndTime(1.5));
        // Controller "cd" index 1 is the counting state, and cdTf shows the time left as hh:mm:ss,
        // starting 00:00:0 with at most 1.5 s left.
        Assert.Equal(1, view.GetController("cd").selectedIndex);
        Assert.StartsWith("00:00:0", view.GetChild("cdTf").text);
        // The end time is kept to the second, so it falls within 1.5 s from now.
        Thread.Sleep(1600);
        // One frame lets the button check the clock; the end has passed, so the controller returns
        // to index 0 and the text empties.
        PlayerLoop.RunFrame(1 / 30f);
        Assert.Equal(0, view.GetController("cd").selectedIndex);
        Assert.Equal("", view.GetChild("cdTf").text);

        // The ad sets the end to now; a running cooldown stops at the next check.
        btn.SetCd(PlayerModel.CalcUpgradeCdEndTime(600));
        // 600 s less the rounding of under a second shows as 00:09:5x.
        Assert.StartsWith("00:09:5", view.GetChild("cdTf").text);
        btn.SetCd(PlayerModel.CalcUpgradeCdEndTime(0));
        // An end of now stops the countdown inside SetCd itself, without waiting for a frame.
        Assert.Equal(0, view.GetController("cd").selectedIndex);
    }

    [Fact]
    public void TroopRowsFollowRankPricesAndTopStar()
    {
        // At rank 1006 only the first two troop rows are enabled; troop 1 at star 4 is at the top,
        // so only its star button is disabled.
        save.rankId = 1006;
        save.troopStars[1] = 4;
        GComponent view = Section("SectionTroops");
        new SectionTroopsMediator(view).RefreshData();
        GList list = view.GetChild("list").asList;
        // Level-1 upgrade prices rise by 15 per row, from 60 to 120; each price text ends with an
        // icon tag's closing "/>" followed by the number.
        int[] prices = { 60, 75, 90, 105, 120 };
        for (int i = 0; i < 5; i++)
        {
            GComponent row = list.GetChildAt(i).asCom;
            Assert.Equal(i < 2, row.enabled);
            Assert.EndsWith("/>" + prices[i], row.GetChild("upgradeBtn").asCom.GetChild("priceTf").text);
            Assert.Equal(i != 1, row.GetChild("starupBtn").enabled);
        }
        // A locked row takes no click: its level and the gold stay.
        Set(1002, 1000);
        // A disabled row's button returns false from Click, and with 1000 gold on hand nothing is
        // spent.
        Assert.False(UITree.Click(list.GetChildAt(2).asCom.GetChild("upgradeBtn")));
        Assert.Equal(1, save.troopLvs[2]);
        Assert.Equal(1000, PlayerModel.getInstance().coin);
    }
}
