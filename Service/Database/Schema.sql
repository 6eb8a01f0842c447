-- The database of the scanning service and the web console: only the tables and columns that
-- their jobs read or write. Run by ScanConfiguration.InitDatabase at each start of the service;
-- every statement leaves an existing table as it is. Statements end with a semicolon at line end.

CREATE TABLE IF NOT EXISTS tsysConfig (
    ConfigID INTEGER PRIMARY KEY,
    AssetState NVARCHAR(50) NOT NULL,
    FirstRun BIT NOT NULL DEFAULT 1,
    InstallationMode INT NOT NULL DEFAULT 0,
    InstallStatus INT NOT NULL DEFAULT 1,
    ServiceVersion NVARCHAR(50) NULL,
    AllowMetrics BIT NOT NULL DEFAULT 0,
    LicenseKey NVARCHAR(4000) NULL,
    IsExtendedDisplayScanningEnabled BIT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS tsysASServers (
    Servername NVARCHAR(150) NOT NULL PRIMARY KEY,
    Listenport INT NOT NULL DEFAULT 9524,
    Threads INT NOT NULL DEFAULT 10,
    IPThreads INT NOT NULL DEFAULT 20,
    EnableAssetRecognition BIT NOT NULL DEFAULT 0,
    AutoUpdateType INT NOT NULL DEFAULT 0,
    IsAutoUpdateTriggeredByUser BIT NOT NULL DEFAULT 0,
    IsAutoUpdateInstalling BIT NOT NULL DEFAULT 0,
    Version NVARCHAR(50) NULL,
    NumberOfDevicesToSetInterfaceAsUplink INT NULL,
    LastStarted DATETIME NULL
);

CREATE TABLE IF NOT EXISTS tsyserrors (
    Errorid INTEGER PRIMARY KEY AUTOINCREMENT,
    Errortype INT NOT NULL DEFAULT 0,
    Errortext NVARCHAR(4000) NULL,
    ServerName NVARCHAR(150) NULL,
    added DATETIME NOT NULL
);

CREATE TABLE IF NOT EXISTS tsysCurrentScans (
    AssetUnique NVARCHAR(300) NOT NULL,
    ScanServer NVARCHAR(150) NOT NULL,
    Started DATETIME NULL
);

CREATE TABLE IF NOT EXISTS tsysEchoRelayConfig (
    Id NVARCHAR(36) NOT NULL PRIMARY KEY,
    AgentKey NVARCHAR(36) NOT NULL,
    InstallKey NVARCHAR(36) NOT NULL,
    Servername NVARCHAR(150) NOT NULL,
    Created DATETIME NOT NULL
);

CREATE TABLE IF NOT EXISTS tsysEchoGroups (
    Id NVARCHAR(36) NOT NULL PRIMARY KEY,
    Name NVARCHAR(150) NOT NULL,
    IsDefault BIT NOT NULL DEFAULT 0,
    Status INT NOT NULL DEFAULT 0,
    Servername NVARCHAR(150) NULL,
    Created DATETIME NOT NULL
);
