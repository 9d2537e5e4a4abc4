/*
 * Three flags, Save, Clear and Ignore; Save is the default value.
 */
namespace Lanvania.Mercury
{
    public enum HistoryFlags
    {
        Save,
        Clear,
        Ignore
    }
}
