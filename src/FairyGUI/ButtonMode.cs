/*
 * Button behaviours: Common, Check or Radio, valued 0 to 2.
 */
namespace FairyGUI
{
	public enum ButtonMode
	{
		Common,
		Check,
		Radio
	}
}
