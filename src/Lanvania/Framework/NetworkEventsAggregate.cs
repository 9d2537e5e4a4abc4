using System.Collections.Generic;
using Lanvania.Interface.Framework;

namespace Lanvania.Framework
{
	/// <summary>
	/// The network events sink the services are given; it hands the events to its consumers.
	/// </summary>
	public class NetworkEventsAggregate : INetworkEvents
	{
		public NetworkEventsAggregate()
		{
			Consumers = new List<INetworkEvents>();
		}

		public List<INetworkEvents> Consumers { get; private set; }

		public void RequestStarted(string url)
		{
			foreach (var consumer in Consumers)
			{
				consumer.RequestStarted(url);
			}
		}

		public void RequestCompleted(string url, string error)
		{
			foreach (var consumer in Consumers)
			{
				consumer.RequestCompleted(url, error);
			}
		}
	}
}
