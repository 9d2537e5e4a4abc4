/*
 * Builds microphone visualizer sprites, each around a rectangle controller requested on every
 * call. Each visualizer also gets the shared graphic factory, the microphone, and the base class's
 * layout, tween and state services.
 */
using Lanvania.Interface.Enum;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;
using Lanvania.Interface.Sprites;
using Lanvania.Interface.Tween;
using Uniject;
using Uniject.ActivityFramework;
using Uniject.Impl;
using UnityEngine;

namespace Lanvania.Activities.Sprites
{
    public class MicVisualizerFactory : SpriteFactoryBase, IMicVisualizerFactory
    {
        protected readonly IRectangleControllerFactory _rectangleControllerFactory;
        protected readonly GraphicFactory _graphicFactory;
        /// <summary>
        /// The same microphone instance goes to every visualizer this factory builds.
        /// </summary>
        protected readonly IMicrophone _microphone;

        public MicVisualizerFactory(SpriteDependencies spriteDependencies,
                                    ILayoutManager layoutManager,
                                    IRectangleControllerFactory rectangleControllerFactory,
                                    GraphicFactory graphicFactory,
                                    StateManager stateManager,
                                    TweenFactory tweenFactory,
                                    IMicrophone microphone,
                                    PauseManager pauseManager)
            : base(spriteDependencies, layoutManager, tweenFactory, stateManager, pauseManager)
        {
            _rectangleControllerFactory = rectangleControllerFactory;
            _graphicFactory = graphicFactory;
            _microphone = microphone;
        }

        public IMicVisualizer Create(IGraphic visualizationGraphic, IMediaSet mediaSet,
                              string visualizationGraphicMediaName, VisualizationType visualizationType = VisualizationType.MaleVoice, int numberOfGraphics = 0,
                              double xOffset = 0, double yOffset = 0, ISprite parent = null, bool useFakeSampling = false)
        {
            // Both the visualization graphic and its media name go to the sprite together with the
            // graphic factory. Defaults are MaleVoice, zero graphics, zero offsets and no parent.
            return new MicVisualizer(visualizationGraphic, mediaSet, visualizationGraphicMediaName,
                                     visualizationType, _rectangleControllerFactory.Create(),
                                     _graphicFactory, StateManager, LayoutManager, TweenFactory,
                                     _microphone, numberOfGraphics, xOffset, yOffset, parent);
        }
    }
}
