namespace Lanvania.Interface.Factory
{
    /// <summary>
    /// Random numbers.
    /// </summary>
    public interface IRandomFactory
    {
        /// <summary>A number from 0 up to (not including) max.</summary>
        int Next(int max);

        /// <summary>A number from min up to (not including) max.</summary>
        int Next(int min, int max);

        /// <summary>A number from 0.0 up to (not including) 1.0.</summary>
        double NextDouble();
    }
}
