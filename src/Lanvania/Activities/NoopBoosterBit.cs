/*
 * Implements IBoosterBit with no behavior: every method body is empty, the getters return the enum
 * default, a null Sprite and a Value of 0, and neither event is raised.
 */
using System;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Sprites;

namespace Lanvania.Activities
{
    public class NoopBoosterBit : IBoosterBit
    {
        public NoopBoosterBit()
        {
        }

        /// <summary>
        /// Subscribers to these events are never called, since nothing here raises them.
        /// </summary>
        public event EventHandler Appeared;
        public event EventHandler<BoosterBitCollectedEventArgs> Collected;

        public BoosterBitColor CollectionColor
        {
            get { return default(BoosterBitColor); }
        }

        public BoosterBitColor Color
        {
            get { return default(BoosterBitColor); }
        }

        /// <summary>
        /// Callers reading Sprite get null and need a check before using it.
        /// </summary>
        public ISprite Sprite
        {
            get { return null; }
        }

        public int Value
        {
            get { return 0; }
        }

        public void Appear()
        {
        }

        public void ChangeValue(int newValue)
        {
        }

        public void Collect()
        {
        }

        public void Dispose()
        {
        }

        public void EnableCollection()
        {
        }

        public void Flash()
        {
        }

        public void PrepForDisplay()
        {
        }

        public void SetCollectionColor(BoosterBitColor color, IGraphic graphic)
        {
        }
    }
}
