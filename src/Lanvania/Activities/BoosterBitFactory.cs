using System;
using Lanvania.Interface.Factory;
using Lanvania.Common;
using Lanvania.Interface.Sprites;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Framework;

namespace Lanvania.Activities
{
    ///<summary>
    ///An implementation of IBoosterBitFactory which creates BoosterBits.
    ///</summary>
    public class BoosterBitFactory : IBoosterBitFactory
    {
        private const string DAM_PREFIX = "Reward";

        private IRandomFactory _randomFactory;
        private IGraphicFactory _graphicFactory;
        private IRectangleFactory _rectangleFactory;
        private IInputManager _inputManager;
        private IMediaSet _mediaSet;
        private ITextFactory _textFactory;
        private IActivityTimerFactory _activityTimerFactory;
        private ILogger _logger;
        /// <summary>
        /// Checked against NextDouble on each green bit, so 0.05 means roughly a five percent
        /// chance.
        /// </summary>
        private float _purpleProbability = 0.05f;

        /// <summary>
        /// Initializes a new instance of the <see cref="Lanvania.Activities.BoosterBitFactory"/> class.
        /// </summary>
        /// <param name="randomFactory">Random factory.</param>
        /// <param name="graphicFactory">Graphic factory.</param>
        /// <param name="rectangleFactory">Rectangle factory.</param>
        /// <param name="inputManager">Input manager.</param>
        /// <param name="mediaContainer">Media container.</param>
        /// <param name="textFactory">Text factory.</param>
        /// <param name="activityTimerFactory">Activity timer factory.</param>
        /// <param name="logger">Logger.</param>
        public BoosterBitFactory(IRandomFactory randomFactory, IGraphicFactory graphicFactory, IRectangleFactory rectangleFactory, IInputManager inputManager, GlobalMediaContainer mediaContainer, ITextFactory textFactory, IActivityTimerFactory activityTimerFactory, ILogger logger)
        {
            _randomFactory = randomFactory;
            _graphicFactory = graphicFactory;
            _rectangleFactory = rectangleFactory;
            _inputManager = inputManager;
            _mediaSet = mediaContainer.MediaSet;
            _textFactory = textFactory;
            _activityTimerFactory = activityTimerFactory;
            _logger = logger;
        }

        /// <summary>
        /// Creates the orange booster bit.
        /// </summary>
        /// <returns>The orange booster bit.</returns>
        /// <param name="value">The value of the booster bit.</param>
        public IBoosterBit CreateOrangeBoosterBit(int value)
        {
            // Create may roll the bit to purple only for green, so an orange bit always stays
            // orange before its value is set.
            IBoosterBit booster = Create(BoosterBitColor.ORANGE);
            booster.ChangeValue(value);
            return booster;
        }

        /// <summary>
        /// Creates a booster bit with the given collection color.
        /// </summary>
        /// <returns>The booster bit.</returns>
        /// <param name="color">The booster bit collection color.</param>
        public IBoosterBit Create(BoosterBitColor color)
        {
            // The asset name is the prefix plus the enum's name, so renaming a BoosterBitColor
            // member changes which graphic is looked up.
            IGraphic graphic = _graphicFactory.Create(_mediaSet, DAM_PREFIX + color);

            IRectangleSprite rectangle = _rectangleFactory.Create();

            BoosterBit boosterBit = new BoosterBit(graphic, rectangle, _inputManager, color, _textFactory, _activityTimerFactory, _logger);

            // Every bit passes through the purple roll, so the caller may get back a bit whose
            // collection color differs from the one it asked for.
            boosterBit = RandomlySwapToPurple(boosterBit);

            return boosterBit;
        }

        /// <summary>
        /// Sets the purple probability.
        /// </summary>
        /// <param name="probability">Probability.</param>
        public void SetPurpleProbability(float probability)
        {
            // No range check is made; values at or below zero make purple nearly impossible and
            // values of 1 or more make it certain for green bits.
            _purpleProbability = probability;
        }

        private BoosterBit RandomlySwapToPurple(BoosterBit boosterBit)
        {
            // Only green bits can turn purple; orange and any other colors keep the color they
            // were created with.
            if (boosterBit.Color == BoosterBitColor.GREEN)
            {
                double rng = _randomFactory.NextDouble();

                // The comparison is inclusive, so a probability of 0 still lets a roll of exactly
                // 0.0 turn purple, and 1 or more turns every green bit purple. With the default
                // 0.05, about one green bit in twenty turns purple.
                if (rng <= _purpleProbability)
                {
                    // The same object is kept and only recolored with the purple graphic, so the
                    // caller never sees a second instance.
                    boosterBit.SetCollectionColor(BoosterBitColor.PURPLE, _graphicFactory.Create(_mediaSet, DAM_PREFIX + BoosterBitColor.PURPLE));
                }
            }

            return boosterBit;
        }
    }
}
