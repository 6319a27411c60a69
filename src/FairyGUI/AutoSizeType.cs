/*
 * Auto-size modes: None, Both, Height or Shrink, valued 0 to 3.
 */
namespace FairyGUI
{
	public enum AutoSizeType
	{
		None,
		Both,
		Height,
		Shrink
	}
}
