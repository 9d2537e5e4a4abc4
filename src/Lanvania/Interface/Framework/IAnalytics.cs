namespace Lanvania.Interface.Framework
{
	public interface IAnalytics
	{
		/// <summary>Sets a value sent with every later analytics event.</summary>
		void AddDimension(AnalyticsDimension dimension, string value);

		/// <summary>Records what the player did.</summary>
		void Event(string category, string action, string label = null, int value = 0, bool nonInteraction = false);
	}
}
