/*
 * Loads an embedded texture from the resource loader at the record's embedded path and wraps it as
 * a graphic element for the base loader.
 */
using Lanvania.Interface.Media;

namespace Lanvania.Activities.Media
{
	public class EmbeddedGraphicLoader : EmbeddedMediaLoader
	{
		public EmbeddedGraphicLoader(MediaElementLoaderDependencies dependencies, GraphicRecord graphicRecord)
			: base(dependencies, graphicRecord)
		{
		}

		protected override MediaElement LoadElement()
		{
			return new GraphicElement(Dependencies.ResourceLoader.LoadTexture2D(EmbeddedPath));
		}
	}
}
