/*
 * Fill methods numbered explicitly: None 0, Horizontal and Vertical 1–2, radial 3–5.
 */
namespace FairyGUI
{
	public enum FillMethod
	{
		None = 0,
		Horizontal = 1,
		Vertical = 2,
		Radial90 = 3,
		Radial180 = 4,
		Radial360 = 5
	}
}
