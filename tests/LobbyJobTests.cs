// The lobby jobs played through the host as a player plays them (J2-J5, J28-J30).
using System;
using System.IO;
using System.Linq;
using Xunit;

public class LobbyJobTests
{
    /// <summary>
    /// Path prefix of the war section in the main UI, shared by the click and scroll commands and
    /// by At lookups.
    /// </summary>
    const string War = "MainUI/sections/war/war/";

    /// <summary>
    /// Writes a save whose item 1003 count is the given strength, the value the top bar shows and a
    /// start spends; edit may change further fields.
    /// </summary>
    static void WriteSave(GameSession game, int strength, Action<SaveVO> edit = null)
    {
        game.WriteSave(vo =>
        {
            vo.playerItems.Add(new SaveVO.ItemRawData { itemId = 1003, num = strength });
            edit?.Invoke(vo);
        });
    }

    // J2: the bottom menu moves the highlight and slides the chosen section in.
    [Fact]
    public void BottomMenuSwitchesSection()
    {
        using (var game = new GameSession())
        {
            WriteSave(game, 30);
            // Play returns one output per command in order, so s[3] is the dump from the first
            // "ui". The 2.5 s wait lets the lobby load, and the 0.6 s waits cover the section
            // slide.
            string[] s = game.Play("wait 2.5", "click MainUI/bottomMenu/btn0", "wait 0.6", "ui",
                "click MainUI/bottomMenu/btn4", "wait 0.6", "ui", "quit");
            Assert.EndsWith("[selected]", GameSession.At(s[3], "MainUI/bottomMenu/btn0"));
            // At is called alone where the path only has to be present in the dump.
            GameSession.At(s[3], "MainUI/sections/shop/b1");
            Assert.DoesNotContain("GComponent war", s[3]);
            Assert.DoesNotContain("[selected]", GameSession.At(s[6], "MainUI/bottomMenu/btn0"));
            Assert.EndsWith("[selected]", GameSession.At(s[6], "MainUI/bottomMenu/btn4"));
            GameSession.At(s[6], "MainUI/sections/skills/shelf");
            Assert.DoesNotContain("GComponent shop", s[6]);
        }
    }

    // J3: rank badge, stars from exp (20 of 30 lights three), exp bar and the next rank's reward.
    [Fact]
    public void WarSectionShowsRankAndExp()
    {
        using (var game = new GameSession())
        {
            // Rank 1007 with 20 exp: the name, grade "2", icon and star lights are read from the
            // rank section, and the bar shows 20 of 30 toward the next rank.
            WriteSave(game, 30, vo => { vo.playerNickname = "勇者"; vo.rankId = 1007; vo.exp = 20; });
            string dump = game.Play("wait 2.5", "ui", "quit")[1];
            string dw = "MainUI/sections/war/dw/";
            Assert.EndsWith("\"勇者\"", GameSession.At(dump, dw + "playerNameTf"));
            Assert.EndsWith("\"白银\"", GameSession.At(dump, dw + "duanweiTf2"));
            Assert.EndsWith("\"2\"", GameSession.At(dump, dw + "duanweiTf"));
            Assert.EndsWith("url=ui://icons/dw_icon_lv_2", GameSession.At(dump, dw + "duanweiLoader"));
            Assert.EndsWith("star2", GameSession.At(dump, dw + "star2"));
            Assert.EndsWith("[grayed]", GameSession.At(dump, dw + "star3"));
            string reward = "MainUI/sections/war/reward/";
            Assert.EndsWith("value=20/30", GameSession.At(dump, reward + "rewardProgressBar"));
            Assert.EndsWith("\"觉醒石x10\"", GameSession.At(dump, reward + "rewardItemTf"));
            Assert.EndsWith("\"白银3段解锁\"", GameSession.At(dump, reward + "rewardItemTf2"));
        }
    }

    // J4: paging the map list; start is enabled up to the highest map reached, and a locked start does nothing.
    [Fact]
    public void MapListPagesAndLocksStart()
    {
        using (var game = new GameSession())
        {
            // highestMapId 1002 decides how far start is enabled while paging the list.
            WriteSave(game, 30, vo => vo.highestMapId = 1002);
            string[] s = game.Play("wait 2.5", "ui", "scroll " + War + "list 2", "click " + War + "startBtn", "wait 0.3", "ui",
                "scroll " + War + "list 3", "ui", "quit");
            // The list first shows 2/3 with start enabled and no lock icon.
            Assert.EndsWith("\"2/3\"", GameSession.At(s[1], War + "mapLvTf"));
            Assert.EndsWith("\"开始战斗\"", GameSession.At(s[1], War + "startBtn"));
            Assert.DoesNotContain("lockIcon", s[1]);
            Assert.EndsWith("\"新手草原\"", GameSession.At(s[5], War + "mapNameTf"));
            Assert.EndsWith("\"3/3\"", GameSession.At(s[5], War + "mapLvTf"));
            Assert.EndsWith("[disabled]", GameSession.At(s[5], War + "startBtn"));
            GameSession.At(s[5], War + "lockIcon");
            // The locked start click between the dumps spent nothing, so the top bar's strength
            // still reads 30.
            Assert.EndsWith("\"30\"", GameSession.At(s[5], "MainUI/topBar/n5/tf"));
            Assert.EndsWith("\"熔岩峡谷\"", GameSession.At(s[7], War + "mapNameTf"));
            Assert.EndsWith("\"1/3\"", GameSession.At(s[7], War + "mapLvTf"));
            Assert.EndsWith("url=ui://icons/map_2", GameSession.At(s[7], War + "list/MapLi/iconLoader"));
        }
    }

    // J5: start pays 5 strength, the match screen fills with 12 players over 10 s, then the battle with 12 heroes.
    [Fact]
    public void StartBattleSpendsStrengthAndSpawnsTwelveHeroes()
    {
        using (var game = new GameSession())
        {
            // 7 strength pays the 5 for a start and leaves 2, which is read back from the save
            // file after the run.
            WriteSave(game, 7);
            // Dumps at 4, 7.5 and 11 s after the click catch the match screen filling, the
            // gathered state and the battle UI; "scene" lists scene objects one per line.
            string[] s = game.Play("wait 2.5", "click " + War + "startBtn", "wait 4", "ui", "wait 3.5", "ui",
                "wait 3.5", "ui", "scene", "quit");
            Assert.Matches("topLabel \".+ 加入了战斗\"", GameSession.At(s[3], "EnterBattle/topLabel"));
            Assert.Matches("tf \"人数：\\d+/12\"", GameSession.At(s[3], "EnterBattle/tf"));
            Assert.DoesNotContain("MainUI", s[3]);
            Assert.EndsWith("\"集合完毕\"", GameSession.At(s[5], "EnterBattle/topLabel"));
            GameSession.At(s[5], "EnterBattle/tf2");
            GameSession.At(s[7], "BattleUI/skillsPanel/btn0");
            Assert.DoesNotContain("EnterBattle", s[7]);
            string[] scene = s[8].Split('\n');
            // Each of the 12 players gets one Hero and one TeamCenter instance.
            Assert.Equal(12, scene.Count(l => l.StartsWith("Hero(Clone)")));
            Assert.Equal(12, scene.Count(l => l.StartsWith("TeamCenter(Clone)")));
            Assert.Equal(2, game.ReadSave().playerItems.Single(i => i.itemId == 1003).num);
        }
    }

    // J28: the settings toggles show their new state and are kept in PlayerPrefs for the next start.
    [Fact]
    public void SettingsTogglesAreKept()
    {
        using (var game = new GameSession())
        {
            WriteSave(game, 30);
            // Each settings button is clicked once: btn0 and btn2 turn off, and btn3 steps quality
            // from the default 2 up to 3.
            string[] s = game.Play("wait 2.5", "click MainUI/topBar/settingsBtn", "wait 0.5", "click Settings/btn0",
                "click Settings/btn1", "click Settings/btn2", "click Settings/btn3", "ui", "click Settings/closeBtn", "ui", "quit");
            Assert.EndsWith("\"关闭\" color=off", GameSession.At(s[7], "Settings/btn0"));
            Assert.EndsWith("\"关闭\" color=off", GameSession.At(s[7], "Settings/btn2"));
            Assert.EndsWith("\"高\"", GameSession.At(s[7], "Settings/btn3"));
            Assert.DoesNotContain("Settings", s[9]);
            string prefs = File.ReadAllText(Path.Combine(game.DataDir, "PlayerPrefs.json"));
            // After the dialog closes, the prefs file holds exactly these four keys, with music,
            // sfx and vibrate at 0 and vquality at 3.
            Assert.Equal("{\"music\":0,\"sfx\":0,\"vibrate\":0,\"vquality\":3}", prefs);
            // A second Play on the same session loads the saved toggles; clicking btn1 turns it
            // back on while btn0 and btn3 keep their saved state.
            s = game.Play("wait 2.5", "click MainUI/topBar/settingsBtn", "wait 0.5", "click Settings/btn1", "ui", "quit");
            Assert.EndsWith("\"关闭\" color=off", GameSession.At(s[4], "Settings/btn0"));
            Assert.EndsWith("\"开启\" color=on", GameSession.At(s[4], "Settings/btn1"));
            Assert.EndsWith("\"高\"", GameSession.At(s[4], "Settings/btn3"));
        }
    }

    // J29: Escape asks to quit; cancel closes the dialog and the game goes on, confirm quits at once.
    [Fact]
    public void EscapeAsksBeforeQuitting()
    {
        using (var game = new GameSession())
        {
            WriteSave(game, 30);
            // There is no quit command: confirming the dialog ends the game, so the trailing "ui"
            // produces no output, and only seven non-empty outputs remain.
            string[] s = game.Play("wait 2.5", "key Escape", "ui", "click Dialog/cancelBtn", "ui", "key Escape",
                "click Dialog/btn", "ui");
            GameSession.At(s[2], "Dialog/btn");
            Assert.DoesNotContain("Dialog", s[4]);
            GameSession.At(s[4], "MainUI/bottomMenu");
            Assert.Equal("clicked Dialog/btn\nbye", s[6].Trim());
            Assert.Equal(7, s.Count(a => a.Trim().Length > 0));
        }
    }

    // J30 (and J5's refusal): starting short of strength raises an alert that goes away; nothing is spent.
    [Fact]
    public void RefusedStartShowsAlertThatDisappears()
    {
        using (var game = new GameSession())
        {
            WriteSave(game, 3);
            // 3 strength is below the 5 a start costs; the alert is up at 0.5 s and gone by 2 s,
            // with the strength unchanged.
            string[] s = game.Play("wait 2.5", "click " + War + "startBtn", "wait 0.5", "ui", "wait 1.5", "ui", "quit");
            Assert.EndsWith("\"体力不足\"", GameSession.At(s[3], "Alert/title"));
            Assert.DoesNotContain("EnterBattle", s[3]);
            Assert.DoesNotContain("Alert", s[5]);
            Assert.EndsWith("\"3\"", GameSession.At(s[5], "MainUI/topBar/n5/tf"));
        }
    }
}
