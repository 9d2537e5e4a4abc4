using Lanvania.Interface.Media;

namespace Lanvania.Activities
{
	/// <summary>
	/// One activity the student works through, over its media set.
	/// </summary>
	public abstract class Activity
	{
		public IMediaSet MediaSet { get; protected set; }
	}
}
