/*
 * Makes the banana object that the bananapult throws each time it fires.
 */
using UnityEngine;

namespace Lanvania.Mercury
{
    public interface ILaunchableBananaFactory
    {
        GameObject Create();
    }
}
