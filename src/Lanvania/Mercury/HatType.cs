namespace Lanvania.Mercury
{
    /// <summary>
    /// The hats of the hat store data (JsonData/HatStoreData), by their IDs and names; none is the bare head.
    /// </summary>
    public enum HatType
    {
        none = 0,
        PirateHat = 1,
        CrownHat = 2
    }
}
