/*
 * Group layout types: None 0, Horizontal 1, Vertical 2.
 */
namespace FairyGUI
{
	public enum GroupLayoutType
	{
		None,
		Horizontal,
		Vertical
	}
}
