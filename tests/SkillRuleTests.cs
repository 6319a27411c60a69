/*
 * Checks skill upgrades, buying and equipping in the skills section, and the unlock panels queued
 * by a rank change, all on the singleton PlayerModel and the SaveService's save with the shipped
 * config. The constructor resets the loop and the UI and loads the config. It then resets the save
 * to rank 1005 and the first map, with no items, only skill 2 owned and in use, and no stored
 * skill levels. Items sets the fragment and gem counts together. Top returns the root's last
 * child, the newest panel, and Alert checks that this panel is an alert and returns its title.
 */
using System.Collections.Generic;
using Bomb.Scripts.gui;
using FairyGUI;
using UnityEngine;
using Xunit;

// The rules under J22, J25-J27, called in-process on the game's PlayerModel, skills section and unlock panels.
[Collection("game")]
public class SkillRuleTests
{
    readonly PlayerModel model;
    readonly SaveVO vo;

    public SkillRuleTests()
    {
        PlayerLoop.Reset();
        new GameObject("frames").AddComponent<NextFrameController>();
        UIService.getInstance().PrepareFairyGUI();
        var cs = new ConfigService(Resources.Load<GameConfig>("GameConfig"));
        cs.SetCsvConfig(GameController.extract(Resources.Load<TextAsset>("csv2.jsonbin").bytes));
        model = PlayerModel.getInstance();
        vo = SaveService.getInstance().saveVO;
        vo.rankId = 1005;
        vo.highestMapId = 1001;
        vo.playerItems.Clear();
        vo.playerSkills = new List<int> { 2 };
        vo.playerUsingSkills = new List<int> { 2 };
        vo.playerSkillLvs.Clear();
    }

    void Items(int fragments, int gems)
    {
        model.SetItem(PlayerModel.SUIPIAN_ID, fragments);
        model.SetItem(PlayerModel.GEM_ID, gems);
    }

    static GComponent Top()
    {
        return GRoot.inst.GetChildAt(GRoot.inst.numChildren - 1).asCom;
    }

    static string Alert()
    {
        Assert.Equal("Alert", Top().name);
        return Top().GetChild("title").text;
    }

    [Fact]
    public void SkillUpgradeTakesBothCostsOfTheCurrentLevelOrRefuses()
    {
        // Level 1 costs 5 fragments and 20 gems together: 4 fragments fail even with 100 gems, and
        // 5 fragments fail with 19 gems.
        Items(4, 100);
        Assert.False(model.UpgradeSkill(2));
        Assert.Equal("升级所需资源不足", Alert());
        // Even a refused upgrade leaves playerSkillLvs, cleared in the constructor, with nine
        // entries.
        Assert.Equal(9, vo.playerSkillLvs.Count);
        Items(5, 19);
        Assert.False(model.UpgradeSkill(2));
        Assert.Equal(1, model.GetPlayerSkillLv(2));
        Items(5, 20);
        Assert.True(model.UpgradeSkill(2));
        Assert.Equal(2, model.GetPlayerSkillWithLv(2).lv);
        // The upgrade spends exactly 5 fragments and 20 gems, leaving both at zero.
        Assert.Equal(0, model.GetItemNum(PlayerModel.SUIPIAN_ID) + model.gem);

        // Level 5 is the top; the refusal comes before any cost is taken, so all 1000 gems stay.
        vo.playerSkillLvs[2] = 5;
        Items(100, 1000);
        Assert.False(model.UpgradeSkill(2));
        Assert.Equal("已经是顶级", Alert());
        Assert.Equal(1000, model.gem);
        Assert.Equal(5, model.GetPlayerSkillLv(2));
    }

    [Fact]
    public void SkillsSectionBuysWithItemsAndEquipsIntoEmptySlotOrInPlace()
    {
        Items(0, 150);
        var view = UIPackage.CreateObject("common", "SectionSkills").asCom;
        GRoot.inst.AddChild(view);
        var section = new SectionSkillsMediator(view);
        section.RefreshData();
        GList myList = view.GetChild("myList").asList, shelf = view.GetChild("shelf").asList;
        System.Func<int, string, GObject> row = (i, name) => myList.GetChildAt(i).asCom.GetChild(name);

        // Rows list skills 0, 1, 3... : buy 0 for 100 gems, then 1 (80) is refused with 50 left.
        Assert.True(UITree.Click(row(0, "btn")));
        Assert.True(UITree.Click(row(1, "btn")));
        Assert.Equal("钻石不足", Alert());
        // The bought skill is appended after the owned skill 2.
        Assert.Equal(new[] { 2, 0 }, vo.playerSkills);
        Assert.Equal(50, model.gem);

        // Skill 3 opens at rank 1006: its button names the rank and takes no click.
        Assert.Equal("白银1段解锁", row(2, "btn").text);
        Assert.False(UITree.Click(row(2, "btn")));

        // "Use" then an empty slot appends; "use" then an equipped skill takes that skill's place.
        Assert.True(UITree.Click(row(0, "btn")));
        // Clicking an owned skill's button switches the "state" controller to 1, where the next
        // shelf click chooses the slot.
        Assert.Equal(1, view.GetController("state").selectedIndex);
        Assert.True(UITree.Click(shelf.GetChildAt(2).asCom.GetChild("emptyBtn")));
        Assert.Equal(new[] { 2, 0 }, vo.playerUsingSkills);
        // After skill 1 is added and the section refreshed, using row 0 on the first equipped slot
        // replaces skill 2 there, and the shelf keeps three slots.
        vo.playerSkills.Add(1);
        section.RefreshData();
        Assert.True(UITree.Click(row(0, "btn")));
        Assert.True(UITree.Click(shelf.GetChildAt(0).asCom.GetChild("icon")));
        Assert.Equal(new[] { 1, 0 }, vo.playerUsingSkills);
        Assert.Equal(3, shelf.numChildren);
        view.Dispose();
    }

    [Fact]
    public void RankUpQueuesItsUnlockPanelForTheNextLobbyOnce()
    {
        // Panels are counted against the root's child count at the start, since views may already
        // be on it.
        int shown = GRoot.inst.numChildren;
        vo.rankId = 1004;
        vo.exp = 10;
        // SetNextMap(true) counts as a win: with 10 exp at rank 1004 it raises the rank to 1005
        // and queues that rank's skill unlock panel.
        model.SetNextMap(true);
        Assert.Equal(1005, vo.rankId);
        UnlockedPanelMediator.AutoCreateIfNeed();
        TroopUnlockMediator.AutoCreateIfNeed();
        Assert.Equal(shown + 1, GRoot.inst.numChildren);
        Assert.Equal("FeatureUnlockedPanel", Top().name);
        Assert.Equal(UnlockedPanelMediator.TYPE_SKILL, Top().GetController("type").selectedIndex);
        Assert.Equal("到达青铜5段解锁", Top().GetChild("title").text);
        // A queued panel is shown once; a second call adds nothing.
        UnlockedPanelMediator.AutoCreateIfNeed();
        Assert.Equal(shown + 1, GRoot.inst.numChildren);

        // Rank 1006 unlocks the second troop's skill.
        vo.exp = 10;
        // A second win from 1005 reaches 1006, and this time the troop panel shows, titled and
        // iconed for the wizard GetWizardByLevel(1, 1) returns.
        model.SetNextMap(true);
        UnlockedPanelMediator.AutoCreateIfNeed();
        TroopUnlockMediator.AutoCreateIfNeed();
        Assert.Equal(shown + 2, GRoot.inst.numChildren);
        NTCsvWizard wizard = ConfigService.getInstance().GetWizardByLevel(1, 1);
        Assert.Equal("TroopUnlock", Top().name);
        Assert.Equal(wizard.name, Top().GetChild("title").text);
        Assert.Equal("ui://icons/wizard" + wizard.type, Top().GetChild("icon").asLoader.url);

        // A loss that drops back to 1005 queues nothing.
        vo.exp = 2;
        model.SetNextMap(false);
        Assert.Equal(1005, vo.rankId);
        UnlockedPanelMediator.AutoCreateIfNeed();
        TroopUnlockMediator.AutoCreateIfNeed();
        Assert.Equal(shown + 2, GRoot.inst.numChildren);
    }
}
