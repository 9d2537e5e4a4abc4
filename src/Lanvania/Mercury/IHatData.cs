/*
 * Contract for hat data. It raises Downloaded with SuccessArgs and HatSelected with
 * HatEquippedArgs, and keeps the equipped type, its prefab name and a purchased flag per HatType.
 */
using System;
using System.Collections.Generic;

namespace Lanvania.Mercury
{
    public interface IHatData
    {
        event EventHandler<SuccessArgs> Downloaded;
        event EventHandler<HatEquippedArgs> HatSelected;
        HatType CurrentlyEquippedHatType { get; }
        string CurrentlyEquippedHatPrefabName { get; }
        Dictionary<HatType, bool> PurchasedHats { get; }
        void UpdateHat(HatType hatType, string prefabName);
        void Clear();
        void Debug();
    }
}
