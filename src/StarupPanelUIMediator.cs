/*
 * Shows a full-screen before/after card panel for a star-up or a breakthrough. The mode string
 * selects the state controller page by name. Both cards share one icon and differ in name, star
 * and fight power. The skill line, a sound and an effect are set up once in the constructor, and
 * the button closes the panel.
 */
using UnityEngine;
using FairyGUI;
public class StarupPanelUIMediator : NTUIMediatorBase
{
	private Controller _state;
	private GButton _btn;
	/// <summary>
	/// These values are page names for the state controller, passed as mode.
	/// </summary>
	public const string MODE_BREAK = "breakthrough";
	public const string MODE_STARUP = "starup";
	private GTextField _skillTf;
	private GComponent _card1;
	private GComponent _card2;
	private GGraph _effectGraph;
	
	public StarupPanelUIMediator(string mode, string name1, string name2, byte star1, byte star2, uint fightpower1, uint fightpower2, string iconUrl, NTCsvSkill skillCsv): base("common", "StarupPanel")
	{
		MakeFullScreen();
		
		_state = _mainView.GetController("state");
		_btn = _mainView.GetChild("btn").asButton;
		_skillTf = _mainView.GetChild("skillTf").asTextField;

        _card1 = _mainView.GetChild("card1").asCom;
        _card2 = _mainView.GetChild("card2").asCom;

        _effectGraph = _mainView.GetChild("effect").asGraph;

        _state.SetSelectedPage(mode);
		// A null skill leaves the skill line empty.
		if (skillCsv != null)
		{
            _skillTf.text = skillCsv.nameSkill + ":" + skillCsv.escSkill;
		} else {
			_skillTf.text = "";
		}
		// card1 gets the first set of values and card2 the second.
		DecorateCard(_card1, name1, iconUrl, star1, fightpower1);
		DecorateCard(_card2, name2, iconUrl, star2, fightpower2);

		_btn.onClick.Set(OnClose);
		SfxService.UiSfx("ui_SoldierHecheng");
		
		GUI3DHelper.MakeGUIEffect(_effectGraph, ConfigService.getInstance().GameConfig.PrefabEffectStarup, 300);
	}
	
	private void OnClose()
	{
		HideInRoot();
		// Hides the panel and drops the button handler, but leaves the view undisposed.
		_btn.onClick.Clear();
	}
	
	public void DecorateCard(GComponent card, string name, string iconUrl, byte star, uint fightpower)
	{
		ConfigService cfgSvc = ConfigService.getInstance();
		string starText = cfgSvc.GetStarString(star);
		card.GetChild("icon").asLoader.url = iconUrl;
		GTextField nameTf = card.GetChild("nameTf").asTextField;
		nameTf.text = name;
		GTextField starTf = card.GetChild("starTf").asTextField;
		starTf.text = starText;
		// The name and star text share the colour chosen for the star count.
		nameTf.color = starTf.color = cfgSvc.GetStarColor(star);
		GTextField fightPowerTf = card.GetChild("fightPowerTf").asTextField;
		fightPowerTf.text = BigNumberFormat.format(fightpower);
	}
}
