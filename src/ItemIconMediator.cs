/*
 * Wraps an item slot: SetItem loads the icon by item id and shows a count only when there is more
 * than one.
 */
using FairyGUI;
using UnityEngine;

public class ItemIconMediator : NTUIMediatorBase
{	
	public GLoader icon;
	public GTextField numTf;
	public ItemIconMediator(GComponent res): base(res)
	{
		numTf = _mainView.GetChild("num").asTextField;
		icon = _mainView.GetChild("icon").asLoader;
	}
	public void SetItem(int itemId, int num = 1)
	{
		icon.url = string.Format("ui://icons/item{0:D}", itemId);

		// A count of 1, 0 or less leaves the label blank.
		if (num > 1) {
			numTf.text = num.ToString();
		} else {
			numTf.text = "";
		}
	}
}
