/*
 * Flip choices: None, Horizontal, Vertical or Both, valued 0 to 3.
 */
namespace FairyGUI
{
	public enum FlipType
	{
		None,
		Horizontal,
		Vertical,
		Both
	}
}
