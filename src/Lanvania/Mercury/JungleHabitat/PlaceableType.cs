namespace Lanvania.Mercury.JungleHabitat
{
    /// <summary>
    /// The kinds of items placed in the habitat; a value is the item's ID in the jungle habitat store
    /// (JsonData/JungleHabitatStoreData), where the instruments are 18 and 19.
    /// </summary>
    public enum PlaceableType
    {
        Banana_Bunch = 10,
        Bananapult = 11,
        FlintRock = 12,
        Hut = 13,
        Tree_2 = 14,
        Tree_3 = 15,
        Volcano = 16,
        VenusFlyTrap = 17,
        Piano = 18,
        Bongos = 19
    }
}
