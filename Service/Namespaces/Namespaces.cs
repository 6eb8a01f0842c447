// Namespaces that first-commit files import and that hold nothing yet.
namespace PrineMex.BaseClasses { }
namespace PrineMex.BL.Helper { }
namespace PrineMex.BL.Deployment { }
namespace PrineMex.BL.Jobs { }
namespace PrineMex.BL.LsAgent { }
namespace PrineMex.BL.LsPush { }
namespace PrineMex.IBL.ActiveDirectory { }
namespace PrineMex.IBL.OT { }
namespace PrineMex.Utilities.Monitoring { }
namespace PrineMex.Utilities.License.LicenseFactories { }
namespace PrineMex.Utilities.ManagedScannersIds { }
namespace PrineMex.Utilities.ManagedScannersIds.Abstraction { }
namespace Ralvorix.Scanning.Linux.JSON { }
namespace Ralvorix.VCenterScanning.Domain { }
