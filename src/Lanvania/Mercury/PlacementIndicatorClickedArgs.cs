/*
 * Event payload carrying the clicked JungleHabitatPlacementIndicator in a public field set by the
 * constructor.
 */
using System;

namespace Lanvania.Mercury
{
	public class PlacementIndicatorClickedArgs : EventArgs
	{
		public JungleHabitatPlacementIndicator PlacementIndicator;
		public PlacementIndicatorClickedArgs(JungleHabitatPlacementIndicator placementIndicator)
		{
			PlacementIndicator = placementIndicator;
		}
	}
}
