namespace Lanvania.Interface.Enum
{
    /// <summary>
    /// The names under which a student's data is stored.
    /// </summary>
    public enum StudentDataKey
    {
        AvatarData,
        AvatarCustomizationPurchases,
        MonkeyData,
        MonkeyHatData,
        XP,
        Level,
        PreviousLevel,
        BoosterBitsSpent,
        BoosterBitsRefunded,
        BananasLoaded,
        JungleHabitatTutorialFinished,
        TutorialStateData,
        JungleHabitatPlacedItems
    }
}
