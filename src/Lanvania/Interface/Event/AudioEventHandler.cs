/*
 * Handler type of IAudio's Started and Stopped events.
 */
namespace Lanvania.Interface.Event
{
	public delegate void AudioEventHandler(object sender, AudioEventArgs e);
}
