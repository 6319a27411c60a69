using System.Collections.Generic;
using System;
using Xunit;

// J22-J27 played through the host. Each starts from a save written with the game's own SaveVO and LZMAFile, with
// today's sign-in taken so no popup covers the lobby.
public class SkillJobTests
{
    static void Save(GameSession game, int rankId, int gems, int fragments = 0, Action<SaveVO> edit = null)
    {
        game.WriteSave(vo =>
        {
            vo.rankId = rankId;
            vo.playerItems = new List<SaveVO.ItemRawData>
            {
                new SaveVO.ItemRawData { itemId = PlayerModel.GEM_ID, num = gems },
                new SaveVO.ItemRawData { itemId = PlayerModel.STRENGTH_ID, num = 30 },
                new SaveVO.ItemRawData { itemId = PlayerModel.SUIPIAN_ID, num = fragments },
            };
            edit?.Invoke(vo);
        });
    }

    // J22: only a battle's rank-up queues the panel. One rank short of the hero section's unlock, a strong player
    // (lv-30 army, summon portal and the other shelf skills cast) comes first by score (16/16 tries; the battle ends
    // within 50-155 s, so the clicks go on for 180 s); back in the lobby the feature unlocked panel names the rank
    // reached.
    [Fact]
    public void RankUpShowsFeatureUnlockedPanelOnNextLobby()
    {
        using (var game = new GameSession())
        {
            Save(game, 1001, 100, 0, vo =>
            {
                vo.exp = 10;
                vo.heroLvs = new List<int> { 30 };
                vo.troopLvs = new List<int> { 30, 30, 30, 30, 30 };
                vo.playerSkills = vo.playerUsingSkills = new List<int> { 8, 0, 4 };
                vo.playerSkillLvs = new List<int> { 5, 1, 1, 1, 5, 1, 1, 1, 5 };
            });
            var commands = new List<string> { "wait 3", "click MainUI/sections/war/war/startBtn", "wait 11" };
            for (int i = 0; i < 36; i++)
            {
                commands.AddRange(new[] { "click BattleUI/skillsPanel/btn0", "click BattleUI/skillsPanel/btn1",
                    "click BattleUI/skillsPanel/btn2", "wait 5", "click BattleResult" });
            }
            commands.AddRange(new[] { "wait 1", "ui", "quit" });
            string[] screen = game.Play(commands.ToArray());
            string lobby = screen[commands.Count - 2];
            Assert.Contains("FeatureUnlockedPanel type=hero", GameSession.At(lobby, "FeatureUnlockedPanel"));
            Assert.EndsWith("\"到达青铜2段解锁\"", GameSession.At(lobby, "FeatureUnlockedPanel/title"));
            Assert.Equal(1002, game.ReadSave().rankId);
        }
    }

    // J23: at rank 1004 the skills section is locked and names the rank that opens it; the troops section is open.
    [Fact]
    public void SectionShowsLockedWithRankNeeded()
    {
        using (var game = new GameSession())
        {
            Save(game, 1004, 100);
            string[] screen = game.Play("wait 3", "click MainUI/bottomMenu/btn4", "wait 1", "ui",
                "click MainUI/bottomMenu/btn3", "wait 1", "ui", "quit");
            Assert.Contains("skills locked=locked", GameSession.At(screen[3], "MainUI/sections/skills"));
            Assert.EndsWith("\"青铜5段解锁\"", GameSession.At(screen[3], "MainUI/sections/skills/locked/title2"));
            Assert.Contains("troops locked=open", GameSession.At(screen[6], "MainUI/sections/troops"));
        }
    }

    // J24: a new save takes the day's sign-in gold; after quitting, a new start shows the same gold and no sign-in.
    [Fact]
    public void ProgressKeptAcrossQuitAndStart()
    {
        using (var game = new GameSession())
        {
            game.Play("wait 3", "click DailySign/pickBtn", "wait 1", "quit");
            Assert.Equal(2000, GameSession.Num(game.ReadSave(), PlayerModel.COIN_ID));
            string[] screen = game.Play("wait 3", "ui", "quit");
            Assert.EndsWith("tf \"2.0K\"", GameSession.At(screen[1], "MainUI/topBar/n7/tf"));
            Assert.DoesNotContain("DailySign", screen[1]);
            Assert.Equal(PlayerModel.CalcToday(), game.ReadSave().dailySign.pickedDate);
        }
    }

    // J25: buying the first listed skill spends its 100 gems; the row then offers "use".
    [Fact]
    public void BuySkillSpendsItemAndOwnsSkill()
    {
        using (var game = new GameSession())
        {
            Save(game, 1005, 100);
            string[] screen = game.Play("wait 3", "click MainUI/bottomMenu/btn4", "wait 1",
                "click MainUI/sections/skills/myList/0/btn", "wait 0.5", "ui", "quit");
            Assert.EndsWith("btn \"使用\"", GameSession.At(screen[5], "MainUI/sections/skills/myList/SkillLi/btn"));
            Assert.EndsWith("tf \"0\"", GameSession.At(screen[5], "MainUI/topBar/n8/tf"));
            SaveVO vo = game.ReadSave();
            Assert.Equal(new[] { 2, 0 }, vo.playerSkills);
            Assert.Equal(0, GameSession.Num(vo, PlayerModel.GEM_ID));
        }
    }

    // J26: an owned skill put on the shelf's empty slot is on the battle's skill buttons.
    [Fact]
    public void EquippedSkillIsOnShelfAndInNextBattle()
    {
        using (var game = new GameSession())
        {
            Save(game, 1005, 100, 0, vo => vo.playerSkills = new List<int> { 2, 0 });
            string[] screen = game.Play("wait 3", "click MainUI/bottomMenu/btn4", "wait 1",
                "click MainUI/sections/skills/myList/0/btn", "wait 0.5", "click MainUI/sections/skills/shelf/1/emptyBtn",
                "wait 0.5", "ui", "click MainUI/bottomMenu/btn2", "wait 1", "click MainUI/sections/war/war/startBtn",
                "wait 13", "ui", "quit");
            string shelf = screen[7].Substring(screen[7].IndexOf("GList shelf"));
            Assert.Contains("SkillLi #1 state=onShelf glow=off\n          GButton icon icon=ui://icons/skill1001", shelf);
            Assert.EndsWith("icon=ui://icons/skill1003", GameSession.At(screen[12], "BattleUI/skillsPanel/btn0"));
            Assert.EndsWith("icon=ui://icons/skill1001", GameSession.At(screen[12], "BattleUI/skillsPanel/btn1"));
            Assert.Equal(new[] { 2, 0 }, game.ReadSave().playerUsingSkills);
        }
    }

    // J27: the owned skill's icon opens its upgrade info; one upgrade spends 5 fragments and 20 gems, and the next
    // level's cost is out of reach. An unowned skill's icon opens its level-1 info.
    [Fact]
    public void SkillInfoAndUpgrade()
    {
        using (var game = new GameSession())
        {
            Save(game, 1005, 100, 10);
            string[] screen = game.Play("wait 3", "click MainUI/bottomMenu/btn4", "wait 1",
                "click MainUI/sections/skills/shelf/0/icon", "wait 0.5", "click SkillUpgradeInfo/upgradeBtn", "wait 0.5",
                "ui", "click SkillUpgradeInfo/closeBtn", "wait 0.5", "click MainUI/sections/skills/myList/0/icon",
                "wait 0.5", "ui", "quit");
            Assert.EndsWith("\"Lv.2 战意激昂\"", GameSession.At(screen[7], "SkillUpgradeInfo/title"));
            Assert.EndsWith("\"全军攻击力提升35%，持续6秒\"", GameSession.At(screen[7], "SkillUpgradeInfo/desc"));
            Assert.EndsWith("\"5/10\"", GameSession.At(screen[7], "SkillUpgradeInfo/item1Tf"));
            Assert.EndsWith("\"80/40\"", GameSession.At(screen[7], "SkillUpgradeInfo/item2Tf"));
            Assert.EndsWith("[disabled]", GameSession.At(screen[7], "SkillUpgradeInfo/upgradeBtn"));
            Assert.EndsWith("\"斩首\"", GameSession.At(screen[12], "SkillInfo/title"));
            Assert.EndsWith("\"瞬间消灭目标英雄8米内的3名护卫\"", GameSession.At(screen[12], "SkillInfo/desc"));
            SaveVO vo = game.ReadSave();
            Assert.Equal(2, vo.playerSkillLvs[2]);
            Assert.Equal(5, GameSession.Num(vo, PlayerModel.SUIPIAN_ID));
        }
    }
}
