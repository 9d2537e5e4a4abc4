namespace Lanvania.Interface.Enum
{
    /// <summary>
    /// The product a student's session is for; NotConfigured until known.
    /// </summary>
    public enum Product
    {
        NotConfigured,
        English
    }
}
