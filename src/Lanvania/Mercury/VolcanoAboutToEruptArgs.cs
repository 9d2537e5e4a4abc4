/*
 * Event payload holding, in a public float field, the time left until the eruption.
 */
using System;
namespace Lanvania.Mercury
{
	public class VolcanoAboutToEruptArgs : EventArgs
	{
		public float TimeUntilEruption;
		public VolcanoAboutToEruptArgs(float timeUntilEruption)
		{
			TimeUntilEruption = timeUntilEruption;
		}
	}
}
