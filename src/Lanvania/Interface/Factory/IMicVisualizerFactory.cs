/*
 * Creates a mic visualizer around a graphic and its media name.
 */
using Lanvania.Interface.Enum;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Factory
{
    public interface IMicVisualizerFactory
    {
        /// <summary>
        /// The defaults are MaleVoice, zero graphics, no offsets and no parent, with real sampling
        /// because useFakeSampling is false.
        /// </summary>
        IMicVisualizer Create(IGraphic visualizationGraphic, IMediaSet mediaSet, string visualizationGraphicMediaName,
                              VisualizationType visualizationType = VisualizationType.MaleVoice, int numberOfGraphics = 0,
                              double xOffset = 0, double yOffset = 0, ISprite parent = null, bool useFakeSampling = false);
    }
}
