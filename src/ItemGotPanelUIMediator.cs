/*
 * Builds and shows a full-screen reward popup for one item and count. Tapping anywhere closes it.
 * The double button runs a rewarded ad whose callback adds the item count through PlayerModel and
 * then closes the popup the same way.
 */
using UnityEngine;
using FairyGUI;

public class ItemGotPanelUIMediator : NTUIMediatorBase
{
	private readonly int _itemId;
	private readonly int _num;
	
	private ItemIconMediator itemIcon;
	private GTextField tf;
	private GButton doubleBtn;
	
	public ItemGotPanelUIMediator(int itemId, int num): base("common", "ItemsGotPanel")
	{
		MakeFullScreen();
		_itemId = itemId;
		_num = num;
	
		itemIcon = new ItemIconMediator(_mainView.GetChild("itemIcon").asCom);
		tf = _mainView.GetChild("tf").asTextField;
		doubleBtn = _mainView.GetChild("doubleBtn").asButton;
		
		doubleBtn.onClick.Set(OnClickDouble);
		_mainView.onClick.Set(OnClickBack);
		
		// The icon gets count 1 so it shows no number; the real count goes in tf instead.
		itemIcon.SetItem(_itemId, 1);
		tf.text = _num.ToString();
		SfxService.UiSfx("ui_shopBox");
		
		var config = ConfigService.getInstance().GameConfig;
		GUI3DHelper.MakeGUIEffect(_mainView.GetChild("effect1").asGraph, config.PrefabEffectLoopFlow, 90);
		GUI3DHelper.MakeGUIEffect(_mainView.GetChild("effect2").asGraph, config.PrefabEffectItemGot);
	}
	
	/// <summary>
	/// Clears both click handlers before disposing so no callback can reach the disposed view.
	/// </summary>
	private void OnClickBack()
	{
		doubleBtn.onClick.Clear();
		_mainView.onClick.Clear();
		HideInRoot();
		_mainView.Dispose();
	}
	
	private void OnClickDouble(EventContext context)
	{
		AdService.ShowRewardedAd(OnReward);
	}
	
	/// <summary>
	/// Grants _num of the item once the ad reports a reward, then reuses the normal close path.
	/// </summary>
	private void OnReward()
	{
		PlayerModel.getInstance().AddItem(_itemId, _num);
		OnClickBack();
	}
}
