/*
 * Builds a settings popup with music, sfx, vibration and quality buttons plus a version line. Each
 * button toggles its setting in UserSettingsService and then redraws all four buttons from the
 * service state. Closing hides and disposes the view.
 */
using UnityEngine;
using FairyGUI;
public class SettingsPanelMediator : NTUIMediatorBase
{
	GButton _musicBtn;
	GButton _sfxBtn;
	GButton _vibBtn;
	GButton _vqualityBtn;
	UserSettingsService _uss;
	
	public SettingsPanelMediator(): base("common", "Settings")
	{
		MakeFullScreen();
		AnimatePopOut();
		
		_mainView.GetChild("closeBtn").asButton.onClick.Set(OnClose);
		_mainView.GetChild("verTf").asTextField.text = "版本号：" + ConfigService.getInstance().GameConfig.ver;
		
		_musicBtn = _mainView.GetChild("btn0").asButton;
		_sfxBtn = _mainView.GetChild("btn1").asButton;
		_vibBtn = _mainView.GetChild("btn2").asButton;
		_vqualityBtn = _mainView.GetChild("btn3").asButton;
		
		_musicBtn.onClick.Set(OnClickMusic);
		_sfxBtn.onClick.Set(OnClickSfx);
		_vibBtn.onClick.Set(OnClickVib);
		_vqualityBtn.onClick.Set(OnClickVQuality);
		
		_uss = UserSettingsService.getInstance();
		
		RefreshAll();
	}
	
	/// <summary>
	/// On/off buttons get matching titles and colour controller pages: page 0 when on, page 1 when
	/// off.
	/// </summary>
	private void RefreshAll()
	{
        _musicBtn.title = _uss.musicIsOn ? "开启" : "关闭";
		_musicBtn.GetController("color").SetSelectedIndex(_uss.musicIsOn?0:1);
		
        _vibBtn.title = _uss.vibrateIsOn ? "开启" : "关闭";
		_vibBtn.GetController("color").SetSelectedIndex(_uss.vibrateIsOn?0:1);
		
        _sfxBtn.title = _uss.sfxIsOn ? "开启" : "关闭";
		_sfxBtn.GetController("color").SetSelectedIndex(_uss.sfxIsOn?0:1);
		
		// The quality button shows the service's own text instead of an on/off label.
		_vqualityBtn.title = _uss.vqualityStr;
	}
	
	private void OnClickVib()
	{
		_uss.ToggleVib();
		RefreshAll();
	}
	private void OnClickSfx()
	{
		_uss.ToggleSfx();
		RefreshAll();
	}
	private void OnClickVQuality()
	{
		_uss.ToggleVQuality();
		RefreshAll();
	}
	private void OnClickMusic()
	{
		_uss.ToggleMusic();
		RefreshAll();
	}

	/// <summary>
	/// Dispose follows HideInRoot, so this panel cannot be shown again after closing.
	/// </summary>
	private void OnClose()
	{
		HideInRoot();
		_mainView.Dispose();
	}
}
