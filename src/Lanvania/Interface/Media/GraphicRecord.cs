/*
 * A media record whose constructor sets its type to Graphic.
 */
namespace Lanvania.Interface.Media
{
	public class GraphicRecord : MediaRecord
	{
		public GraphicRecord()
		{
			MediaType = MediaType.Graphic;
		}
	}
}
