using PrineMex.Domain.Enums;
using PrineMex.Utilities.BaseClasses;

namespace PrineMex.Domain.Recognition;

/// <summary>What device recognition found for a MAC address.</summary>
public class DeviceRecognition
{
    public string MacAddress { get; set; }

    public AssetTypes Type { get; set; }

    public string Brand { get; set; }

    public string Model { get; set; }

    public string Serial { get; set; }

    public string OsName { get; set; }

    public string OsVersion { get; set; }

    public string OsBuild { get; set; }

    public int? OsId { get; set; }
}

/// <summary>An operating system of the catalogue.</summary>
public class CatalogOs
{
    public int Id { get; set; }

    public string FullName { get; set; }
}

/// <summary>What a scan found about a system, as full fingerprinting hands it to recognition.</summary>
public class SystemRecognitionData
{
    public int AssetId { get; set; }

    public string OScode { get; set; }

    public string Manufacturer { get; set; }

    public string Model { get; set; }

    public string Mac { get; set; }
}
