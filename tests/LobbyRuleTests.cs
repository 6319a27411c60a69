// The rules the lobby jobs rest on, called in-process: sound and music settings through SfxService (issue 5),
// the quality setting, and the battle's match list built by LevelService.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bomb.Scripts.controllers;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

[Collection("game")]
public class LobbyRuleTests
{
    // A fresh engine on an empty data folder, with these PlayerPrefs (JSON) if given.
    static void Boot(string prefs = null)
    {
        PlayerLoop.Reset();
        // A random folder per call means each Boot starts with no save and only the prefs written
        // here.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "lobby-" + Path.GetRandomFileName());
        Directory.CreateDirectory(Application.persistentDataPath);
        if (prefs != null)
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), prefs);
    }

    [Fact]
    public void SfxSendsNothingWhileSoundIsOffAndMusicFollowsItsSetting()
    {
        // With sound off, no SfxService call below may change MasterAudio's recent-sound list;
        // with music on, SetBgm still starts the lobby playlist.
        Boot("{\"sfx\":0,\"music\":1}");
        var settings = UserSettingsService.getInstance();
        settings.ReadAndApply();
        utils.Loom.Instance();
        string[] before = MasterAudio.LastSounds;
        SfxService.UiSfx("ui_GetCoin");
        SfxService.GameStartSfx();
        SfxService.LevelOverSfx(true);
        SfxService.AttackSfx("Hit", Vector3.zero);
        SfxService.RecruitSfx(Vector3.zero);
        // The frame runs before the comparison so a sound queued for a later frame would also be
        // caught.
        PlayerLoop.RunFrame(1 / 30f);
        Assert.Equal(before, MasterAudio.LastSounds);
        SfxService.SetBgm(SfxService.BGM_LOBBY);
        Assert.Equal("lobbylist", MasterAudio.PlayingPlaylist);

        // Turning sound on lets the next calls through; only the last two entries are compared
        // because the list keeps earlier sounds.
        settings.ToggleSfx();
        SfxService.GameStartSfx();
        SfxService.UiSfx("ui_GetGem");
        PlayerLoop.RunFrame(1 / 30f);
        Assert.Equal(new[] { "GameStart", "ui_GetGem" }, MasterAudio.LastSounds.TakeLast(2));

        // Music off stops the playlist, and SetBgm while it is off starts nothing; turning music
        // back on plays the last one requested, battle.
        settings.ToggleMusic();
        Assert.Null(MasterAudio.PlayingPlaylist);
        SfxService.SetBgm(SfxService.BGM_BATTLE);
        Assert.Null(MasterAudio.PlayingPlaylist);
        settings.ToggleMusic();
        Assert.Equal("battlelist", MasterAudio.PlayingPlaylist);
        // BGM_NONE stops the music even while music is on.
        SfxService.SetBgm(SfxService.BGM_NONE);
        Assert.Null(MasterAudio.PlayingPlaylist);
        SfxService.SetBgm(SfxService.BGM_LOBBY);
        // Both toggles end on and are stored in PlayerPrefs under the keys sfx and music.
        Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt("sfx"), PlayerPrefs.GetInt("music") });
    }

    [Fact]
    public void QualityStartsFromPrefsAndCyclesTwoToFive()
    {
        Boot();
        var settings = UserSettingsService.getInstance();
        settings.ReadAndApply();
        // With no prefs file every switch starts on and quality is level 2.
        Assert.True(settings.musicIsOn && settings.sfxIsOn && settings.vibrateIsOn);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal("中", settings.vqualityStr);

        // Boot only changes the data path; ReadAndApply on the same settings instance then picks
        // up the new prefs.
        Boot("{\"vquality\":4,\"vibrate\":0}");
        settings.ReadAndApply();
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        Assert.False(settings.vibrateIsOn);
        // Quality steps from 4 to 5, then wraps from 5 to 2, so it cycles 2, 3, 4, 5, and each
        // step is stored as vquality.
        settings.ToggleVQuality();
        Assert.Equal("最高", settings.vqualityStr);
        settings.ToggleVQuality();
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(2, PlayerPrefs.GetInt("vquality"));
        settings.ToggleVib();
        Assert.True(settings.vibrateIsOn);
    }

    [Fact]
    public void PrepareLevelBuildsThePlayerAndElevenRivals()
    {
        Boot();
        var cs = new ConfigService(Resources.Load<GameConfig>("GameConfig"));
        cs.SetCsvConfig(GameController.extract(Resources.Load<TextAsset>("csv2.jsonbin").bytes));
        NicknameGenerator.getInstance().Parse();
        new GameObject("GameController").AddComponent<NextFrameController>();
        var mist = Object.Instantiate(Resources.Load<GameObject>("scene/Mist")).GetComponentInChildren<MistController>();
        ViewService.getInstance().BindViews(mist);
        SaveVO vo = PlayerModel.getInstance().saveVO;
        // The rank is restored at the end; the other fields edited here stay changed in the shared
        // save.
        int rank = vo.rankId;
        vo.rankId = 1001;
        vo.heroLvs[0] = 4;
        vo.heroStars[0] = 2;
        // -1 is skipped, so only skill 2 becomes a player skill.
        vo.playerUsingSkills = new List<int> { -1, 2 };
        var level = LevelService.getInstance();
        NTCsvMap map = cs.GetMapById(1003);
        level.PrepareLevel(1003);

        // Slot 0 is the player, built from the save and sharing its troopLvs list; slots 1 to 11
        // are rivals.
        Assert.Equal(12, level.matchVos.Count);
        HeroMatchVO me = level.matchVos[0];
        Assert.Equal((vo.playerNickname, 4, (byte)2), (me.nickname, me.level, me.star));
        Assert.Same(vo.troopLvs, me.troopLvs);
        Assert.Single(me.playerSkills);
        for (int i = 1; i < 12; i++)
        {
            HeroMatchVO ai = level.matchVos[i];
            // The map's AI ranges are half-open: level and star fall within [first, second).
            Assert.InRange(ai.level, map.aiHeroLvs[0], map.aiHeroLvs[1] - 1);
            Assert.InRange(ai.star, map.aiHeroStars[0], map.aiHeroStars[1] - 1);
            Assert.Equal(5, ai.troopLvs.Count);
            Assert.Single(ai.troopLvs.Distinct());
            // Each rival takes its own three-entry slice of aiSkills, and only positive ids count:
            // rival 1 uses entries 0 to 2, rival 2 entries 3 to 5.
            Assert.Equal(map.aiSkills.Skip((i - 1) * 3).Take(3).Count(s => s > 0), ai.playerSkills.Count);
        }
        Assert.Equal(11, level.matchVos.Skip(1).Select(m => m.nickname).Distinct().Count());
        // The mist range is half the map's maxAreaW, and the 12 spawn points are distinct and
        // inside the available area.
        Assert.Equal(map.maxAreaW / 2f, mist.MistRange);
        Assert.Equal(12, level.heroSpawnPosList.Distinct().Count());
        Assert.All(level.heroSpawnPosList, p => Assert.True(level.curMapAvaiArea.Contains(new Vector2(p.x, p.z))));
        // At rank 1001 the protection rate is 1 and targeting intelligence 0; at rank 1006 they
        // become 0 and 1.
        Assert.Equal((1f, 0f), (LevelService.NewbeProtectRate, HeroFindTargetSystem.Inteligence));

        vo.rankId = 1006;
        level.PrepareLevel(1003);
        Assert.Equal((0f, 1f), (LevelService.NewbeProtectRate, HeroFindTargetSystem.Inteligence));
        vo.rankId = rank;
    }
}
