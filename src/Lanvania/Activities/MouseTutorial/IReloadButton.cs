/*
 * Exposes one event, raised when a reload reprompt is needed.
 */
namespace Lanvania.Activities.MouseTutorial
{
	public interface IReloadButton
	{
		event System.Action ReloadRepromptNeeded;
	}
}
