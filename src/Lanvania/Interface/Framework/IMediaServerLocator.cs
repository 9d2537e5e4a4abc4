/*
 * Gets the list of media servers as a task that completes later.
 */
using System.Collections.Generic;
using Lanvania.Common.Tasks;

namespace Lanvania.Interface.Framework
{
	public interface IMediaServerLocator
	{
		Task<IEnumerable<MediaServer>> GetMediaServers();
	}
}
