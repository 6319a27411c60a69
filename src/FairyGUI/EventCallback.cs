/*
 * Event callback shapes: one with no arguments, one taking an EventContext.
 */
namespace FairyGUI
{
	public delegate void EventCallback0();
	public delegate void EventCallback1(EventContext context);
}
