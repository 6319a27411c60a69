/*
 * Same use-count and cooldown card as the big shop card, but the whole card acts as the button and
 * it also shows a formatted amount.
 */
using UnityEngine;
using FairyGUI;
public class ShopSmallCard1Mediator : NTUIMediatorBase
{
	private CdRefreshHelper cdB1;
	private GButton b1Btn;
	private GTextField usedTimeTf;
	private GTextField numTf;
	
	public ShopSmallCard1Mediator(GComponent res, EventCallback0 OnClickBtn) : base(res)
	{
		usedTimeTf = _mainView.GetChild("usedTimeTf").asTextField;
		// The view itself is the button, so the click handler covers the whole card.
		b1Btn = _mainView.asButton;
		numTf = _mainView.GetChild("numTf").asTextField;
		
		cdB1 = new CdRefreshHelper();
		cdB1.fairyCdController = _mainView.GetController("cd");
		cdB1.timeTf = _mainView.GetChild("cdTimeTf").asTextField;
		cdB1.btn = b1Btn;
		
		b1Btn.onClick.Set(OnClickBtn);
	}
	
	public void Refresh(int totalTime, int usedTime, int num, string cdEndTime)
	{
		int remainTime = totalTime - usedTime;
		usedTimeTf.text = remainTime + "/" + totalTime;
		numTf.text = BigNumberFormat.format(num);
		// Blocks touches instead of disabling, so the card keeps its normal look while used up.
		b1Btn.touchable = remainTime > 0;
		if (remainTime > 0)
		{
			cdB1.SetCdEndTime(cdEndTime);
		} else {
			// Zero or negative remaining uses force cd page 1 and the used-up text.
			cdB1.fairyCdController.SetSelectedIndex(1);
			cdB1.timeTf.text = "今日已用完";
		}
	}
}
