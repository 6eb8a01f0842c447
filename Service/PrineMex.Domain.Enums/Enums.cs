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
    ConnectionError = 1,
    CredentialsError = 2,
    Debug = 3,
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
