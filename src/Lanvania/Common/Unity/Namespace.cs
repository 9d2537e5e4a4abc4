// Some files import Lanvania.Common.Unity (EngineCommunicationAdapter, MultipleCorrect, the avatar module)
// without using a type of it; the namespace is declared here so those imports resolve.
namespace Lanvania.Common.Unity
{
}
