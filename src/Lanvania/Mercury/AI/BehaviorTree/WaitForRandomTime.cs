/*
 * Picks a new wait length at every initialization by passing a random double through
 * RatioMapping.Map with the configured min and max, then waits using the inherited timer.
 */
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Mercury.Utility;
using UnityEngine;

namespace Lanvania.Mercury.AI.BehaviorTree
{
	public class WaitForRandomTime : WaitBehavior
	{
		private float _randomMin;
		private float _randomMax;

		private IRandomFactory _randomFactory;

		public WaitForRandomTime(ILogger logger,
			string behaviorName,
			float randomMin,
			float randomMax,
			IRandomFactory randomFactory) : base(logger, behaviorName)
		{
			_randomMin = randomMin;
			_randomMax = randomMax;
			_randomFactory = randomFactory;
		}

		protected override void OnInitialize()
		{
			_timeToWaitFor = RatioMapping.Map((float) _randomFactory.NextDouble(), _randomMin, _randomMax);
		}

		protected override void OnTerminate()
		{
		}
	}
}
