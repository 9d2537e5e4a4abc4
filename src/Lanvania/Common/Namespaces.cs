// MenuOrchestrator and InjectionRoot import these namespaces without using a type of them; they are declared here so the
// imports resolve.
namespace Lanvania.Common.Primitives { }
namespace Lanvania.Common.Support { }
namespace Lanvania.Activities.Startup { }
