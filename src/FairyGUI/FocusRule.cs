/*
 * Focus rules; NotFocusable is 0, so it is the default value.
 */
namespace FairyGUI
{
	public enum FocusRule
	{
		NotFocusable,
		Focusable,
		NavigationBase
	}
}
