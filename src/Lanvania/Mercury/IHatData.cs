using System;

namespace Lanvania.Mercury
{
    public interface IHatData
    {
        event EventHandler<SuccessArgs> Downloaded;
        event EventHandler<HatEquippedArgs> HatSelected;
        HatType CurrentlyEquippedHatType { get; }
        string CurrentlyEquippedHatPrefabName { get; }
        void Clear();
        void Debug();
    }
}
