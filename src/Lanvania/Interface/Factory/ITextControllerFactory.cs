/*
 * Creates a text controller. CreateText takes no arguments.
 */
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Factory
{
    public interface ITextControllerFactory
    {
        ITextController CreateText();
    }
}
