using System.Collections.Generic;
using Lanvania.Common.Tasks;

namespace Lanvania.Interface.Media
{
	public interface IImlFileList
	{
		/// <summary>The media lists kept in the local media lists folder.</summary>
		Task<IEnumerable<IMLFile>> GetIMLFileList();
	}
}
