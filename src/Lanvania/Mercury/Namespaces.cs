// The Mercury scripts import these namespaces without using a type of them; they are declared here so the
// imports resolve.
namespace Lanvania.Bridges { }
namespace Lanvania.Mercury.Features { }
namespace Lanvania.Espanol { }
namespace Lanvania.Espanol3D.Unity { }
namespace Lanvania.Interfaces.Business { }
namespace Lanvania.Interfaces.Common { }
namespace Lanvania.Interfaces.Controllers { }
namespace Lanvania.Interfaces.Services { }
namespace Lanvania.Automation.Espanol { }
namespace Lanvania.Interface.Builder { }
namespace Lanvania.Interface.Log { }
namespace Lanvania.Services.RequestsAndResponses.Unity { }
namespace Lanvania.Services.Implementation { }
namespace Lanvania.Business.Model.Unity { }
namespace Lanvania.Interface.GameInstall { }
namespace Lanvania.Mercury.Constants { }
