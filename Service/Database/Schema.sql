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
    IsExtendedDisplayScanningEnabled BIT NOT NULL DEFAULT 0,
    NegotiatedTerms NVARCHAR(4000) NULL,
    NegotiatedTermsSet DATETIME NULL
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

-- Assets (the columns that the service's jobs read or write so far).
CREATE TABLE IF NOT EXISTS tblAssets (
    AssetID INTEGER PRIMARY KEY AUTOINCREMENT,
    AssetUnique NVARCHAR(300) NOT NULL,
    AssetName NVARCHAR(150) NULL,
    Domain NVARCHAR(150) NULL,
    Assettype INT NOT NULL DEFAULT -1,
    IPAddress NVARCHAR(100) NULL,
    Mac NVARCHAR(100) NULL,
    FQDN NVARCHAR(300) NULL,
    OScode NVARCHAR(100) NULL,
    Version NVARCHAR(100) NULL,
    BuildNumber NVARCHAR(100) NULL,
    Description NVARCHAR(300) NULL,
    Scanserver NVARCHAR(150) NULL,
    LocationID INT NULL,
    Lastseen DATETIME NULL,
    LastIPScan DATETIME NULL,
    LastActiveScan DATETIME NULL,
    Lastchanged DATETIME NULL
);

-- Device recognition: what was recognised per MAC address, and the MAC addresses waiting for it.
CREATE TABLE IF NOT EXISTS DeviceRecognition (
    MacAddress NVARCHAR(100) NOT NULL PRIMARY KEY,
    Type INT NOT NULL DEFAULT 0,
    Brand NVARCHAR(150) NULL,
    Model NVARCHAR(150) NULL,
    Serial NVARCHAR(150) NULL,
    OsName NVARCHAR(150) NULL,
    OsVersion NVARCHAR(150) NULL,
    OsBuild NVARCHAR(150) NULL,
    OsId INT NULL
);

CREATE TABLE IF NOT EXISTS RecognitionQueue (
    MacAddress NVARCHAR(100) NOT NULL,
    Added DATETIME NOT NULL
);

-- Which source (scan, user, recognition) last changed a field of an asset.
CREATE TABLE IF NOT EXISTS tblAssetChangeLog (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    AssetID INT NOT NULL,
    Field INT NOT NULL,
    Source INT NOT NULL,
    Changed DATETIME NOT NULL
);

-- Web console users: the built-in admin's credentials saved at first run (PasswordHash: PBKDF2
-- "salt:hash"), and Windows accounts given access (no password: they don't sign in by form).
CREATE TABLE IF NOT EXISTS tsysWebUsers (
    UserId INTEGER PRIMARY KEY AUTOINCREMENT,
    Username NVARCHAR(150) NOT NULL UNIQUE COLLATE NOCASE,
    PasswordHash NVARCHAR(200) NULL,
    IsBuiltIn BIT NOT NULL DEFAULT 0,
    IsAdmin BIT NOT NULL DEFAULT 0
);
