using System;
using System.Collections.Generic;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The avatar items the student owns, by item type name.
    /// </summary>
    public interface IPurchaseManager
    {
        /// <summary>Raised when the owned items have been read; a later subscriber is called at once.</summary>
        event Action OnDataDownloaded;
        bool CheckIfPurchased(string type, int id);
        /// <summary>An owned item of the type, or -1 when none is owned.</summary>
        int GetRandomPurchase(string type);
        void MassPurchase(string type, List<int> ids);
        void ItemPurchased(string type, int id);
    }
}
