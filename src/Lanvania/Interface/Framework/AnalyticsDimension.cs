/*
 * The two analytics dimensions: engine or site code, and media server.
 */
namespace Lanvania.Interface.Framework
{
	public enum AnalyticsDimension
	{
		EngineOrSiteCode,
		MediaServer
	}
}
