/*
 * Finds the best media server for a file and passes its Uri to a callback.
 */
using System;

namespace Lanvania.Interface.Media
{
	public interface IMediaServerChooser
	{
		void GetBestMediaServer(string fileToDownload, Action<Uri> callback);
		void ClearBestMediaServer();
	}
}
