namespace Lanvania.Interface.Enum
{
    /// <summary>
    /// How much first-language support a student gets; None turns it off.
    /// </summary>
    public enum LanguageSupportOptions
    {
        None
    }
}
