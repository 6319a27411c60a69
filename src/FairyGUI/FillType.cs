/*
 * Fill types from None (0) to ScaleNoBorder (5), in declaration order.
 */
namespace FairyGUI
{
	public enum FillType
	{
		None,
		Scale,
		ScaleMatchHeight,
		ScaleMatchWidth,
		ScaleFree,
		ScaleNoBorder
	}
}
