using System;
namespace Lanvania.Mercury
{
    public class PlaceableTypeVacancyArgs : EventArgs
    {
    }
}
