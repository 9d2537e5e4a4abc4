/*
 * Handler type of IAudio's CuePointReached event.
 */
namespace Lanvania.Interface.Event
{
	public delegate void CuePointReachedEventHandler(object sender, CuePointReachedEventArgs e);
}
