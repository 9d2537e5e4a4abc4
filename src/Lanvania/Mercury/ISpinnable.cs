namespace Lanvania.Mercury
{
    public interface ISpinnable
    {
        /// <summary>Turns the object back to how it stood at the start.</summary>
        void Reset();
    }
}
