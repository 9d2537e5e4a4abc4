using System;
using Lanvania.Interface.Enum;

namespace Lanvania.Interface.Sprites
{
    /// <summary>
    /// A reward token that appears in an activity and is collected by pressing it.
    /// </summary>
    public interface IBoosterBit : IDisposable
    {
        event EventHandler Appeared;
        event EventHandler<BoosterBitCollectedEventArgs> Collected;
        BoosterBitColor CollectionColor { get; }
        BoosterBitColor Color { get; }
        ISprite Sprite { get; }
        int Value { get; }
        void Appear();
        void ChangeValue(int newValue);
        void Collect();
        void EnableCollection();
        void Flash();
        void PrepForDisplay();
        void SetCollectionColor(BoosterBitColor color, IGraphic graphic);
    }
}
