namespace Lanvania.Mercury
{
    /// <summary>
    /// The kinds of avatar items bought in the store.
    /// </summary>
    public enum AvatarCustomizationItemType
    {
        Hair,
        Glasses,
        Pattern,
        Logo
    }
}
