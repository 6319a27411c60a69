/*
 * Opens a full-screen panel describing a skill at level 1: name, icon and computed description,
 * with two buttons that both close it.
 */
using UnityEngine;
using FairyGUI;
public class SkillInfoPanelMediator : NTUIMediatorBase
{
	private GTextField _title;
	private GLoader _icon;
	private GTextField _desc;
	
	public SkillInfoPanelMediator(int skillIndex) : base("common", "SkillInfo")
	{
		MakeFullScreen();
		
		_icon = _mainView.GetChild("icon").asLoader;
		// Both the main button and the close button run the same close path.
		_mainView.GetChild("btn").asButton.onClick.Set(OnClose);
		_mainView.GetChild("closeBtn").asButton.onClick.Set(OnClose);
		_title = _mainView.GetChild("title").asTextField;
		_desc = _mainView.GetChild("desc").asTextField;
		
        // Looks up the level 1 entry for the skill index.
        NTCsvSkill csv = ConfigService.getInstance().GetPlayerSkill(skillIndex, 1);
        _title.text = csv.nameSkill;

        _desc.text = ConfigService.getInstance().CalcSkillDesc(skillIndex, 1);

        _icon.url = csv.icon;
	}
	
	/// <summary>
	/// Disposed after hiding, so a new panel is built for each display.
	/// </summary>
	private void OnClose()
	{
		HideInRoot();
		_mainView.Dispose();
	}
}
