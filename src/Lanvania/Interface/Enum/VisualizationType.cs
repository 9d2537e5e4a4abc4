/*
 * Kinds of visualization. MaleVoice is the only value and the default.
 */
namespace Lanvania.Interface.Enum
{
    public enum VisualizationType
    {
        MaleVoice
    }
}
