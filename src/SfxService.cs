/*
 * Plays music and sound effects through MasterAudio. Each effect is gated by the user's sfx
 * setting at the moment of the call. Background music is tracked as a current playlist name:
 * SetBgm changes it, and ValidateByMuted starts or stops the playlist controller based on the
 * music setting. AttackSfx, RecruitSfx and UiSfx go through Loom.InvokeMain, while LevelOverSfx
 * and GameStartSfx call MasterAudio directly.
 */
using UnityEngine;

using DarkTonic.MasterAudio;

/**
 * 音乐音效播放服务。
 * 对外接口都以方法静态调用形式给出。
 */
public class SfxService
{
  public const string PLAYLIST = "PlaylistController";

  public const string BGM_BATTLE = "battlelist";

  public const string BGM_LOBBY = "lobbylist";

  public const string BGM_NONE = "";

  /// <summary>
  /// Starts as the lobby list, so turning music on before any SetBgm plays lobby music.
  /// </summary>
  private static string _curBgmList = BGM_LOBBY;

  /**
   * 播放攻击音效
   */
  public static void AttackSfx(string soundType, Vector3 pos)
  {
    if (UserSettingsService.getInstance().sfxIsOn)
      utils.Loom.InvokeMain(() => MasterAudio.PlaySound3DAtVector3AndForget(soundType, pos));
  }

  public static void RecruitSfx(Vector3 pos)
  {
    if (UserSettingsService.getInstance().sfxIsOn)
      utils.Loom.InvokeMain(() => MasterAudio.PlaySound3DAtVector3AndForget("Recruit", pos));
  }

  public static void SetBgm(string bgmList)
  {
    // The playlist is stopped only when the list actually changes.
    if (_curBgmList != bgmList)
      MasterAudio.StopPlaylist(PLAYLIST);

    _curBgmList = bgmList;

    ValidateByMuted();
  }

  public static void ValidateByMuted()
  {
    if (UserSettingsService.getInstance().musicIsOn)
    {
      // With BGM_NONE, nothing is started, so music stays silent even when it is enabled.
      if (_curBgmList != BGM_NONE)
        MasterAudio.StartPlaylist(PLAYLIST, _curBgmList);
    }
    else
      //  have to do this otherwise if the track is delayed, playlist will still start
      MasterAudio.StopPlaylist(PLAYLIST);
  }

  public static void LevelOverSfx(bool isWin)
  {
    if (UserSettingsService.getInstance().sfxIsOn)
      MasterAudio.PlaySoundAndForget(isWin ? "GameWin" : "GameLose");
  }

  public static void GameStartSfx()
  {
    if (UserSettingsService.getInstance().sfxIsOn)
      MasterAudio.PlaySoundAndForget("GameStart");
  }


  public static void UiSfx(string soundType)
  {
    if (UserSettingsService.getInstance().sfxIsOn)
      utils.Loom.InvokeMain(() => MasterAudio.PlaySoundAndForget(soundType));
  }
}
