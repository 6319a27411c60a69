/*
 * Controls one skill row. Init binds the title, action button, icon and empty slot, plus two
 * controllers taken by index: state and glow. SetSkillVO decides from the player's save whether
 * the action button is locked, a use button or a buy button. Clicks go out through OnBuySignal,
 * OnUseSignal and OnChosenSignal, each carrying the skill index.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using FairyGUI;
public class SkillLiMediator : NTUIMediatorBase
{
	private GTextField _title;
	private GButton _btn;
	private GButton _icon;
	private Controller m_state, m_glow;
	/// <summary>
	/// Page indices for the state controller, passed to SetMode.
	/// </summary>
	public const int MODE_CAN_USE = 0, MODE_EMPTY = 1, MODE_ON_SHELF = 2;
	public Signal<int> OnBuySignal = new Signal<int>();
	public Signal<int> OnUseSignal = new Signal<int>();
	public Signal<int> OnChosenSignal = new Signal<int>();

	private int _itemNum, _itemId, _skillIndex;
	private GButton _emptyBtn;

	/// <summary>
	/// Wraps an existing component; the parameterless constructor creates a new one from the
	/// package. Both bind their children through Init.
	/// </summary>
	public SkillLiMediator(GComponent inputCom):base(inputCom)
	{
		Init();
	}
	
	public SkillLiMediator():base("common", "SkillLi")
	{
		Init();
	}
	
	private void Init()
	{
		_title = _mainView.GetChild("title").asTextField;
		_btn = _mainView.GetChild("btn").asButton;
		_icon = _mainView.GetChild("icon").asButton;
		_emptyBtn = _mainView.GetChild("emptyBtn").asButton;
		// Controllers are taken by position: 0 is state and 1 is glow, so the component's
		// controller order matters.
		m_state = _mainView.GetControllerAt(0);
		m_glow = _mainView.GetControllerAt(1);
		
		// The icon and the empty slot both report a choice of this row's skill.
		_icon.onClick.Set(OnChosen);
		_emptyBtn.onClick.Set(OnChosen);
	}
	
	public void SetMode(int mode)
	{
		m_state.SetSelectedIndex(mode);
	}
	
	public bool Glow
	{
		get
		{
			// Glow is on when the glow controller is on page 1.
			return m_glow.selectedIndex == 1;
		}
		set
		{
			m_glow.SetSelectedIndex(value ? 1 : 0);
		}
	}
	
	public void SetSkillVO(int skillIndex)
	{
		_skillIndex = skillIndex;
		// A negative index only records the index and returns, so the earlier title and button
		// state stay as they were.
		if (_skillIndex < 0)
		{
			return;
		}
		NTCsvSkill csv = ConfigService.getInstance().GetPlayerSkill(skillIndex, 1);
        var saveVO = PlayerModel.getInstance().saveVO;
		var rank = saveVO.rankId;
		_title.text = csv.nameSkill;
		
		// rankUnlocker is compared with the saved rank id and also looked up as a rank, which
		// gives the unlock label's grade name and level.
		bool locked = rank < csv.rankUnlocker;
		bool owned = saveVO.playerSkills.Contains(skillIndex);

        bool onShelf = saveVO.playerUsingSkills.Contains(skillIndex);
		
		_icon.icon = csv.icon;
		
		if (locked)
		{
			NTCsvRank conf = ConfigService.getInstance().GetRankById(csv.rankUnlocker);
			_btn.title = string.Format("{0}{1}段解锁", conf.rankName, conf.rankLv);
			_btn.enabled = false;
		} else {
			_btn.enabled = true;
			if (owned)
			{
				_btn.title = "使用";
				// Set replaces any earlier handler, so a reused row never fires both use and buy.
				_btn.onClick.Set(OnUse);
			} else {
                // propsPurchase holds [itemId, count]; the button shows a 36x36 icon of that item
                // next to the count.
                _itemId = csv.propsPurchase[0];
                _itemNum = csv.propsPurchase[1];
                _btn.title = string.Format("<img src='ui://icons/item{0:D}' width='36' height='36'/> {1}", _itemId, _itemNum);
                _btn.onClick.Set(OnBuy);
			}
		}
	}
	
	public void PlayEffect()
	{
		GGraph fxSprite = _mainView.GetChild("effect").asGraph;
		fxSprite.visible = true;
		// Removes the previous effect before adding a new one, so repeated plays do not stack.
		if (_effectWrapper != null) {
			GUI3DHelper.ClearGUIEffect(_effectWrapper);
		}
		_effectWrapper = GUI3DHelper.MakeGUIEffect(fxSprite, ConfigService.getInstance().GameConfig.PrefabEffectSkillChosen, 300);
	}
	
	private GoWrapper _effectWrapper;
	
	private void OnBuy()
	{
		OnBuySignal.Dispatch(_skillIndex);
	}
	private void OnUse()
	{
		OnUseSignal.Dispatch(_skillIndex);
	}
	private void OnChosen()
	{
		OnChosenSignal.Dispatch(_skillIndex);
	}
}
