namespace Lanvania.Common
{
    /// <summary>
    /// A student's language (first language L1, language learned L2).
    /// </summary>
    public enum Language
    {
        none,
        English,
        Español
    }
}
