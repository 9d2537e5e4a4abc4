/*
 * Fetches and processes the settings bundle as a single task.
 */
using Lanvania.Common.Tasks;

namespace Lanvania.Interface.Framework
{
    public interface ISettingsProcessor
    {
        Task GetAndProcessSettingsBundle();
    }
}
