namespace Lanvania.Mercury.JungleHabitat
{
    /// <summary>
    /// The kinds of items placed in the habitat; a value is the item's ID in the store.
    /// </summary>
    public enum PlaceableType
    {
        Banana_Bunch,
        Bananapult,
        FlintRock,
        Hut,
        Tree_2,
        Tree_3,
        Volcano,
        VenusFlyTrap,
        Piano = 18,
        Bongos = 19
    }
}
