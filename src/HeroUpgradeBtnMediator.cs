/*
 * Drives an upgrade button: a price line with an item icon, a bubble, a title, and an optional
 * cooldown helper created on first use.
 */
using UnityEngine;
using FairyGUI;
public class HeroUpgradeBtnMediator : NTUIMediatorBase
{
	private GObject bubble;
	private CdRefreshHelper cdB1;
	private GTextField title;
	private GRichTextField priceTf;
	
	public HeroUpgradeBtnMediator(GComponent res) : base(res)
	{
		bubble = _mainView.GetChild("bubble");
		title = _mainView.GetChild("title").asTextField;
		priceTf = _mainView.GetChild("priceTf").asRichTextField;
	}
	
	public void SetStarup(int itemId, int price, int requireLv, bool bubbleOn)
	{
		// Builds a 30x30 inline image tag from the item id and appends the formatted price, e.g.
		// item 7 gives icons/item7 followed by the amount.
		priceTf.text = string.Format("<img src='ui://icons/item{0:D}' width='30' height='30'/>", itemId) + BigNumberFormat.format(price);
		bubble.visible = bubbleOn;
		
		// With the bubble hidden, the title is prefixed with the required level; with it shown,
		// only the plain label appears.
		if (!bubbleOn) {
			title.text = requireLv + "级觉醒";
		} else {
			title.text = "觉醒";
		}
	}
	
	public void SetData(int price, bool bubbleOn)
	{
		// Same price layout as SetStarup, but always priced in the coin item.
		priceTf.text = string.Format("<img src='ui://icons/item{0:D}' width='30' height='30'/>", PlayerModel.COIN_ID) + BigNumberFormat.format(price);
		bubble.visible = bubbleOn;
		title.text = "升级";
	}
	
	public void SetCd(string cdEndTime)
	{
		// The helper is made lazily and then reused, so repeated SetCd calls only move the end
		// time.
		if (cdB1 == null)
		{
			cdB1 = new CdRefreshHelper();
			cdB1.fairyCdController = _mainView.GetController("cd");
			cdB1.timeTf = _mainView.GetChild("cdTf").asTextField;
		}
		cdB1.SetCdEndTime(cdEndTime);
	}
}
