using System.ComponentModel;

namespace PrineMex.Domain.Enums;

public enum InstallationMode
{
    [Description("Standard")]
    Standaard = 0,

    [Description("Smart install")]
    Smartinstall = 1,
}

public enum InstallStatus
{
    NotInstalled = 0,
    Installed = 1,
}

public enum ScanningErrorType
{
    General = 0,
}

/// <summary>SQL Server's SERVERPROPERTY('EngineEdition').</summary>
public enum SqlServerEngines
{
    NotInitialized = 0,
    Personal = 1,
    Standard = 2,
    Enterprise = 3,
    Express = 4,
}

public enum AssetTypes
{
    Unknown = 0,
    Windows = -1,
    NetworkDevice = 6,
    Linux = 11,
    MAC = 13,
    Mac = MAC,
    ChromeOs = 200,
}

public enum OsFamily
{
    Unknown,
    Windows,
    Linux,
    macOs,
    ChromeOs,
}

public enum AssetField
{
    AssetType,
    BuildNumber,
    Os,
    OsVersion,
    AssetModel,
    AssetManufacturer,
    Serialnumber,
}

public enum AssetChangeSource
{
    Scan,
    User,
    Recognition,
}
