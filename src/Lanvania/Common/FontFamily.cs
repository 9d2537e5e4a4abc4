/*
 * Lists font families; Arial, the only member, is the default value.
 */
namespace Lanvania.Common
{
    public enum FontFamily
    {
        Arial
    }
}
