/*
 * Event arguments carrying one habitat placeable item, set only by the constructor.
 */
using System;
using Lanvania.Mercury.JungleHabitat;
namespace Lanvania.Mercury
{
    public class PlaceableItemArgs : EventArgs
    {
        public PlaceableItemArgs(HabitatPlaceableItem item)
        {
            Item = item;
        }

        public HabitatPlaceableItem Item { get; private set; }
    }
}
