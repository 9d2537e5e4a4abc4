/*
 * A single action that a tutorial object uses to play its celebration.
 */
namespace Lanvania.Activities.MouseTutorial
{
	public interface ICelebration
	{
		void Celebrate();
	}
}
