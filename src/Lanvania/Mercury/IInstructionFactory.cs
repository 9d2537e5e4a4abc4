/*
 * A factory whose only call returns an IInstruction.
 */
namespace Lanvania.Mercury
{
    public interface IInstructionFactory
    {
        IInstruction GetInstructionPlayer();
    }
}
