using System;
namespace Lanvania.Mercury
{
    /// <summary>
    /// Event data naming an item by its ID.
    /// </summary>
    public class IDEventArgs : EventArgs
    {
        public IDEventArgs(int id)
        {
            ID = id;
        }

        public int ID { get; private set; }
    }
}
