/*
 * Shows a shop card with daily use counts and a cooldown. Refresh computes the remaining uses and
 * either starts the cooldown display or shows the used-up state.
 */
using UnityEngine;
using FairyGUI;
public class ShopBigCardMediator : NTUIMediatorBase
{
	private CdRefreshHelper cdB1;
	private GButton b1Btn;
	private GTextField usedTimeTf;
	
	public ShopBigCardMediator(GComponent res, EventCallback0 OnClickBtn) : base(res)
	{
		usedTimeTf = _mainView.GetChild("usedTimeTf").asTextField;
		b1Btn = _mainView.GetChild("btn").asButton;
		
		cdB1 = new CdRefreshHelper();
		cdB1.fairyCdController = _mainView.GetController("cd");
		cdB1.timeTf = _mainView.GetChild("cdTimeTf").asTextField;
		// The helper is given the button as well as the controller and timer field.
		cdB1.btn = b1Btn;
		
		b1Btn.onClick.Set(OnClickBtn);
	}
	
	public void Refresh(int totalTime, int usedTime, string cdEndTime)
	{
		// For example, total 3 and used 1 give remainTime 2, shown as "2/3", with the button
		// enabled and the cooldown started.
		int remainTime = totalTime - usedTime;
		usedTimeTf.text = remainTime + "/" + totalTime;
		b1Btn.enabled = remainTime > 0;
		if (remainTime > 0)
		{
			cdB1.SetCdEndTime(cdEndTime);
		} else {
			// With no uses left, cd page 1 is forced and the timer field shows a fixed used-up
			// message.
			cdB1.fairyCdController.SetSelectedIndex(1);
			cdB1.timeTf.text = "今日已用完";
		}
	}
}
