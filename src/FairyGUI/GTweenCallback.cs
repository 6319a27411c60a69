/*
 * Tween callbacks: one without arguments, one receiving the GTweener.
 */
namespace FairyGUI
{
	public delegate void GTweenCallback();
	public delegate void GTweenCallback1(GTweener tweener);
}
