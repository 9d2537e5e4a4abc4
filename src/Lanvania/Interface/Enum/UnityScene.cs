namespace Lanvania.Interface.Enum
{
    /// <summary>
    /// The game's scenes, by the names they are loaded under.
    /// </summary>
    public enum UnityScene
    {
        AvatarCustomization,
        JungleHabitat,
        MazelCannon,
        MazelCoaster,
        MouseTutorial
    }
}
