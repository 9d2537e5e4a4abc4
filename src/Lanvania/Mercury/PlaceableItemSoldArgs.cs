/*
 * Event arguments for a sold item, holding the item and its integer refund, both fixed at
 * construction.
 */
using System;
using Lanvania.Mercury.JungleHabitat;
namespace Lanvania.Mercury
{
    public class PlaceableItemSoldArgs : EventArgs
    {
        public PlaceableItemSoldArgs(HabitatPlaceableItem item, int refund)
        {
            Item = item;
            Refund = refund;
        }

        public HabitatPlaceableItem Item { get; private set; }

        public int Refund { get; private set; }
    }
}
