/*
 * Screen-fitting modes, with None as 0 and so the default value.
 */
namespace FairyGUI
{
	public enum FitScreen
	{
		None,
		FitSize,
		FitWidthAndSetMiddle,
		FitHeightAndSetCenter
	}
}
