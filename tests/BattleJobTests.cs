using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// J6-J9 played through the host: a save (today's sign-in taken, so no popup), a battle started from the lobby, the
// 10 s match screen waited out, then one job. Drags are in screen pixels (y up); under the camera's 45° yaw a drag
// right walks world (+x, -z), up and right walks world +x.
public class BattleJobTests
{
    static string[] Battle(GameSession game, int rankId, params string[] commands)
    {
        game.WriteSave(vo =>
        {
            vo.rankId = rankId;
            vo.exp = 10;
            vo.playerItems.Add(new SaveVO.ItemRawData { itemId = 1002, num = 1000 });
            vo.playerItems.Add(new SaveVO.ItemRawData { itemId = 1003, num = 30 });
        });
        string[] start = { "wait 3", "click MainUI/sections/war/war/startBtn", "wait 11" };
        return game.Play(start.Concat(commands).ToArray()).Skip(start.Length).ToArray();
    }

    // The positions of the scene's objects of this name, in scene order.
    static List<Vector3> All(string scene, string name)
    {
        return Regex.Matches(scene, "^ *" + Regex.Escape(name) + @" \((\S+), (\S+), (\S+)\)$", RegexOptions.Multiline)
            .Select(m => new Vector3(F(m.Groups[1].Value), F(m.Groups[2].Value), F(m.Groups[3].Value))).ToList();
    }

    static float F(string text)
    {
        return float.Parse(Regex.Match(text, @"-?[\d.]+").Value, CultureInfo.InvariantCulture);
    }

    // J6: a press off the UI shows the pad; holding a drag right walks the player's hero right on screen and the
    // camera follows it; lifting the finger hides the pad; a press on a skill button shows no pad.
    [Fact]
    public void DragWalksTheHeroThatWayAndTheCameraFollows()
    {
        using (var game = new GameSession())
        {
            string[] s = Battle(game, 1001, "scene", "touch down 540 900", "touch move 640 900", "ui", "wait 1.5",
                "scene", "touch up 640 900", "wait 0.5", "ui", "touch down 675 145", "ui", "quit");
            Vector3 from = All(s[0], "CameraWrapper")[0], to = All(s[5], "CameraWrapper")[0];
            Assert.Contains(All(s[5], "Hero(Clone)"), h => (h - to).magnitude < 0.5f);
            Vector3 step = to - from;
            Assert.True(step.x > 3 && Mathf.Abs(step.x + step.z) < 0.5f, "walked " + step);
            GameSession.At(s[3], "BattleUI/joystickPad");
            Assert.DoesNotContain("joystickPad", s[8]);
            Assert.DoesNotContain("joystickPad", s[10]);
        }
    }

    // J7: a first wave of 60 neutral troops, more every 5 s; 12 s later units have been hurt (life bars) and the
    // mist walls have begun to close in from map 1001's 30 units.
    [Fact]
    public void TroopsSpawnAndFightWhileTheMistClosesIn()
    {
        using (var game = new GameSession())
        {
            string[] s = Battle(game, 1001, "scene", "wait 12", "scene", "quit");
            Func<string, int> Troops = scene => Regex.Matches(scene, @"^(Swordsman|Archer|Spearman|Cavalry|Mage)\(Clone\)",
                RegexOptions.Multiline).Count;
            Assert.InRange(Troops(s[0]), 60, 72);
            Assert.True(Troops(s[2]) > Troops(s[0]));
            Assert.Contains("LifeBar(Clone)", s[2]);
            Assert.Equal(-170, All(s[0], "MistN")[0].x);
            Assert.True(All(s[2], "MistN")[0].x < -170.5f);
        }
    }

    // J8: the equipped skill (an army damage aura, 15 s cooldown) is ready; a click puts the aura on the player's
    // hero and disables the button, which shows fill and seconds left; a click during the cooldown casts nothing.
    [Fact]
    public void SkillTakesEffectAndTheButtonCoolsDown()
    {
        using (var game = new GameSession())
        {
            string[] s = Battle(game, 1001, "wait 3", "ui", "click BattleUI/skillsPanel/btn0", "wait 0.5", "ui", "scene",
                "wait 2", "click BattleUI/skillsPanel/btn0", "wait 0.5", "ui", "quit");
            Assert.DoesNotContain("disabled", GameSession.At(s[1], "BattleUI/skillsPanel/btn0"));
            Assert.Contains("[disabled]", GameSession.At(s[4], "BattleUI/skillsPanel/btn0"));
            Assert.InRange(F(GameSession.At(s[4], "BattleUI/skillsPanel/btn0/tf").Split('"')[1]), 14.1f, 14.8f);
            Assert.InRange(F(GameSession.At(s[9], "BattleUI/skillsPanel/btn0/tf").Split('"')[1]), 11.6f, 12.3f);
            Assert.Contains("fill=0.0", GameSession.At(s[4], "BattleUI/skillsPanel/btn0/cd"));
            // The hero nearest the camera is the player's; the aura is among its children.
            Vector3 cam = All(s[5], "CameraWrapper")[0];
            string mine = Regex.Matches(s[5], @"^Hero\(Clone\) .*(\n .*)*", RegexOptions.Multiline).Select(m => m.Value)
                .OrderBy(b => (All(b, "Hero(Clone)")[0] - cam).magnitude).First();
            Assert.Contains("\n  EffAura(Clone) ", mine);
        }
    }

    // J9: at rank 1006 (10 exp) the player walks into the mist and dies; the result shows place and earnings; the
    // double button (an ad) pays twice the earnings and leads to the lobby. Saved: gold, that place's rank/map
    // progress (a loss costs 5 exp at this rank, of 30), the battles tasks; the result shows a star per 6 exp.
    [Fact]
    public void PlayerDeadEndsTheBattleWithPlaceEarningsAndProgress()
    {
        using (var game = new GameSession())
        {
            string[] s = Battle(game, 1006, "touch down 540 900", "touch move 640 1000", "wait 34", "ui",
                "touch up 640 1000", "click BattleResult/btn", "wait 1", "ui", "quit");
            int place = int.Parse(Regex.Match(GameSession.At(s[3], "BattleResult/title"), "第(\\d+)名").Groups[1].Value);
            string earn = GameSession.At(s[3], "BattleResult/earnTf").Split('"')[1];
            GameSession.At(s[7], "MainUI/topBar");
            SaveVO vo = game.ReadSave();
            int gold = vo.playerItems.Find(i => i.itemId == 1002).num;
            Assert.Equal(earn, BigNumberFormat.format((gold - 1000) / 2));
            bool first = place == 1;
            Assert.Equal((1006, first ? 25 : 5, first ? 1002 : 1001), (vo.rankId, vo.exp, vo.highestMapId));
            Assert.Equal(first ? 4 : 0, Enumerable.Range(0, 5).Count(i => !GameSession.At(s[3], "BattleResult/star" + i).EndsWith("[grayed]")));
            Assert.Equal(1, vo.playerTasks.Find(t => t.taskId == 2).num);
            Assert.Equal(first ? 1 : 0, vo.playerTasks.Find(t => t.taskId == 3)?.num ?? 0);
        }
    }
}
