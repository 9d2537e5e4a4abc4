namespace Lanvania.Mercury
{
    public enum HatType
    {
        None
    }
}
