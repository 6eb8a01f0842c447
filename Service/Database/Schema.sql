-- The database of the scanning service and the web console: only the tables and columns that
-- their jobs read or write. Run by ScanConfiguration.InitDatabase at each start of the service;
-- every statement leaves an existing table as it is. Statements end with a semicolon at line end
-- (the statements inside a trigger are indented).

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
    LatestLsPushVersion NVARCHAR(50) NULL,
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
    IsAutoUpdateFetcher BIT NOT NULL DEFAULT 0,
    LastStarted DATETIME NULL,
    -- Auto-update (server options page): the daily maintenance period in minutes after midnight,
    -- the fetcher's last check for updates and the warranty tracking server.
    AutoUpdateMaintenanceStart INT NOT NULL DEFAULT 0,
    AutoUpdateMaintenanceEnd INT NOT NULL DEFAULT 0,
    LastUpdateCheck DATETIME NULL,
    IsFetchingUpdates BIT NOT NULL DEFAULT 0,
    AutoUpdateFeedbackMessage NVARCHAR(1000) NULL,
    IsWarrantyTracker BIT NOT NULL DEFAULT 0,
    WarrantyPrerequisitesResult INT NULL,
    -- Scanning options of the server options page.
    ScanEventLogWarning BIT NOT NULL DEFAULT 0,
    ScanEventLogInformation BIT NOT NULL DEFAULT 0,
    ScanEventLogSuccess BIT NOT NULL DEFAULT 0,
    ScanEventLogFailure BIT NOT NULL DEFAULT 0,
    UseFileEncryption BIT NOT NULL DEFAULT 0,
    renamedComputerDetection BIT NOT NULL DEFAULT 0,
    renamedComputerDetectionWithoutMac BIT NOT NULL DEFAULT 0,
    enableProxy BIT NOT NULL DEFAULT 0,
    proxyName NVARCHAR(300) NULL,
    proxyPort INT NOT NULL DEFAULT 8080,
    ProxyTimeout INT NOT NULL DEFAULT 60,
    enableProxyAuth BIT NOT NULL DEFAULT 0,
    proxyLogin NVARCHAR(300) NULL,
    proxyPassword NVARCHAR(300) NULL,
    proxyDomain NVARCHAR(300) NULL,
    -- The cleanup options (server options page; CleanupService reads them by these names).
    RMADCOMP BIT NOT NULL DEFAULT 0,
    REFRADCOMP BIT NOT NULL DEFAULT 0,
    NAADCOMP BIT NOT NULL DEFAULT 0,
    NACOMP BIT NOT NULL DEFAULT 0,
    RMDICOMP BIT NOT NULL DEFAULT 0,
    NADICOMP BIT NOT NULL DEFAULT 0,
    DELHIST BIT NOT NULL DEFAULT 0,
    DELSCCMCOMP BIT NOT NULL DEFAULT 0,
    DELCOMP BIT NOT NULL DEFAULT 0,
    NonActiveAssetRadarComp BIT NOT NULL DEFAULT 0,
    NonActiveAssetRadarCompUnknownOnly BIT NOT NULL DEFAULT 0,
    DelAssetRadarComp BIT NOT NULL DEFAULT 0,
    DelAssetRadarCompUnknownOnly BIT NOT NULL DEFAULT 0,
    RemoveDisabledAzureAdDevices BIT NOT NULL DEFAULT 0,
    RemoveNotFoundAzureAdDevices BIT NOT NULL DEFAULT 0,
    SetNotFoundAzureAdDevicesToNonActive BIT NOT NULL DEFAULT 0,
    RefreshAzureAdDeviceDetails BIT NOT NULL DEFAULT 0,
    SetDisabledAzureAdDevicesToNonActive BIT NOT NULL DEFAULT 0,
    RemoveDisabledAzureAdUsers BIT NOT NULL DEFAULT 0,
    RefreshAzureAdUserDetails BIT NOT NULL DEFAULT 0,
    RemoveNotFoundAzureAdUsers BIT NOT NULL DEFAULT 0,
    RemoveNotFoundAzureAdGroups BIT NOT NULL DEFAULT 0,
    RMADUSER BIT NOT NULL DEFAULT 0,
    RMDIUSER BIT NOT NULL DEFAULT 0,
    RemoveNotFoundAdGroups BIT NOT NULL DEFAULT 0,
    NACOMPDAYS INT NOT NULL DEFAULT 0,
    DELHISTDAYS INT NOT NULL DEFAULT 0,
    DELDEPLOYMENTLOGDAYS INT NOT NULL DEFAULT 0,
    DelSccmDataDays INT NOT NULL DEFAULT 0,
    DELCOMPDAYS INT NOT NULL DEFAULT 0,
    DELEVENTDAYS INT NOT NULL DEFAULT 0,
    DELSYSLOGDAYS INT NOT NULL DEFAULT 0,
    DELLOGONINFO INT NOT NULL DEFAULT 0,
    DELUptimeDays INT NOT NULL DEFAULT 0,
    DelConfigurationLogDays INT NOT NULL DEFAULT 0,
    DelLoginLogDays INT NOT NULL DEFAULT 0,
    DelPerformanceCounterDays INT NOT NULL DEFAULT 0,
    DelWindowsClusterLogsDays INT NOT NULL DEFAULT 0,
    DelHyperVLogsDays INT NOT NULL DEFAULT 0,
    DelAssetRadarLogDays INT NOT NULL DEFAULT 0,
    UniTableCleanupDays INT NOT NULL DEFAULT 0,
    DelLapsDays INT NOT NULL DEFAULT 0,
    ScanHistoryDays INT NOT NULL DEFAULT 0,
    NonActiveAssetRadarCompDays INT NOT NULL DEFAULT 0,
    NonActiveAssetRadarCompUnknownOnlyDays INT NOT NULL DEFAULT 0,
    DelAssetRadarDays INT NOT NULL DEFAULT 0,
    DelAssetRadarCompUnknownOnlyDays INT NOT NULL DEFAULT 0,
    DoFallbackScanning BIT NOT NULL DEFAULT 0,
    MAKEACTIVE BIT NOT NULL DEFAULT 1,
    MaxDeploymentThreads INT NOT NULL DEFAULT 10,
    MergeAzureAdDevice BIT NOT NULL DEFAULT 0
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
    AssetUnique NVARCHAR(300) NOT NULL UNIQUE,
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
    Firstseen DATETIME NULL,
    Lastchanged DATETIME NULL,
    Username NVARCHAR(150) NULL,
    Userdomain NVARCHAR(150) NULL,
    Uptime INT NULL,
    Memory INT NULL,
    NrProcessors INT NULL,
    Processor NVARCHAR(300) NULL,
    LsAgentVersion NVARCHAR(50) NULL,
    LsAgentVersionDirect NVARCHAR(50) NULL,
    LastLsAgentDirect DATETIME NULL,
    LsAgentVersionThroughRelay NVARCHAR(50) NULL,
    LastLsAgentThroughRelay DATETIME NULL,
    ScannedBy INT NOT NULL DEFAULT 0,
    -- When each scan method last reached the asset (the asset pages' scan times tab).
    LastseenCredentials NVARCHAR(300) NULL,
    Lasttried DATETIME NULL,
    LasttriedCredentials NVARCHAR(300) NULL,
    Lastscheduled DATETIME NULL,
    LastAssetRadarScan DATETIME NULL,
    LastWorkgroupScan DATETIME NULL,
    Lasttriggered DATETIME NULL,
    LasttriggeredCredentials NVARCHAR(300) NULL,
    AzureAd DATETIME NULL,
    Intune DATETIME NULL,
    AirWatch DATETIME NULL,
    ChromeOs DATETIME NULL,
    HypervGuest DATETIME NULL,
    VmwareGuest DATETIME NULL,
    VmwareEsxi DATETIME NULL,
    AwsInstance DATETIME NULL,
    AwsContainer DATETIME NULL,
    Azure DATETIME NULL,
    LastSccmScan DATETIME NULL,
    Citrix DATETIME NULL,
    LastPerformanceScan DATETIME NULL,
    LastLsPush DATETIME NULL,
    LsPushVersion NVARCHAR(50) NULL,
    LastLsFallBack DATETIME NULL,
    Scanned INT NOT NULL DEFAULT 0
);

-- Agents (LsAgent) and what they were last seen with.
CREATE TABLE IF NOT EXISTS tsysEchoAssets (
    Id NVARCHAR(36) NOT NULL PRIMARY KEY,
    EchoGroupID NVARCHAR(36) NULL,
    ComputerUnique NVARCHAR(300) NULL,
    AssetID INT NULL,
    AssetType INT NULL,
    Version NVARCHAR(50) NULL,
    Status INT NOT NULL DEFAULT 0,
    Created DATETIME NULL,
    LastChanged DATETIME NULL
);

CREATE TABLE IF NOT EXISTS tblAssetScannedCredentials (
    AssetID INT NOT NULL PRIMARY KEY,
    Username NVARCHAR(300) NULL,
    LastScanned DATETIME NULL
);

-- OS-specific details that recognition fills in.
CREATE TABLE IF NOT EXISTS tblLinuxSystem (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    AssetId INT NOT NULL,
    OsRelease NVARCHAR(300) NULL,
    LastChanged DATETIME NULL
);

CREATE TABLE IF NOT EXISTS tblMacOSInfo (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    AssetId INT NOT NULL,
    SystemVersion NVARCHAR(300) NULL,
    LastChanged DATETIME NULL
);

CREATE TABLE IF NOT EXISTS tsysCatalogOs (
    Id INT NOT NULL PRIMARY KEY,
    FullName NVARCHAR(300) NULL
);

-- Device recognition: what was recognised per MAC address, and the MAC addresses waiting for it.
CREATE TABLE IF NOT EXISTS tblDeviceRecognition (
    MacAddress NVARCHAR(100) NOT NULL PRIMARY KEY,
    Type INT NOT NULL DEFAULT 0,
    Brand NVARCHAR(150) NULL,
    Model NVARCHAR(150) NULL,
    Serial NVARCHAR(150) NULL,
    OsName NVARCHAR(150) NULL,
    OsVersion NVARCHAR(150) NULL,
    OsBuild NVARCHAR(150) NULL,
    OsId INT NULL,
    Added DATETIME NULL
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
    IsAdmin BIT NOT NULL DEFAULT 0,
    IsAgent BIT NOT NULL DEFAULT 1,
    Inactive BIT NOT NULL DEFAULT 0,
    Email NVARCHAR(300) NULL,
    Shortcuts BIT NOT NULL DEFAULT 1
);
-- A user's rights (LS.User.IsInRole): one row per right, named as LS.Enums.Permission (either
-- spelling of a name); an administrator (IsAdmin) holds them all.
CREATE TABLE IF NOT EXISTS tsysWebUserPermissions (UserId INT NOT NULL, Permission NVARCHAR(100) NOT NULL);

-- The cleanup (CleanupService, DuplicatesCleanup): the tables that its steps read or delete from.
CREATE TABLE IF NOT EXISTS tblAssetCustom (
    AssetID INTEGER PRIMARY KEY,
    State INT NOT NULL DEFAULT 1,
    PreventCleanup BIT NOT NULL DEFAULT 0,
    Manufacturer NVARCHAR(150) NULL,
    ManufacturerLock BIT NULL,
    Model NVARCHAR(150) NULL,
    ModelLock BIT NULL,
    Serialnumber NVARCHAR(150) NULL,
    SerialnumberLock BIT NULL,
    Lastchanged DATETIME NULL
);

CREATE TABLE IF NOT EXISTS tblComputersystem (AssetID INT NOT NULL PRIMARY KEY, Domainrole INT NULL, Manufacturer NVARCHAR(300) NULL, Model NVARCHAR(300) NULL, Lastchanged DATETIME NULL);
CREATE TABLE IF NOT EXISTS tblADComputers (AssetID INT NOT NULL PRIMARY KEY, ADObjectID INT NULL, Comment NVARCHAR(500) NULL, Company NVARCHAR(500) NULL, Description NVARCHAR(500) NULL, Location NVARCHAR(500) NULL, OU NVARCHAR(500) NULL, IsEnabled BIT NULL, ObjectGUID NVARCHAR(40) NULL);
CREATE TABLE IF NOT EXISTS tblADusers (Username NVARCHAR(300) NOT NULL, Userdomain NVARCHAR(300) NOT NULL, PRIMARY KEY (Username, Userdomain));
CREATE TABLE IF NOT EXISTS tblADGroups (ADGroupID INTEGER PRIMARY KEY AUTOINCREMENT, Name NVARCHAR(300) NOT NULL, Domain NVARCHAR(300) NOT NULL);
CREATE TABLE IF NOT EXISTS tblAssetUserRelations (Id INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, Username NVARCHAR(300) NOT NULL, Userdomain NVARCHAR(300) NOT NULL, Type INT NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS tblAssetRelations (Id INTEGER PRIMARY KEY AUTOINCREMENT, ParentAssetID INT NOT NULL, ChildAssetID INT NOT NULL, Type INT NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS tblAssetMacAddress (AssetId INT NOT NULL, Mac NVARCHAR(100) NOT NULL);
CREATE TABLE IF NOT EXISTS tblSccmAsset (SccmAssetId INTEGER PRIMARY KEY AUTOINCREMENT, AssetId INT NULL, LastScanDate DATETIME NULL);
CREATE TABLE IF NOT EXISTS tblState (State INT NOT NULL PRIMARY KEY, Statename NVARCHAR(150) NOT NULL, CloudId NVARCHAR(36) NULL);
CREATE TABLE IF NOT EXISTS tsysAssetTypes (AssetType INT NOT NULL PRIMARY KEY, AssetTypename NVARCHAR(150) NOT NULL, CloudId NVARCHAR(36) NULL, AssetTypeIcon16 NVARCHAR(150) NULL, AssetTypeIcon48 NVARCHAR(150) NULL);
-- The asset types that the code names and writes to tblAssets.Assettype (the service's AssetTypes); no icons ship.
INSERT OR IGNORE INTO tsysAssetTypes (AssetType, AssetTypename) VALUES
    (0, 'Unknown'), (-1, 'Windows'), (6, 'Network device'), (11, 'Linux'), (13, 'Apple Mac'), (200, 'Chrome OS');
CREATE TABLE IF NOT EXISTS tsysAssetRelationTypes (RelationTypeID INTEGER PRIMARY KEY AUTOINCREMENT, Name NVARCHAR(150) NOT NULL, CloudId NVARCHAR(36) NULL);
CREATE TABLE IF NOT EXISTS tsysAssetTypeExclude (AssetType INT NOT NULL);
CREATE TABLE IF NOT EXISTS tblNotification (NotificationID INTEGER PRIMARY KEY AUTOINCREMENT, Category INT NOT NULL DEFAULT 1, Criticality INT NOT NULL DEFAULT 0, Title NVARCHAR(250) NOT NULL, Icon NVARCHAR(250) NULL, FullDescription NVARCHAR(4000) NULL, KbUrl NVARCHAR(500) NULL, Tracking BIT NOT NULL DEFAULT 0, MenuUrl NVARCHAR(500) NULL, ExpirationDate DATETIME NULL);
CREATE TABLE IF NOT EXISTS htblhistory (histid INTEGER PRIMARY KEY AUTOINCREMENT, ticketid INT NULL, userid INT NULL, date DATETIME NOT NULL, typeid INT NOT NULL DEFAULT 0, action NVARCHAR(500) NULL, actionname NVARCHAR(150) NULL, type NVARCHAR(150) NULL, iconcolor NVARCHAR(20) NULL, rulename NVARCHAR(150) NULL);
CREATE TABLE IF NOT EXISTS htblnotificationschecked (checkid INTEGER PRIMARY KEY AUTOINCREMENT, histid INT NOT NULL, userid INT NULL);
CREATE TABLE IF NOT EXISTS htblscheduleinfo (InfoID INTEGER PRIMARY KEY AUTOINCREMENT, eventid INT NULL, userid INT NULL, infotype INT NOT NULL DEFAULT 0, changedby INT NULL, datechanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS htbleventinfochecks (EventCheckID INTEGER PRIMARY KEY AUTOINCREMENT, InfoID INT NOT NULL, userid INT NULL);
CREATE TABLE IF NOT EXISTS tblntlog (EventlogID INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, LogfileID INT NULL, SourcenameID INT NULL, LoguserID INT NULL, MessageID INT NULL, Eventcode INT NULL, Eventtype INT NULL, TimeGenerated DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblNtlogMessage (MessageID INTEGER PRIMARY KEY AUTOINCREMENT, Message NVARCHAR(4000) NULL, Hash NVARCHAR(40) NULL);
CREATE TABLE IF NOT EXISTS tblCPlogoninfo (ID INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, Username NVARCHAR(150) NULL, Domain NVARCHAR(150) NULL, IPAddress NVARCHAR(100) NULL, logontime DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblLinuxUserLogon (Id INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, logontime DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblUptime (UptimeID INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, EventTime DATETIME NOT NULL, EventType INT NULL);
CREATE TABLE IF NOT EXISTS tblConfigLog (LogID INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NULL, Date DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblLoginLog (LogID INTEGER PRIMARY KEY AUTOINCREMENT, Username NVARCHAR(300) NULL, Date DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblPerformanceCountersScan (Id INTEGER PRIMARY KEY AUTOINCREMENT, AssetId INT NOT NULL, ScanDateTime DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblScanHistory (ScanHistoryId INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NULL, ScanTime DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblAssetRadarDevice (Id INTEGER PRIMARY KEY AUTOINCREMENT, MacAddress NVARCHAR(100) NULL, LastSeen DATETIME NULL);
CREATE TABLE IF NOT EXISTS tblLapsCredential (Id INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NULL, ExpirationDate DATETIME NULL);
CREATE TABLE IF NOT EXISTS tblDeviceFingerPrint (Id INTEGER PRIMARY KEY AUTOINCREMENT, MacAddress NVARCHAR(100) NOT NULL, Hua NVARCHAR(1000) NULL, LastSeen DATETIME NULL);
CREATE TABLE IF NOT EXISTS tsysLocalInstallationNotifications (Id INTEGER PRIMARY KEY AUTOINCREMENT, Servername NVARCHAR(150) NULL, Title NVARCHAR(250) NULL, Message NVARCHAR(1000) NULL);
CREATE TABLE IF NOT EXISTS tsysAutoUpdate (Version NVARCHAR(50) NOT NULL PRIMARY KEY, Description NVARCHAR(500) NULL, Date DATETIME NULL, IsManualInstallationRequired BIT NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS tsysAutoUpdateHistory (Id INTEGER PRIMARY KEY AUTOINCREMENT, ScanServer NVARCHAR(150) NOT NULL, Date DATETIME NULL, Version NVARCHAR(50) NULL, Description NVARCHAR(500) NULL, Status INT NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS tsysASServerAutoUpdates (Servername NVARCHAR(150) NOT NULL, Version NVARCHAR(50) NOT NULL, Status INT NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS tblExtendedDisplayUni (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name NVARCHAR(300) NULL);
CREATE TABLE IF NOT EXISTS tblExtendedDisplay (Id INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, ExtendedDisplayUniId INT NOT NULL);
CREATE TABLE IF NOT EXISTS tblSoftwareUni (SoftID INTEGER PRIMARY KEY AUTOINCREMENT, softwareName NVARCHAR(300) NOT NULL, Added DATETIME NULL, SoftwarePublisher NVARCHAR(300) NULL, OSType INT NOT NULL DEFAULT 1, ApplicationId INT NULL, Approved INT NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS tblSoftware (SoftwareID INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, softID INT NOT NULL, softwareVersion NVARCHAR(300) NULL, Installdate DATETIME NULL, InstallLocation NVARCHAR(500) NULL, MSI BIT NOT NULL DEFAULT 0, MsStore BIT NOT NULL DEFAULT 0, CurrentUser BIT NULL, Is32Bit BIT NULL, Lastchanged DATETIME NULL);
CREATE TABLE IF NOT EXISTS tblSoftwareHist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, softID INT NOT NULL, softwareVersion NVARCHAR(300) NULL, Action INT NOT NULL DEFAULT 0, lastchanged DATETIME NOT NULL, Installdate DATETIME NULL, CurrentUser BIT NULL, Is32Bit BIT NULL, MSI BIT NULL, MsStore BIT NULL);
CREATE TABLE IF NOT EXISTS tblMacApplications (MacApplicationID INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, ApplicationID INT NOT NULL, Version NVARCHAR(300) NULL);
CREATE TABLE IF NOT EXISTS tblWindowsCluster (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name NVARCHAR(300) NULL);
CREATE TABLE IF NOT EXISTS tblWindowsClusterNode (Id INTEGER PRIMARY KEY AUTOINCREMENT, WindowsClusterId INT NOT NULL, AssetId INT NULL);
CREATE TABLE IF NOT EXISTS tblWindowsClusterLog (Id INTEGER PRIMARY KEY AUTOINCREMENT, WindowsClusterNodeId INT NULL, WindowsClusterNodeScannedId INT NULL, HyperVGuestId INT NULL, EventMessageId INT NULL, TimeGenerated DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblHyperVGuest (hypervguestID INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, Name NVARCHAR(300) NULL, InstanceID NVARCHAR(100) NULL);
CREATE TABLE IF NOT EXISTS tblHyperVGuestNetwork (Id INTEGER PRIMARY KEY AUTOINCREMENT, HyperVGuestID INT NOT NULL, MacAddress NVARCHAR(100) NULL);
CREATE TABLE IF NOT EXISTS tblHyperVLog (Id INTEGER PRIMARY KEY AUTOINCREMENT, AssetId INT NULL, HyperVHostScannedId INT NULL, HyperVGuestId INT NULL, EventMessageId INT NULL, TimeGenerated DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblVmwareGuest (GuestID INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NULL, HostID INT NULL, Name NVARCHAR(300) NULL);
CREATE TABLE IF NOT EXISTS tblVmwareGuestNetwork (Id INTEGER PRIMARY KEY AUTOINCREMENT, GuestId INT NOT NULL);
CREATE TABLE IF NOT EXISTS tblVmwareGuestSnapShots (Id INTEGER PRIMARY KEY AUTOINCREMENT, GuestId INT NOT NULL);
CREATE TABLE IF NOT EXISTS tblVmwareInfo (VmwareID INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NULL, VcenterID INT NULL);
CREATE TABLE IF NOT EXISTS tblVmwareNetwork (NetworkId INTEGER PRIMARY KEY AUTOINCREMENT, HostID INT NOT NULL, Name NVARCHAR(300) NULL);
CREATE TABLE IF NOT EXISTS tblVmwareVcenters (VcenterID INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NULL);
CREATE TABLE IF NOT EXISTS tblVmwareDatacenters (DatacenterID INTEGER PRIMARY KEY AUTOINCREMENT, VcenterID INT NOT NULL);
CREATE TABLE IF NOT EXISTS tblVmwareDatastoreClusters (DatastoreClusterID INTEGER PRIMARY KEY AUTOINCREMENT, DatacenterID INT NOT NULL);
CREATE TABLE IF NOT EXISTS tblVmwareDatastoreClusterConfigRules (Id INTEGER PRIMARY KEY AUTOINCREMENT, DatastoreClusterID INT NOT NULL);
CREATE TABLE IF NOT EXISTS tblVmwareDatastoreClusterVmOverrides (Id INTEGER PRIMARY KEY AUTOINCREMENT, DatastoreClusterID INT NOT NULL);
CREATE TABLE IF NOT EXISTS tblVmwareDatastores (DatastoreID INTEGER PRIMARY KEY AUTOINCREMENT, HostID INT NULL, DatacenterID INT NULL, DatastoreClusterID INT NULL, Name NVARCHAR(300) NULL);
CREATE TABLE IF NOT EXISTS tblVmwareDisk (DiskID INTEGER PRIMARY KEY AUTOINCREMENT, DatastoreID INT NOT NULL);
CREATE TABLE IF NOT EXISTS tblVmwareEsxiClusters (Id INTEGER PRIMARY KEY AUTOINCREMENT, DatacenterID INT NOT NULL);
CREATE TABLE IF NOT EXISTS tblVmwareProductInfo (Id INTEGER PRIMARY KEY AUTOINCREMENT, HostID INT NULL, VcenterID INT NULL);
CREATE TABLE IF NOT EXISTS tblAzureResourceGroup (Id INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NULL);
CREATE TABLE IF NOT EXISTS tblAzureVirtualMachine (Id INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NULL, AzureResourceGroupId INT NULL);
CREATE TABLE IF NOT EXISTS tblAzureNetworkInterface (Id INTEGER PRIMARY KEY AUTOINCREMENT, AzureVirtualMachineId INT NULL, AzureResourceGroupId INT NULL);
CREATE TABLE IF NOT EXISTS tblAzureAdDevice (Id INTEGER PRIMARY KEY AUTOINCREMENT, AssetId INT NULL, AccountEnabled BIT NOT NULL DEFAULT 1);
CREATE TABLE IF NOT EXISTS tblAzureAdUser (Id INTEGER PRIMARY KEY AUTOINCREMENT, AccountEnabled BIT NOT NULL DEFAULT 1, Department NVARCHAR(300) NULL);
CREATE TABLE IF NOT EXISTS tblIntuneContainer (Id INTEGER PRIMARY KEY AUTOINCREMENT);
CREATE TABLE IF NOT EXISTS tblIntuneDevice (Id INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NULL, IntuneContainerId INT NULL);
CREATE TABLE IF NOT EXISTS tblAWSInstance (AWSInstanceId INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NULL);
CREATE TABLE IF NOT EXISTS tblAWSContainer (AWSContainerId INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NULL);
CREATE TABLE IF NOT EXISTS tblChromeOs (ChromeOsId INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NULL, DeviceId NVARCHAR(150) NULL, SerialNumber NVARCHAR(150) NULL, Status NVARCHAR(50) NULL, OsVersion NVARCHAR(150) NULL, Model NVARCHAR(150) NULL, LastChanged DATETIME NULL);
CREATE TABLE IF NOT EXISTS tblAirWatchOrganizationGroup (AirWatchOrganizationGroupId INTEGER PRIMARY KEY AUTOINCREMENT);
CREATE TABLE IF NOT EXISTS tblAirWatchUser (AirWatchUserId INTEGER PRIMARY KEY AUTOINCREMENT, AirWatchOrganizationGroupId INT NULL);
CREATE TABLE IF NOT EXISTS tblAirWatchDevice (AirWatchDeviceId INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NULL, AirWatchUserId INT NULL, AirWatchOrganizationGroupId INT NULL);

-- The history tables (DELHIST): one row per change of a section, dated by lastchanged.
CREATE TABLE IF NOT EXISTS tblAutorunhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblBaseBoardhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblBatteryhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblBIOShist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblBootConfigurationhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblBushist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblCDROMDrivehist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblCodecFilehist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblCOMApplicationhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblComponentCategoryhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblComputersystemhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblComputerSystemProducthist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblDCOMApplicationhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblDesktopMonitorhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblDiskPartitionhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblDisplayConfigurationhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblDisplayControllerConfigurationhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblFloppyhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblGroupshist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblIDEControllerhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblIEActiveXhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblIEBarshist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblIEBHOhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblIEExtensionshist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblInfraredDevicehist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblKeyboardhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblNetworkClienthist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblNetworkhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblOnBoardDevicehist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblOperatingsystemhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblOSRecoveryConfigurationhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblPageFilehist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblParallelPorthist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblPCMCIAControllerhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblPhysicalMemoryArrayhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblPhysicalMemoryhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblPointingDevicehist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblPortableBatteryhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblPortConnectorhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblPOTSModemhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblPrintershist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblPROCESSORhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblQuickFixEngineeringhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblScsicontrollerhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblSerialPorthist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblShareshist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblSoundDevicehist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblSystemEnclosurehist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblTapeDrivehist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblUSBControllerhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblUsersInGrouphist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblVideoControllerhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tblmonitorhist (Trackercode INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, lastchanged DATETIME NOT NULL);

-- Active Directory objects read by the AD sync (found again by their GUID; computers are linked to
-- their assets in tblADComputers), and the BitLocker recovery keys stored under the computers.
CREATE TABLE IF NOT EXISTS tblADObjects (
    ADObjectID INTEGER PRIMARY KEY AUTOINCREMENT,
    ObjectGUID NVARCHAR(40) NOT NULL,
    Domain NVARCHAR(150) NULL,
    DistinguishedName NVARCHAR(500) NULL,
    Name NVARCHAR(150) NULL,
    SAMAccountName NVARCHAR(150) NULL,
    Manager NVARCHAR(500) NULL
);

CREATE TABLE IF NOT EXISTS tblADBitLockerRecoveryKeys (
    ADObjectID INT NOT NULL,
    RecoveryKey NVARCHAR(256) NOT NULL
);

-- The domains that the AD scan (AdsiScheduleJob) reads: DnsName for LDAP, NetBiosName as the domain
-- of the assets' unique names (domain\name\site); and each AD object's relation to the OU that holds it.
CREATE TABLE IF NOT EXISTS tsysAdsiDomains (
    DnsName NVARCHAR(150) NOT NULL PRIMARY KEY,
    NetBiosName NVARCHAR(50) NOT NULL,
    Enabled BIT NOT NULL DEFAULT 1
);

CREATE TABLE IF NOT EXISTS tblADObjectRelations (
    ChildADObjectID INT NOT NULL,
    ParentADObjectID INT NOT NULL
);

-- The IP scan (IpMasterJob): the ranges it scans (first and last address, both scanned), the SNMPv3
-- credentials it tries in turn (AuthDigest 0: none, 1: MD5; no privacy), and what it saved of each
-- device: its SNMP system values and its DNS-SD service types.
CREATE TABLE IF NOT EXISTS tsysIPScanRanges (
    RangeID INTEGER PRIMARY KEY AUTOINCREMENT,
    IPRangeStart NVARCHAR(50) NOT NULL,
    IPRangeEnd NVARCHAR(50) NOT NULL,
    Enabled BIT NOT NULL DEFAULT 1
);

CREATE TABLE IF NOT EXISTS tsysSnmpV3Credentials (
    CredID INTEGER PRIMARY KEY AUTOINCREMENT,
    Username NVARCHAR(150) NOT NULL,
    AuthPassword NVARCHAR(150) NULL,
    PrivPassword NVARCHAR(150) NULL,
    Context NVARCHAR(150) NULL,
    AuthDigest INT NOT NULL DEFAULT 1
);

CREATE TABLE IF NOT EXISTS tblSnmpInfo (
    AssetID INT NOT NULL PRIMARY KEY,
    sysDescr NVARCHAR(1000) NULL,
    sysObjectID NVARCHAR(300) NULL,
    sysUpTime NVARCHAR(50) NULL,
    sysContact NVARCHAR(300) NULL,
    sysName NVARCHAR(300) NULL,
    sysLocation NVARCHAR(300) NULL,
    Lastchanged DATETIME NULL
);

CREATE TABLE IF NOT EXISTS tblDnsSdInfo (
    AssetID INT NOT NULL PRIMARY KEY,
    Services NVARCHAR(4000) NULL,
    Lastchanged DATETIME NULL
);

-- The web console's frame (main master, top bar, helpdesk actions, hardware tab menu).
INSERT INTO tblState (State, Statename) SELECT 1, 'Active' WHERE NOT EXISTS (SELECT 1 FROM tblState);
INSERT INTO tblState (State, Statename) SELECT 2, 'Non-active' WHERE NOT EXISTS (SELECT 1 FROM tblState WHERE State = 2);

CREATE TABLE IF NOT EXISTS tsysIPLocations (
    LocationID INTEGER PRIMARY KEY AUTOINCREMENT,
    IPLocation NVARCHAR(150) NOT NULL
);

CREATE TABLE IF NOT EXISTS tblAssetGroups (
    AssetGroupID INTEGER PRIMARY KEY AUTOINCREMENT,
    AssetGroup NVARCHAR(150) NOT NULL,
    Dynamic BIT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS tblAssetGroupLink (
    AssetID INT NOT NULL,
    AssetGroupID INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS tsysreports (
    Reportquery NVARCHAR(300) NOT NULL PRIMARY KEY,
    Reporttitle NVARCHAR(300) NOT NULL,
    Sendmail BIT NULL
);

CREATE TABLE IF NOT EXISTS tblO365Organization (
    TenantId NVARCHAR(36) NOT NULL PRIMARY KEY,
    Displayname NVARCHAR(300) NOT NULL
);

CREATE TABLE IF NOT EXISTS tblExchangeServer (
    AssetID INT NOT NULL PRIMARY KEY
);

-- The link with the cloud site: at most one row.
CREATE TABLE IF NOT EXISTS tsysCloudConfiguration (
    Status INT NOT NULL DEFAULT 0,
    FeedbackMessage NVARCHAR(4000) NULL,
    SiteName NVARCHAR(150) NULL,
    InstallationName NVARCHAR(150) NULL,
    SyncServer NVARCHAR(150) NULL,
    SyncServerStatus BIT NOT NULL DEFAULT 0,
    SyncStatus INT NOT NULL DEFAULT 0
);

-- The user's dashboard tabs.
CREATE TABLE IF NOT EXISTS tsysWebTabs (
    tabid INTEGER PRIMARY KEY AUTOINCREMENT,
    userid INT NOT NULL,
    tabname NVARCHAR(150) NOT NULL,
    taborder INT NOT NULL DEFAULT 0
);

-- The dashboard's widgets (user controls at their virtual path), the widgets placed on each tab
-- (Default.aspx?tabid=) in their order, and each placed widget's settings.
CREATE TABLE IF NOT EXISTS tsysWidgets (
    WidgetID INTEGER PRIMARY KEY,
    WidgetName NVARCHAR(150) NOT NULL,
    Control NVARCHAR(300) NOT NULL
);
INSERT OR IGNORE INTO tsysWidgets (WidgetID, WidgetName, Control) VALUES
    (1, 'Chart', 'Controls/chart.ascx'), (2, 'Virtualization overview', 'Widgets/vCenterOverview.ascx'),
    (3, 'News', 'Controls/ralvorixnews.ascx'), (4, 'Azure AD user departments', 'Widgets/AzureAdUserDepartments.ascx');
CREATE TABLE IF NOT EXISTS tsysWebTabControls (
    tabcontrolid INTEGER PRIMARY KEY AUTOINCREMENT,
    tabid INT NOT NULL,
    WidgetID INT NOT NULL,
    roworder INT NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS tsysWebControlSettings (
    tabcontrolid INT NOT NULL,
    setting NVARCHAR(100) NOT NULL,
    value NVARCHAR(4000) NULL,
    PRIMARY KEY (tabcontrolid, setting)
);

-- The installation's own notifications of the top bar (Category, Criticality: LS.Enums.Notification).

-- Helpdesk: settings (one row), shortcuts, tickets (agentid NULL: unassigned) and their history,
-- the history each agent has checked, events with their reminders, last viewed tickets, ticket tabs,
-- custom fields.
CREATE TABLE IF NOT EXISTS htblsettings (
    disablehelpdesk BIT NOT NULL DEFAULT 0,
    shortcuts BIT NOT NULL DEFAULT 0,
    kbenabled BIT NOT NULL DEFAULT 0,
    kbagentonly BIT NOT NULL DEFAULT 0
);
INSERT INTO htblsettings (disablehelpdesk) SELECT 0 WHERE NOT EXISTS (SELECT 1 FROM htblsettings);

CREATE TABLE IF NOT EXISTS htblshortcuts (
    ShortcutID INT NOT NULL PRIMARY KEY,
    Code NVARCHAR(10) NOT NULL
);

CREATE TABLE IF NOT EXISTS htbltickettypes (
    tickettypeid INTEGER PRIMARY KEY AUTOINCREMENT,
    typename NVARCHAR(150) NOT NULL,
    color NVARCHAR(20) NULL,
    icon NVARCHAR(150) NULL
);

CREATE TABLE IF NOT EXISTS htblpriorities (
    priority INTEGER PRIMARY KEY,
    name NVARCHAR(150) NOT NULL,
    color NVARCHAR(20) NULL
);

CREATE TABLE IF NOT EXISTS htblticket (
    ticketid INTEGER PRIMARY KEY AUTOINCREMENT,
    subject NVARCHAR(500) NOT NULL,
    date DATETIME NOT NULL,
    tickettypeid INT NULL,
    priority INT NULL,
    agentid INT NULL
);

CREATE TABLE IF NOT EXISTS htblevents (
    eventid INTEGER PRIMARY KEY AUTOINCREMENT,
    title NVARCHAR(300) NOT NULL,
    start DATETIME NOT NULL,
    isallday BIT NOT NULL DEFAULT 0,
    isrepeating BIT NOT NULL DEFAULT 0,
    summary NVARCHAR(300) NULL
);

-- A notice about an event for a user (infotype: LS.Enums.EventInfoType, 0 = reminder).

CREATE TABLE IF NOT EXISTS htbllastviewed (
    userid INT NOT NULL,
    ticketid INT NOT NULL,
    viewed DATETIME NOT NULL
);

CREATE TABLE IF NOT EXISTS htbltickettabs (
    tabid INTEGER PRIMARY KEY AUTOINCREMENT,
    userid INT NOT NULL,
    filterid INT NOT NULL DEFAULT 0,
    title NVARCHAR(150) NOT NULL
);

CREATE TABLE IF NOT EXISTS htblcustomfields (
    hdcustomfieldid INTEGER PRIMARY KEY AUTOINCREMENT,
    tickettypeid INT NOT NULL,
    name NVARCHAR(150) NOT NULL,
    required BIT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS htblticketcustomfield (
    ticketid INT NOT NULL,
    hdcustomfieldid INT NOT NULL,
    data NVARCHAR(4000) NULL
);

-- The asset pages (asset master, scan times, location and map, asset list, OIDs, OT bus configurations).
-- Scan issues of an asset (the master's ErrorCount, the asset list's scanning-issues flag).
CREATE TABLE IF NOT EXISTS tblAssetScanErrors (ErrorID INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, ErrorText NVARCHAR(4000) NULL, Lastchanged DATETIME NULL, ErrorType INT NOT NULL DEFAULT 0);
-- Scan items: how often each is scanned (Mode: ScanItemMode) and when each was last scanned per asset.
CREATE TABLE IF NOT EXISTS tsysWaittime (CFGcode INTEGER PRIMARY KEY, CFGname NVARCHAR(150) NOT NULL, Waitdays INT NOT NULL DEFAULT 0, Mode INT NOT NULL DEFAULT 0, Trackchanges BIT NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS TsysLastscan (AssetID INT NOT NULL, CFGcode INT NOT NULL, lasttime DATETIME NULL, Scantime FLOAT NULL);
-- Where an asset sits on a location's map (per relation with the location): "left;top" in px, "-1;-1" while not placed.
CREATE TABLE IF NOT EXISTS tblAssetMapPositions (RelationID INT NOT NULL PRIMARY KEY, Position NVARCHAR(50) NOT NULL);
-- SNMP OIDs read from an asset.
CREATE TABLE IF NOT EXISTS tblSNMPOids (Id INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, Oid NVARCHAR(300) NOT NULL, Name NVARCHAR(300) NULL, Value NVARCHAR(4000) NULL, Lastchanged DATETIME NULL);
-- OT modules, their bus configurations (Type: BusType) and extended information.
CREATE TABLE IF NOT EXISTS tblOTBusConfig (Id INTEGER PRIMARY KEY AUTOINCREMENT, ModuleId INT NOT NULL, [Index] INT NOT NULL DEFAULT 0, Name NVARCHAR(300) NULL, MaxSize INT NOT NULL DEFAULT 0, [Type] INT NOT NULL DEFAULT 0, ModuleStartIndex INT NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS tblOTModule (Id INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NULL, BusConfigId INT NULL, Name NVARCHAR(300) NULL, ComponentType NVARCHAR(150) NULL, Route NVARCHAR(300) NULL, PositionInBusConfig INT NOT NULL DEFAULT 0, SerialNumber NVARCHAR(150) NULL, Model NVARCHAR(150) NULL, PartNumber NVARCHAR(150) NULL, Manufacturer NVARCHAR(150) NULL, Mac NVARCHAR(100) NULL, Firmware NVARCHAR(150) NULL, Width INT NOT NULL DEFAULT 1);
CREATE TABLE IF NOT EXISTS tblOTModuleExtendedInformation (Id INTEGER PRIMARY KEY AUTOINCREMENT, ModuleId INT NOT NULL, [Key] NVARCHAR(300) NOT NULL, [Value] NVARCHAR(4000) NULL);
-- The asset list: custom field definitions, scanning credentials per asset type, the names it reads.
CREATE TABLE IF NOT EXISTS tblfields (Name NVARCHAR(50) NOT NULL PRIMARY KEY, DisplayName NVARCHAR(150) NULL, Type INT NOT NULL DEFAULT 0, [Values] NVARCHAR(4000) NULL);
CREATE TABLE IF NOT EXISTS Custom (Custom1 NVARCHAR(50) NULL, Custom2 NVARCHAR(50) NULL, Custom3 NVARCHAR(50) NULL, Custom4 NVARCHAR(50) NULL, Custom5 NVARCHAR(50) NULL, Custom6 NVARCHAR(50) NULL, Custom7 NVARCHAR(50) NULL, Custom8 NVARCHAR(50) NULL, Custom9 NVARCHAR(50) NULL, Custom10 NVARCHAR(50) NULL, Custom11 NVARCHAR(50) NULL, Custom12 NVARCHAR(50) NULL, Custom13 NVARCHAR(50) NULL, Custom14 NVARCHAR(50) NULL, Custom15 NVARCHAR(50) NULL, Custom16 NVARCHAR(50) NULL, Custom17 NVARCHAR(50) NULL, Custom18 NVARCHAR(50) NULL, Custom19 NVARCHAR(50) NULL, Custom20 NVARCHAR(50) NULL);
-- Web console users limited to some asset groups (User.CurrentControlPrincipal.FilteredRights).
CREATE TABLE IF NOT EXISTS tsysWebUserAssetGroups (UserId INT NOT NULL, AssetGroupID INT NOT NULL);
CREATE TABLE IF NOT EXISTS ScanningCredentials (CredentialID INTEGER PRIMARY KEY AUTOINCREMENT, AssetType INT NOT NULL, CredentialName NVARCHAR(150) NULL);
CREATE VIEW IF NOT EXISTS Assets AS SELECT tblAssets.AssetID, tblAssets.AssetName AS Assetname, tblAssets.Scanned AS scanned, (SELECT COUNT(1) FROM tblAssetScanErrors WHERE tblAssetScanErrors.AssetID = tblAssets.AssetID) AS scanningissues, tblAssetGroupLink.AssetGroupID AS assetgroup FROM tblAssets LEFT JOIN tblAssetGroupLink ON tblAssetGroupLink.AssetID = tblAssets.AssetID;
CREATE VIEW IF NOT EXISTS tblAssettypes AS SELECT AssetType AS Type, AssetTypename AS TypeName FROM tsysAssetTypes;
CREATE VIEW IF NOT EXISTS assetsextsccm AS SELECT AssetId FROM tblSccmAsset;
CREATE VIEW IF NOT EXISTS tblassetstates AS SELECT State, Statename FROM tblState;
-- When systems that scan assets indirectly last reached an asset (ScannedById: LS.Enums.ScannedBy).
CREATE TABLE IF NOT EXISTS tblIndirectScans (AssetID INT NOT NULL, ScannedById INT NOT NULL, Lastscan DATETIME NULL);
-- Information blocks that a web console user has dismissed.
CREATE TABLE IF NOT EXISTS tsysDismissedInfoBlocks (UserId INT NOT NULL, InfoBlockId INT NOT NULL);


INSERT OR IGNORE INTO tsysWaittime (CFGcode, CFGname, Waitdays, Mode, Trackchanges) VALUES
    (101, 'COMPSYSPROD', 0, 0, 0), (102, 'COMPSYSTEM', 0, 0, 0), (103, 'REGISTRY', 0, 0, 1), (104, 'SOFTWARE', 0, 0, 1),
    (105, 'SOFTWAREMSSTOREAPPS', 0, 0, 1), (106, 'SERIALNUMBER', 0, 0, 0), (107, 'FILEVERSIONS', 0, 0, 0), (108, 'MAPPEDDRIVES', 0, 0, 0),
    (109, 'EVENTLOG', 0, 0, 0), (110, 'UPTIME', 0, 0, 0), (111, 'MONITOR', 0, 0, 0), (112, 'IEACTIVEX', 0, 0, 0),
    (113, 'IEEXTENSIONS', 0, 0, 0), (114, 'IEBARS', 0, 0, 0), (115, 'IEBHO', 0, 0, 0), (140, 'HYPERV', 0, 0, 0);

-- The scanning credentials (CredType 0: Windows).
CREATE TABLE IF NOT EXISTS tsysCredentials (
    CredID INTEGER PRIMARY KEY AUTOINCREMENT,
    CredName NVARCHAR(150) NOT NULL,
    Username NVARCHAR(300) NOT NULL,
    Password NVARCHAR(300) NULL,
    CredType INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS tsysIPExclude (
    IPExcludeID INTEGER PRIMARY KEY AUTOINCREMENT,
    IPAddress NVARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS tsysASDomains (
    Domain NVARCHAR(150) NOT NULL PRIMARY KEY,
    NetBiosName NVARCHAR(150) NOT NULL
);

-- What is read on every Windows asset: registry values, file versions, licence keys (Serialtype
-- 1 binary product id, 2 encoded 24-digit string, 3 plain string).
CREATE TABLE IF NOT EXISTS tsysRegistry (
    RegistryID INTEGER PRIMARY KEY AUTOINCREMENT,
    Rootkey NVARCHAR(50) NOT NULL,
    Regpath NVARCHAR(500) NOT NULL,
    Regvalue NVARCHAR(300) NULL
);

CREATE TABLE IF NOT EXISTS tsysFiles (
    FileID INTEGER PRIMARY KEY AUTOINCREMENT,
    FilePath NVARCHAR(500) NOT NULL
);

CREATE TABLE IF NOT EXISTS tsysSerials (
    SerialID INTEGER PRIMARY KEY AUTOINCREMENT,
    Product NVARCHAR(300) NOT NULL,
    Registry NVARCHAR(500) NOT NULL,
    Registryvalue NVARCHAR(300) NOT NULL,
    Serialtype INT NOT NULL DEFAULT 3,
    Variations BIT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS tblFeatureUni (
    featureUniID INTEGER PRIMARY KEY AUTOINCREMENT,
    featureName NVARCHAR(300) NOT NULL
);

CREATE TABLE IF NOT EXISTS tblFeature (
    FeatureID INTEGER PRIMARY KEY AUTOINCREMENT,
    AssetID INT NOT NULL,
    featureUniID INT NOT NULL
);

CREATE TABLE IF NOT EXISTS tblSerialnumber (
    SerialnumberID INTEGER PRIMARY KEY AUTOINCREMENT,
    AssetID INT NOT NULL,
    Product NVARCHAR(400) NULL,
    ProductID NVARCHAR(100) NULL,
    ProductKey NVARCHAR(100) NULL,
    Lastchanged DATETIME NULL
);

CREATE TABLE IF NOT EXISTS tblRegistry (
    RegistryID INTEGER PRIMARY KEY AUTOINCREMENT,
    AssetID INT NOT NULL,
    Regkey NVARCHAR(500) NULL,
    Valuename NVARCHAR(300) NULL,
    Value NVARCHAR(4000) NULL,
    Lastchanged DATETIME NULL
);

CREATE TABLE IF NOT EXISTS tblFileVersions (
    FileVersionID INTEGER PRIMARY KEY AUTOINCREMENT,
    AssetID INT NOT NULL,
    FilePathfull NVARCHAR(500) NULL,
    Found BIT NOT NULL DEFAULT 0,
    FileVersion NVARCHAR(100) NULL,
    CompanyName NVARCHAR(300) NULL,
    Filesize BIGINT NULL,
    CreationDate DATETIME NULL,
    LastAccessed DATETIME NULL,
    LastModified DATETIME NULL,
    Lastchanged DATETIME NULL
);

CREATE TABLE IF NOT EXISTS tblMappedDrives (
    MappedDriveID INTEGER PRIMARY KEY AUTOINCREMENT,
    AssetID INT NOT NULL,
    Driveletter NVARCHAR(10) NULL,
    Username NVARCHAR(300) NULL,
    RemotePath NVARCHAR(500) NULL,
    Lastchanged DATETIME NULL
);

CREATE TABLE IF NOT EXISTS tblIEActiveX (
    IEActiveXID INTEGER PRIMARY KEY AUTOINCREMENT,
    AssetID INT NOT NULL,
    Control NVARCHAR(300) NULL,
    Codebase NVARCHAR(500) NULL,
    INF NVARCHAR(500) NULL,
    OSD NVARCHAR(500) NULL,
    Lastchanged DATETIME NULL
);

CREATE TABLE IF NOT EXISTS tblIEExtensions (
    IEExtensionID INTEGER PRIMARY KEY AUTOINCREMENT,
    AssetID INT NOT NULL,
    Control NVARCHAR(300) NULL,
    Buttontext NVARCHAR(300) NULL,
    CLSID NVARCHAR(100) NULL,
    Exec NVARCHAR(500) NULL,
    Menutext NVARCHAR(300) NULL,
    Lastchanged DATETIME NULL
);

CREATE TABLE IF NOT EXISTS tblIEBars (
    IEBarID INTEGER PRIMARY KEY AUTOINCREMENT,
    AssetID INT NOT NULL,
    Control NVARCHAR(300) NULL,
    Lastchanged DATETIME NULL
);

CREATE TABLE IF NOT EXISTS tblIEBHO (
    IEBHOID INTEGER PRIMARY KEY AUTOINCREMENT,
    AssetID INT NOT NULL,
    Control NVARCHAR(300) NULL,
    Lastchanged DATETIME NULL
);

-- Deployment: packages with their steps, schedules (RepeatInterval in minutes, 0: once) with their
-- assets (Status 0 waiting, 1 queued, 2 done) and the deployment log.
CREATE TABLE IF NOT EXISTS tsysPackages (PackageID INTEGER PRIMARY KEY AUTOINCREMENT, PackageName NVARCHAR(300) NOT NULL, SharePath NVARCHAR(500) NOT NULL, Timeout INT NOT NULL DEFAULT 600, Rescan BIT NOT NULL DEFAULT 0, ShutDown INT NOT NULL DEFAULT 0, ShutDownTime INT NOT NULL DEFAULT 0, RunMode INT NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS tsysPackageSteps (PackageID INT NOT NULL, StepNr INT NOT NULL, Command NVARCHAR(4000) NULL);
CREATE TABLE IF NOT EXISTS tsysPackageSchedule (PackageScheduleID INTEGER PRIMARY KEY AUTOINCREMENT, PackageID INT NOT NULL, ScheduleName NVARCHAR(300) NOT NULL, Servername NVARCHAR(150) NOT NULL, NextRun DATETIME NOT NULL, RepeatInterval INT NOT NULL DEFAULT 0, Enabled BIT NOT NULL DEFAULT 1, Executor NVARCHAR(150) NULL, Username NVARCHAR(300) NULL, Password NVARCHAR(300) NULL, IsVisible BIT NOT NULL DEFAULT 1, LastRun DATETIME NULL);
CREATE TABLE IF NOT EXISTS tsysPackageScheduleAssets (PackageScheduleID INT NOT NULL, AssetID INT NOT NULL, Status INT NOT NULL DEFAULT 0, Guid NVARCHAR(36) NULL, Ended DATETIME NULL);
CREATE TABLE IF NOT EXISTS tsysPackageLogs (PackageLogID INTEGER PRIMARY KEY AUTOINCREMENT, PackageID INT NOT NULL, PackageScheduleID INT NULL, AssetID INT NOT NULL, TypeID INT NOT NULL DEFAULT 1, Servername NVARCHAR(150) NULL, Ipaddress NVARCHAR(100) NULL, Guid NVARCHAR(36) NULL, Version NVARCHAR(100) NULL, Success BIT NOT NULL DEFAULT 0, Errorcode INT NOT NULL DEFAULT 0, LastStepID NVARCHAR(100) NULL, Errormessage NVARCHAR(4000) NULL, IsVisible BIT NOT NULL DEFAULT 1, Executor NVARCHAR(150) NULL, ScheduleName NVARCHAR(300) NULL, Destination NVARCHAR(300) NULL, RunMode INT NOT NULL DEFAULT 0, Added DATETIME NOT NULL);

-- The push and agent scan import (PushScanner): the sections of a Windows scan file that it writes
-- (columns named after the file's values), their unique tables, and its settings.
CREATE TABLE IF NOT EXISTS tblOperatingsystem (OSID INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, Caption NVARCHAR(300) NULL, Version NVARCHAR(100) NULL, Lastchanged DATETIME NULL);
CREATE TABLE IF NOT EXISTS tblComputerSystemProduct (ID INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, IdentifyingNumber NVARCHAR(300) NULL, Version NVARCHAR(300) NULL, Lastchanged DATETIME NULL);
CREATE TABLE IF NOT EXISTS tblPROCESSOR (ProcessorID INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, Name NVARCHAR(300) NULL, NumberOfCores INT NULL, Lastchanged DATETIME NULL);
CREATE TABLE IF NOT EXISTS tblServices (ServiceID INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, ServiceuniqueID INT NOT NULL, StateID INT NULL, StartID INT NULL, Started BIT NULL, Lastchanged DATETIME NULL);
CREATE TABLE IF NOT EXISTS tblServicesUni (ServiceuniqueID INTEGER PRIMARY KEY AUTOINCREMENT, Caption NVARCHAR(300) NULL, Name NVARCHAR(300) NULL, Pathname NVARCHAR(1000) NULL, Startname NVARCHAR(300) NULL, Hash NVARCHAR(40) NULL);
CREATE TABLE IF NOT EXISTS tblntlogfile (LogfileID INTEGER PRIMARY KEY AUTOINCREMENT, Logfile NVARCHAR(300) NOT NULL);
CREATE TABLE IF NOT EXISTS tblntlogsource (SourcenameID INTEGER PRIMARY KEY AUTOINCREMENT, Sourcename NVARCHAR(300) NOT NULL);
CREATE TABLE IF NOT EXISTS tblntloguser (LoguserID INTEGER PRIMARY KEY AUTOINCREMENT, Loguser NVARCHAR(300) NOT NULL);
CREATE TABLE IF NOT EXISTS tblMonitor (MonitorID INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, MonitorModel NVARCHAR(300) NULL, SerialNumber NVARCHAR(300) NULL, MonitorManufacturer NVARCHAR(300) NULL, PNPDeviceID NVARCHAR(300) NULL, ManufacturedDate DATETIME NULL, Lastchanged DATETIME NULL);
CREATE TABLE IF NOT EXISTS tblSqlServers (Id INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, Name NVARCHAR(300) NULL, Version NVARCHAR(100) NULL, Edition NVARCHAR(300) NULL, SpLevel INT NULL, Lastchanged DATETIME NULL);
CREATE TABLE IF NOT EXISTS tblCertificates (Id INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, Thumbprint NVARCHAR(100) NULL, Subject NVARCHAR(1000) NULL, Issuer NVARCHAR(1000) NULL, FriendlyName NVARCHAR(300) NULL, NotBefore DATETIME NULL, NotAfter DATETIME NULL);
CREATE TABLE IF NOT EXISTS tblWindowsDrivers (Id INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INT NOT NULL, Type NVARCHAR(50) NOT NULL, Name NVARCHAR(300) NULL, Version NVARCHAR(100) NULL, Provider NVARCHAR(300) NULL);
CREATE TABLE IF NOT EXISTS tsysOS (OScode NVARCHAR(100) NOT NULL PRIMARY KEY);
CREATE TABLE IF NOT EXISTS tsysDoNotScan (DoNotScanID INTEGER PRIMARY KEY AUTOINCREMENT, Name NVARCHAR(300) NOT NULL);
CREATE TABLE IF NOT EXISTS tsysDomainExclude (DomainExcludeID INTEGER PRIMARY KEY AUTOINCREMENT, Domain NVARCHAR(300) NOT NULL);
CREATE TABLE IF NOT EXISTS tsysIgnoreEvents (Eventcode INT NOT NULL, Sourcename NVARCHAR(300) NULL);
CREATE TABLE IF NOT EXISTS tsysMailConfig (Id INTEGER PRIMARY KEY AUTOINCREMENT, SendEventAlerts BIT NULL);

-- An asset's rows in its own detail tables go with its tblAssets row, as SQL Server's cascading
-- foreign keys take them (the cleanup deletes only the tblAssets row). Not here: the rows with ids of
-- their own that the cleanup keeps or removes itself (SCCM, cloud, VMware host and vCenter, Hyper-V, cluster).
CREATE TRIGGER IF NOT EXISTS tblAssets_DeleteDetails AFTER DELETE ON tblAssets
BEGIN
    DELETE FROM tblADComputers WHERE AssetID = OLD.AssetID;
    DELETE FROM tblAssetChangeLog WHERE AssetID = OLD.AssetID;
    DELETE FROM tblAssetCustom WHERE AssetID = OLD.AssetID;
    DELETE FROM tblAssetGroupLink WHERE AssetID = OLD.AssetID;
    DELETE FROM tblAssetMacAddress WHERE AssetId = OLD.AssetID;
    DELETE FROM tblAssetScanErrors WHERE AssetID = OLD.AssetID;
    DELETE FROM tblAssetScannedCredentials WHERE AssetID = OLD.AssetID;
    DELETE FROM tblAssetUserRelations WHERE AssetID = OLD.AssetID;
    DELETE FROM tblAutorunhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblBaseBoardhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblBatteryhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblBIOShist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblBootConfigurationhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblBushist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblCDROMDrivehist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblCertificates WHERE AssetID = OLD.AssetID;
    DELETE FROM tblCodecFilehist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblCOMApplicationhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblComponentCategoryhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblComputersystem WHERE AssetID = OLD.AssetID;
    DELETE FROM tblComputersystemhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblComputerSystemProduct WHERE AssetID = OLD.AssetID;
    DELETE FROM tblComputerSystemProducthist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblConfigLog WHERE AssetID = OLD.AssetID;
    DELETE FROM tblCPlogoninfo WHERE AssetID = OLD.AssetID;
    DELETE FROM tblDCOMApplicationhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblDesktopMonitorhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblDiskPartitionhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblDisplayConfigurationhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblDisplayControllerConfigurationhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblDnsSdInfo WHERE AssetID = OLD.AssetID;
    DELETE FROM tblExchangeServer WHERE AssetID = OLD.AssetID;
    DELETE FROM tblExtendedDisplay WHERE AssetID = OLD.AssetID;
    DELETE FROM tblFeature WHERE AssetID = OLD.AssetID;
    DELETE FROM tblFileVersions WHERE AssetID = OLD.AssetID;
    DELETE FROM tblFloppyhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblGroupshist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblIDEControllerhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblIEActiveX WHERE AssetID = OLD.AssetID;
    DELETE FROM tblIEActiveXhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblIEBars WHERE AssetID = OLD.AssetID;
    DELETE FROM tblIEBarshist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblIEBHO WHERE AssetID = OLD.AssetID;
    DELETE FROM tblIEBHOhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblIEExtensions WHERE AssetID = OLD.AssetID;
    DELETE FROM tblIEExtensionshist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblIndirectScans WHERE AssetID = OLD.AssetID;
    DELETE FROM tblInfraredDevicehist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblKeyboardhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblLapsCredential WHERE AssetID = OLD.AssetID;
    DELETE FROM tblLinuxSystem WHERE AssetId = OLD.AssetID;
    DELETE FROM tblLinuxUserLogon WHERE AssetID = OLD.AssetID;
    DELETE FROM tblMacApplications WHERE AssetID = OLD.AssetID;
    DELETE FROM tblMacOSInfo WHERE AssetId = OLD.AssetID;
    DELETE FROM tblMappedDrives WHERE AssetID = OLD.AssetID;
    DELETE FROM tblMonitor WHERE AssetID = OLD.AssetID;
    DELETE FROM tblmonitorhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblNetworkClienthist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblNetworkhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblntlog WHERE AssetID = OLD.AssetID;
    DELETE FROM tblOnBoardDevicehist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblOperatingsystem WHERE AssetID = OLD.AssetID;
    DELETE FROM tblOperatingsystemhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblOSRecoveryConfigurationhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblOTModule WHERE AssetID = OLD.AssetID;
    DELETE FROM tblPageFilehist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblParallelPorthist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblPCMCIAControllerhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblPerformanceCountersScan WHERE AssetId = OLD.AssetID;
    DELETE FROM tblPhysicalMemoryArrayhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblPhysicalMemoryhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblPointingDevicehist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblPortableBatteryhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblPortConnectorhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblPOTSModemhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblPrintershist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblPROCESSOR WHERE AssetID = OLD.AssetID;
    DELETE FROM tblPROCESSORhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblQuickFixEngineeringhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblRegistry WHERE AssetID = OLD.AssetID;
    DELETE FROM tblScanHistory WHERE AssetID = OLD.AssetID;
    DELETE FROM tblScsicontrollerhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblSerialnumber WHERE AssetID = OLD.AssetID;
    DELETE FROM tblSerialPorthist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblServices WHERE AssetID = OLD.AssetID;
    DELETE FROM tblShareshist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblSnmpInfo WHERE AssetID = OLD.AssetID;
    DELETE FROM tblSNMPOids WHERE AssetID = OLD.AssetID;
    DELETE FROM tblSoftware WHERE AssetID = OLD.AssetID;
    DELETE FROM tblSoftwareHist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblSoundDevicehist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblSqlServers WHERE AssetID = OLD.AssetID;
    DELETE FROM tblSystemEnclosurehist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblTapeDrivehist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblUptime WHERE AssetID = OLD.AssetID;
    DELETE FROM tblUSBControllerhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblUsersInGrouphist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblVideoControllerhist WHERE AssetID = OLD.AssetID;
    DELETE FROM tblVmwareGuest WHERE AssetID = OLD.AssetID;
    DELETE FROM tblWindowsDrivers WHERE AssetID = OLD.AssetID;
    DELETE FROM tblAssetRelations WHERE OLD.AssetID IN (ParentAssetID, ChildAssetID);
END;
