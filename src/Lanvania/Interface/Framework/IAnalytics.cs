namespace Lanvania.Interface.Framework
{
	public interface IAnalytics
	{
		/// <summary>Sets a value sent with every later analytics event.</summary>
		void AddDimension(AnalyticsDimension dimension, string value);
	}
}
