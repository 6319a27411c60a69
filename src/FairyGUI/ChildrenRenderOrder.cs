/*
 * Orders for rendering children: Ascent, Descent or Arch, valued 0 to 2.
 */
namespace FairyGUI
{
	public enum ChildrenRenderOrder
	{
		Ascent,
		Descent,
		Arch
	}
}
