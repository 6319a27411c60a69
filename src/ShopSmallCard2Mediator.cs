/*
 * Shows an amount and a price on a card that is itself the button. The click handler reads both
 * values from the button's data.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;
public class ShopSmallCard2Mediator : NTUIMediatorBase
{
	private GButton b1Btn;
	private GTextField numTf;
	private GTextField priceTf;
	
	public ShopSmallCard2Mediator(GComponent res, EventCallback1 OnClickBtn) : base(res)
	{
		numTf = res.GetChild("numTf").asTextField;
		priceTf = res.GetChild("priceTf").asTextField;
		b1Btn = _mainView.asButton;
		b1Btn.onClick.Set(OnClickBtn);
	}
	
	public void Refresh(int num, int price)
	{
		numTf.text = BigNumberFormat.format(num);
		priceTf.text = BigNumberFormat.format(price);
		// Stores [num, price] on the button, so a handler given the click context can read them
		// from the sender's data.
		b1Btn.data = new List<int> {num, price};
	}
}
