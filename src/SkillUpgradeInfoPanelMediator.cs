/*
 * Shows a full-screen skill upgrade panel. RefreshWhenLvChanged reads the current level from
 * PlayerModel and the next level from config. If there is no next level, the skill is at max and
 * only OK is shown. Otherwise it shows both material costs against the player's stock and enables
 * upgrade only when both are met. A successful upgrade redraws the panel, plays a sound and
 * restarts the effect.
 */
using UnityEngine;
using FairyGUI;
public class SkillUpgradeInfoPanelMediator : NTUIMediatorBase
{
	private int _skillIndex;
	private GTextField _title;
	private GLoader _icon;
	private GTextField _desc;
	private GButton _okBtn;
	private GButton _upgradeBtn;
	private GTextField _item1Tf;
	private GTextField _item2Tf;
	private GLoader _item2;
	private GLoader _item1;
	private GGraph _effectGraph;
	
	public SkillUpgradeInfoPanelMediator(int skillIndex) : base("common", "SkillUpgradeInfo")
	{
		MakeFullScreen();
		
		_skillIndex = skillIndex;
		_icon = _mainView.GetChild("icon").asLoader;
		_okBtn = _mainView.GetChild("okBtn").asButton;
		_okBtn.onClick.Set(OnClose);
		
		_upgradeBtn = _mainView.GetChild("upgradeBtn").asButton;
		_upgradeBtn.onClick.Set(OnUpgrade);
		
		_mainView.GetChild("closeBtn").asButton.onClick.Set(OnClose);
		
		_title = _mainView.GetChild("title").asTextField;
		_desc = _mainView.GetChild("desc").asTextField;
		
		_item1Tf = _mainView.GetChild("item1Tf").asTextField;
		_item2Tf = _mainView.GetChild("item2Tf").asTextField;
		
		_item1 = _mainView.GetChild("item1").asLoader;
		_item2 = _mainView.GetChild("item2").asLoader;
		
		_effectGraph = _mainView.GetChild("effect").asGraph;
		_effectGraph.visible = false;
		RefreshWhenLvChanged ();
	}

	private void RefreshWhenLvChanged() {
		// Reads the player's current level entry, which supplies the title, icon and cost arrays.
		NTCsvSkill csvOfCur = PlayerModel.getInstance().GetPlayerSkillWithLv (_skillIndex);

		_title.text = "Lv." + csvOfCur.lv + " " + csvOfCur.nameSkill;
		// current effect
		_desc.text = csvOfCur.escSkill;
		_icon.url = csvOfCur.icon;

		// next effect
		NTCsvSkill csvOfUpgrade = ConfigService.getInstance().GetPlayerSkill(_skillIndex, csvOfCur.lv + 1);
        // The final description comes from CalcSkillDesc at the current level.
        _desc.text = ConfigService.getInstance().CalcSkillDesc(_skillIndex, csvOfCur.lv);

        // A null entry for level + 1 means max level: hide all costs and the upgrade button, and
        // show only OK.
        bool max = csvOfUpgrade == null;
		_item1.visible = _item2.visible = _item2Tf.visible = _item1Tf.visible = _upgradeBtn.visible = !max;
		_okBtn.visible = max;
		// material required
		if (!max)
		{
			// skillFragment and Diamonds each hold [itemId, requiredCount].
			int itemId1 = csvOfCur.skillFragment[0];
			int requireNum1 = csvOfCur.skillFragment[1];

			int itemId2 = csvOfCur.Diamonds[0];
			int requireNum2 = csvOfCur.Diamonds[1];
			
			_item1.url = string.Format("ui://icons/item{0:D}", itemId1);
			_item2.url = string.Format("ui://icons/item{0:D}", itemId2);
			
			int itemNum1 = PlayerModel.getInstance().GetItemNum(itemId1);
			int itemNum2 = PlayerModel.getInstance().GetItemNum(itemId2);
			
			// Red when short, green when enough. For example, owning 3 of 5 shows a red "3/5".
			if (itemNum1 < requireNum1) {
				_item1Tf.text = string.Format("<font color='#ff0000'>{0}</font>/{1}",BigNumberFormat.format(itemNum1), requireNum1);
			} else {
				_item1Tf.text = string.Format("<font color='#00ff00'>{0}</font>/{1}", BigNumberFormat.format(itemNum1), requireNum1);
			}
			
			if (itemNum2 < requireNum2) {
				_item2Tf.text = string.Format("<font color='#ff0000'>{0}</font>/{1}", BigNumberFormat.format(itemNum2), requireNum2);
			} else {
				_item2Tf.text = string.Format("<font color='#00ff00'>{0}</font>/{1}", BigNumberFormat.format(itemNum2), requireNum2);
			}
			
			// Upgrade needs both materials; one shortfall keeps the button disabled.
			_upgradeBtn.enabled = itemNum1 >= requireNum1 && itemNum2 >= requireNum2;
		}
	}
	
	private void OnUpgrade()
	{

		// Nothing changes on screen unless PlayerModel reports the upgrade as done.
		if(PlayerModel.getInstance().UpgradeSkill(_skillIndex))
		{
			RefreshWhenLvChanged();

			SfxService.UiSfx("ui_SoldierHecheng");

			_effectGraph.visible = true;
			// Clears the effect from an earlier upgrade before making a new one.
			if (_effectWrapper != null) {
				GUI3DHelper.ClearGUIEffect(_effectWrapper);
			}
			_effectWrapper = GUI3DHelper.MakeGUIEffect(_effectGraph, ConfigService.getInstance().GameConfig.PrefabEffectTroopUpgrade);
		}
	}

	private void OnClose()
	{
		HideInRoot();
		_mainView.Dispose();
	}
		
	private GoWrapper _effectWrapper;
}
