/*
 * Carries the placeable type whose availability changed; store buttons compare it with their item
 * id.
 */
using System;
using Lanvania.Mercury.JungleHabitat;

namespace Lanvania.Mercury
{
    public class PlaceableTypeVacancyArgs : EventArgs
    {
        public PlaceableTypeVacancyArgs(PlaceableType placeableType)
        {
            PlaceableType = placeableType;
        }

        public PlaceableType PlaceableType { get; private set; }
    }
}
