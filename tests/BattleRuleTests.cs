using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Bomb.Scripts.controllers;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

// The battle's rules through the game's own systems on a fresh shared Contexts, in a level of map 1001 prepared by
// LevelService (area 60 wide, mist range 30) at rank 1006 (no newbie easing).
[Collection("game")]
public class BattleRuleTests
{
    readonly Contexts ctx = Contexts.sharedInstance = new Contexts();
    readonly LevelService level = LevelService.getInstance();
    readonly GameConfig config;
    readonly MistController mist;
    readonly SaveVO save;

    public BattleRuleTests()
    {
        PlayerLoop.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "battle-" + Path.GetRandomFileName());
        config = Resources.Load<GameConfig>("GameConfig");
        new ConfigService(config).SetCsvConfig(GameController.extract(Resources.Load<TextAsset>("csv2.jsonbin").bytes));
        UIService.getInstance().PrepareFairyGUI();
        UserSettingsService.getInstance().ReadAndApply();
        NicknameGenerator.getInstance().Parse();
        mist = Object.Instantiate(Resources.Load<GameObject>("scene/Mist")).GetComponentInChildren<MistController>();
        ViewService.getInstance().BindViews(mist);
        utils.Loom.Instance();
        new GameObject("NextFrame").AddComponent<NextFrameController>();
        save = PlayerModel.getInstance().saveVO;
        SaveService.getInstance().saveVO = save;
        save.rankId = 1006;
        level.PrepareLevel(1001);
        // The level's scores are made on the battle thread.
        var ready = new ManualResetEventSlim();
        utils.Loom.InvokeAsync(ready.Set);
        ready.Wait();
        ctx.game.ReplaceBattlefieldState(BattlefieldStateComponent.States.Battle);
    }

    GameEntity Hero(int faction, float x)
    {
        GameEntity hero = DotsUtils.SpawnHero(config.HeroesList[0], 0, new Vector3(x, 0, 0), faction, level.matchVos[faction]);
        DotsUtils.SpawnTeam(hero, config.PrefabTeamCenter);
        return hero;
    }

    GameEntity Troop(float x, GameEntity master = null)
    {
        return DotsUtils.SpawnTroop(config.TroopsList[0], new Vector3(x, 0, 0), master == null ? -1 : master.faction.value,
            master == null ? 0 : master.id.value);
    }

    static void Hit(float damage, GameEntity receiver, GameEntity attacker = null)
    {
        DotsUtils.CreateHit(damage, receiver.id.value, attacker == null ? 0 : attacker.id.value, HitType.Normal);
    }

    // One frame (Loom hands the main thread what the battle thread queued); the battle screen's kill feed after it.
    static string Frame()
    {
        PlayerLoop.RunFrame(1 / 30f);
        return UIService.getInstance().battleUiMediator.ui.GetChild("topLabel").text;
    }

    [Fact]
    public void NeutralsJoinTheTeamWhoseCentreReachesThemAtItsTroopLevel()
    {
        level.matchVos[0].troopLvs = new List<int> { 3, 1, 1, 1, 1 };
        GameEntity me = Hero(0, -10), rival = Hero(1, 10);
        GameEntity mine = Troop(-9), theirs = Troop(11), far = Troop(0);
        new AbsorbSystem(ctx).Execute();
        Assert.Equal((0, me.id.value), (mine.faction.value, mine.masterId.value));
        Assert.Equal((1, rival.id.value), (theirs.faction.value, theirs.masterId.value));
        Assert.Equal((-1, false), (far.faction.value, far.hasMasterId));
        float hp = ConfigService.getInstance().GetWizardByLevel(0, 3).hpTop;
        Assert.Equal((hp, hp), (mine.health.value, mine.healthMax.value));
        Frame();
    }

    // Newbie easing halves hits on the player only; a hero keeps 1 HP while an escort lives, not once it is dying;
    // healing stops at max; a fallen escort is left for its hero, a fallen hero's troops for his killer, who the kill
    // feed names.
    [Fact]
    public void HitsHurtHealAndKillByTheBattleRules()
    {
        var hits = new HitSystem(ctx);
        GameEntity me = Hero(0, 0), rival = Hero(1, 5), escort = Troop(0, me);
        float myMax = me.healthMax.buffedValue, rivalMax = rival.healthMax.buffedValue;
        LevelService.NewbeProtectRate = 1;
        Hit(100, me, rival);
        Hit(100, rival, me);
        hits.Execute();
        Assert.Equal((myMax - 50, rivalMax - 100), (me.health.value, rival.health.value));
        LevelService.NewbeProtectRate = 0;
        Hit(1e6f, me, rival);
        Hit(-1e6f, rival);
        hits.Execute();
        Assert.Equal((1f, rivalMax), (me.health.value, rival.health.value));

        Hit(1e6f, escort, rival);
        hits.Execute();
        Assert.True(escort.isDying);
        Assert.Equal(me.id.value, ctx.game.GetGroup(GameMatcher.DeadTroop).GetSingleEntity().deadTroop.OldMasterId);
        Hit(1e6f, me, rival);
        hits.Execute();
        Assert.True(me.isDying);
        var remaster = ctx.game.GetGroup(GameMatcher.DeadTroopRemaster).GetSingleEntity().deadTroopRemaster;
        Assert.Equal((me.id.value, rival.id.value), (remaster.FromMasterId, remaster.ToMasterId));
        Assert.True(ctx.game.GetEntityWithTeamCenter(0).isDestroyed);
        string feed = Frame();
        Assert.Contains(level.matchVos[1].nickname + "</font> 击杀了 <font", feed);
        Assert.EndsWith(">" + level.matchVos[0].nickname + "</font>", feed);
    }

    // Troops by their hero go for his locked squad (the hero himself when it has no troops); a troop switched to
    // another squad releases its old target's lock.
    [Fact]
    public void TroopsTakeTheHerosLockAndReleaseTheOldTarget()
    {
        var find = new TroopFindTargetUnitSystem(ctx);
        GameEntity me = Hero(0, 0), a = Hero(1, 5), b = Hero(2, -5), mine = Troop(0.5f, me);
        me.ReplaceLockedMasterTarget(a.id.value, 0);
        me.ReplaceLockedTargetUnit(a.id.value, 0);
        find.Execute();
        Assert.Equal((a.id.value, 1), (mine.lockedTargetUnit.TargetId, a.lockedCount.value));
        me.ReplaceLockedMasterTarget(b.id.value, 0);
        find.Execute();
        Assert.Equal((b.id.value, 0, 1), (mine.lockedTargetUnit.TargetId, a.lockedCount.value, b.lockedCount.value));
    }

    // Each second the mist takes an escort from each hero outside, or 10% of his health if he has none; after 10 s
    // the area shrinks toward 2 over 50 s; its kills are announced as the system's.
    [Fact]
    public void MistHurtsThoseOutsideAndClosesInAfterItsDelay()
    {
        var shrink = new MistShrinkSystem(ctx);
        var hits = new HitSystem(ctx);
        var destroy = new DestroySystem(ctx);
        UIService ui = UIService.getInstance();
        ui.time = 100;
        MistShrinkSystem.Reset();
        GameEntity inside = Hero(1, 0), guarded = Hero(2, 40), alone = Hero(3, -40), escort = Troop(40, guarded);
        float max = alone.healthMax.buffedValue;
        ui.time = 101;
        shrink.Execute();
        hits.Execute();
        Assert.True(escort.isDying);
        Assert.Equal(guarded.healthMax.buffedValue, guarded.health.value);
        Assert.Equal(max * 0.9f, alone.health.value, 3);
        Assert.Equal(30, mist.MistRange);

        destroy.Execute();
        for (ui.time = 135; !alone.isDying && ui.time < 160; ui.time++)
        {
            shrink.Execute();
            hits.Execute();
            if (ui.time == 135)
            {
                Assert.Equal(Mathf.Lerp(60, 2, 0.5f) / 2, mist.MistRange, 3);
                Assert.Equal(guarded.healthMax.buffedValue * 0.9f, guarded.health.value, 3);
            }
        }
        Assert.Equal(inside.healthMax.buffedValue, inside.health.value);
        Assert.True(ctx.game.GetEntityWithTeamCenter(3).isDestroyed);
        string feed = Frame();
        Assert.Contains("【系统】</font> 击杀了 <font", feed);
        Assert.EndsWith(">" + level.matchVos[3].nickname + "</font>", feed);
    }

    // The level ends once, only in battle, when the player falls (lost) or stands alone (won): end sound, slow motion.
    [Fact]
    public void LevelEndsWhenThePlayerFallsOrStandsAlone()
    {
        var holder = new GameObject("GameController");
        holder.SetActive(false);
        GameController.instance = holder.AddComponent<GameController>();
        GameController.instance.MainCamController = Object.Instantiate(Resources.Load<GameObject>("scene/MainCamera"))
            .GetComponentInChildren<MainCamController>();
        var checker = new LevelOverCheckerSystem(ctx);
        GameEntity me = Hero(0, 0), a = Hero(1, 5), b = Hero(2, -5);
        a.isDying = true;
        checker.Execute();
        Assert.False(level.IsLevelOver);
        ctx.game.ReplaceBattlefieldState(BattlefieldStateComponent.States.Prepare);
        b.isDying = true;
        checker.Execute();
        Assert.False(level.IsLevelOver);
        ctx.game.ReplaceBattlefieldState(BattlefieldStateComponent.States.Battle);
        checker.Execute();
        Assert.True(level.IsLevelOver);
        Frame();
        Assert.Equal(("GameWin", 0.5f), (MasterAudio.LastSounds.Last(), Time.timeScale));

        level.IsLevelOver = false;
        a.isDying = false;
        b.isDying = false;
        me.isDying = true;
        checker.Execute();
        checker.Execute();
        Frame();
        Assert.True(level.IsLevelOver);
        Assert.Equal(new[] { "GameWin", "GameLose" }, MasterAudio.LastSounds.TakeLast(2));
        Time.timeScale = 1;
    }

    // First place moves the highest map on from the highest reached and adds 15 exp, rolling over past the rank's cap;
    // a loss costs 5 exp only from rank 1004 up, dropping a rank below 0.
    [Fact]
    public void BattleResultMovesMapAndRank()
    {
        ConfigService cs = ConfigService.getInstance();
        NTCsvRank rank = cs.GetRankById(1010);
        save.highestMapId = 1003;
        save.rankId = 1010;
        save.exp = rank.exp - 5;
        PlayerModel.getInstance().SetNextMap(true);
        Assert.Equal((1004, rank.nextID, 10), (save.highestMapId, save.rankId, save.exp));
        save.rankId = 1003;
        PlayerModel.getInstance().SetNextMap(false);
        Assert.Equal((1004, 1003, 10), (save.highestMapId, save.rankId, save.exp));
        save.rankId = 1010;
        save.exp = 3;
        PlayerModel.getInstance().SetNextMap(false);
        Assert.Equal((1009, cs.GetRankById(1009).exp - 2), (save.rankId, save.exp));
    }
}
