/*
 * Stores music, sfx and vibration switches, plus a quality level, as PlayerPrefs integers.
 * ReadAndApply loads them, using on and quality 2 as defaults, and applies the quality level and
 * FairyGUI sound. Each toggle flips or advances its value, saves it right away, and reapplies what
 * it controls. Other services read the public flags at the time of use.
 */
using DarkTonic.MasterAudio;

using FairyGUI;

using System.Collections.Generic;

using UnityEngine;

public class UserSettingsService
{
  public const string KEY_MUSIC = "music";
  public const string KEY_Sfx = "sfx";
  public const string KEY_Vibrate = "vibrate";
  public const string KEY_VQuality = "vquality";

  private const int MINIMAL_QUALITY = 2;
  private const int MAX_QUALITY = 5;

  private static UserSettingsService _instance;

  private int _musicIsOn = 0;

  /// <summary>
  /// The quality value indexes the six-entry list below, so only levels 0 to 5 have a name.
  /// </summary>
  public string vqualityStr => qualityList[_vquality];

  public List<string> qualityList = new List<string>() { "最低", "低", "中", "高", "非常高", "最高" };

  private int _sfxIsOn = 0;

  private int _vibrateIsOn = 0;

  private int _vquality = 0;

  /// <summary>
  /// Only a stored 1 counts as on, so any other stored value reads as off.
  /// </summary>
  public bool musicIsOn => _musicIsOn == 1;

  public bool sfxIsOn => _sfxIsOn == 1;

  public bool vibrateIsOn => this._vibrateIsOn == 1;

  public int vquality => _vquality;

  public static UserSettingsService getInstance()
  {
    if (_instance == null) _instance = new UserSettingsService();
    return _instance;
  }

  public void ReadAndApply()
  {
    _musicIsOn = PlayerPrefs.GetInt(KEY_MUSIC, 1);
    _sfxIsOn = PlayerPrefs.GetInt(KEY_Sfx, 1);
    _vibrateIsOn = PlayerPrefs.GetInt(KEY_Vibrate, 1);
    _vquality = PlayerPrefs.GetInt(KEY_VQuality, 2);

    QualitySettings.SetQualityLevel(_vquality);

    if (sfxIsOn)
      GRoot.inst.EnableSound();
    else
      GRoot.inst.DisableSound();
  }

  public void ToggleVib()
  {
    // Vibration is only saved here, and nothing else is applied.
    _vibrateIsOn = _vibrateIsOn == 1 ? 0 : 1;
    PlayerPrefs.SetInt(KEY_Vibrate, _vibrateIsOn);
  }

  public void ToggleMusic()
  {
    _musicIsOn = _musicIsOn == 1 ? 0 : 1;
    PlayerPrefs.SetInt(KEY_MUSIC, _musicIsOn);

    // Playback follows the new setting right away, starting or stopping the current playlist.
    SfxService.ValidateByMuted();
  }

  public void ToggleSfx()
  {
    _sfxIsOn = _sfxIsOn == 1 ? 0 : 1;
    PlayerPrefs.SetInt(KEY_Sfx, _sfxIsOn);

    // Only FairyGUI's sound is switched here, because SfxService checks sfxIsOn on every call.
    if (sfxIsOn)
      GRoot.inst.EnableSound();
    else
      GRoot.inst.DisableSound();
  }

  public void ToggleVQuality()
  {
    _vquality++;
    // Levels cycle 2, 3, 4, 5, then back to 2: 5 + 1 = 6 exceeds the maximum and wraps, so levels
    // 0 and 1 come only from stored prefs.
    if (_vquality > MAX_QUALITY)
      _vquality = MINIMAL_QUALITY;

    PlayerPrefs.SetInt(KEY_VQuality, _vquality);

    QualitySettings.SetQualityLevel(_vquality);
  }
}
