/*
 * Handles analytics by logging: dimensions are kept in a dictionary and logged, and events are
 * only logged at debug level.
 */
using System.Collections.Generic;
using Lanvania.Interface.Framework;

namespace Assets.Source.Framework
{
	/// <summary>
	/// The client's analytics: keeps the custom dimensions sent with its events.
	/// </summary>
	public class AnalyticsProxy : IAnalytics
	{
		private readonly ILogger _logger;

		public AnalyticsProxy(ILogger logger)
		{
			_logger = logger;
			Dimensions = new Dictionary<AnalyticsDimension, string>();
		}

		public Dictionary<AnalyticsDimension, string> Dimensions { get; private set; }

		public void AddDimension(AnalyticsDimension dimension, string value)
		{
			// Setting a dimension again overwrites its earlier value.
			Dimensions[dimension] = value;
			_logger.DebugFormat("Analytics dimension {0} = {1}", dimension, value);
		}

		public void Event(string category, string action, string label = null, int value = 0, bool nonInteraction = false)
		{
			// Nothing is sent; the event appears only in the debug log.
			_logger.DebugFormat("Analytics event {0}/{1}/{2} = {3}", category, action, label, value);
		}
	}
}
