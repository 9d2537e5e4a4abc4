/*
 * Forwards each call to one System.Random seeded at construction; upper bounds are exclusive, so
 * Next(3) yields 0, 1 or 2.
 */
using System;
using Lanvania.Interface.Factory;

namespace Lanvania.Common
{
    /// <summary>
    /// <see cref="IRandomFactory"/> over one System.Random.
    /// </summary>
    public class RandomFactory : IRandomFactory
    {
        private readonly Random _random = new Random();

        public int Next(int max) { return _random.Next(max); }
        public int Next(int min, int max) { return _random.Next(min, max); }
        public double NextDouble() { return _random.NextDouble(); }
    }
}
