/*
 * Creates the main background view and stretches it to the root size, following later root height
 * changes.
 */
using UnityEngine;
using FairyGUI;
public class MainUIBg : NTUIMediatorBase
{
	private GLoader duanweiLoader;
	public MainUIBg() : base("common", "MainUIBg")
	{
		// The "as" cast leaves duanweiLoader null if the child is not a loader.
		duanweiLoader = _mainView.GetChild("duanweiLoader") as GLoader;
		_mainView.SetSize(GRoot.inst.width, GRoot.inst.height);
		_mainView.AddRelation(GRoot.inst, RelationType.Height);
	}
}
