// Namespaces that the computer scanner's files (Global/ComputerScanner*.cs, RegistryScanner.cs,
// SoftwareScanner.cs, FileVersionScanner.cs) import but from which they use no type.
namespace PrineMex.Drivers { }
namespace PrineMex.Domain.HWProScan { }
namespace PrineMex.Domain.Macs { }
namespace PrineMex.Domain.Wmi { }
namespace PrineMex.Domain.Wmi.Certificates { }
namespace PrineMex.Domain.Wmi.Configuration { }
namespace PrineMex.Syncer.BL { }
namespace PrineMex.Syncer.BL.Snmp.Snmp.Definitions { }
namespace PrineMex.Utilities.Shares { }
namespace PrineMex.Utilities.Tools { }
namespace PrineMex.WindowsHello.Definitions { }
namespace Ralvorix.Scanning.Exceptions { }
namespace Ralvorix.WarrantyScanning { }
namespace QueryManagement { }
namespace SyncData { }
namespace Service.Deployment { }
namespace PrineMex.Utilities.Wmi { }
namespace PrineMex.Utilities.IpScanning { }
