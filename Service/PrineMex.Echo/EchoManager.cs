/*
 * Handles LsAgent traffic: it parses multipart upload requests, turns scan files into stored
 * assets, and builds agent configuration. FillVariables reads the request into a RequestVariable.
 * SaveEchoFile, or ProcessEchoScan for compressed relay uploads, decodes the bytes as UTF-8 and
 * checks whether the payload looks like JSON. JSON payloads are routed to a Linux or Mac builder,
 * saved straight to the asset database, linked to an EchoAsset record, and sent to recognition.
 * Other payloads are read as Windows XML and queued in the shared push wait queue under its lock.
 * The remaining methods are thin wrappers over the echo asset and group repositories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using PrineMex.BL;
using PrineMex.BL.Echo;
using PrineMex.BL.Echo.Enums;
using PrineMex.DL;
using PrineMex.Domain;
using PrineMex.Domain.Echo;
using PrineMex.Domain.Enums;
using PrineMex.IBL;
using PrineMex.IDL.Echo;
using PrineMex.Logging;
using PrineMex.Utilities;
using Newtonsoft.Json;
using PrineMex.Utilities.Data;
using PrineMex.Utilities.HttpMultipartParser;
using PrineMex.Domain.Mac;
using PrineMex.Domain.Linux;
using PrineMex.Domain.Scanning;
using Ralvorix.Scanning;
using PrineMex.Utilities.Zipping;
using System.Diagnostics;
using PrineMex.BL.Credentials;
using PrineMex.IBL.Credentials;
using PrineMex.Recognition;
using Ralvorix.Scanning.Mac;
using Ralvorix.Scanning.Linux;
using Ralvorix.Scanning.Converters;
using PrineMex.Utilities.BaseClasses;
using Ralvorix.PassiveScanning.Domain;
using Ralvorix.EF.Toolkit;
using System.Linq.Expressions;
using Newtonsoft.Json.Converters;
using System.Configuration;
using Ralvorix.Scanning.Linux.JSON;
using SnmpSharpNet;
using Ralvorix.FeatureToggles;

namespace PrineMex.Echo
{
    /// <summary>
    /// Keeps only injected collaborators as instance state. The one piece of shared mutable state
    /// it touches is the push wait queue, which is guarded by the queue manager's lock object.
    /// </summary>
    public class EchoManager : IEchoManager
    {
        private readonly IEchoAssetRepository echoAssetRepository;
        private readonly IEchoGroupRepository echoGroupRepository;
        private readonly IEchoRelayConfigRepository echoRelayConfigRepository;
        private readonly ILsAgentConfigManager lsAgentConfigManager;
        private readonly IScanConfig scanConfig;
        private readonly IDB _db;
        private readonly IPushWaitQueueManager pushWaitQueueManager;
        private readonly IDateTimeService dateTimeService;
        private readonly IAssetFactory _assetFactory;
        private readonly IScannedCredentialsManager scannedCredentialsManager;
        private readonly IScannedAssetRecognitionManager _scannedAssetRecognitionManager;
        /// <summary>
        /// Points to the Client folder one level above the application base directory. The
        /// installer lookup and the client version read both resolve file names against it.
        /// </summary>
        public readonly string EchoClientPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Client\");

        /// <summary>
        /// Shared by every deserialization in this class. Nulls are kept, and with
        /// TypeNameHandling.None any type information in the JSON is ignored. The custom converters
        /// handle SMBIOS items, Linux SMBIOS info and Mac scan data.
        /// </summary>
        public static readonly JsonSerializerSettings JsonDeserializationSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Include,
            TypeNameHandling = TypeNameHandling.None,
            Converters = new List<JsonConverter>() { new SMBiosItemConverter(), new LinuxSMBiosInfoConverter() { },
        new MacScanningConverter()
            }
        };
        /// <summary>
        /// Installer file names that are looked up under EchoClientPath.
        /// </summary>
        public static readonly string WindowsClientName = "LsAgent-windows.exe";
        public static readonly string MacClientName = "LsAgent-osx.dmg";
        public static readonly string LinuxClientName = "LsAgent-linux-x64.run";
        /// <summary>
        /// Constructor of EchoManager
        /// </summary>
        public EchoManager(IEchoAssetRepository echoAssetRepository, IEchoGroupRepository echoGroupRepository, IEchoRelayConfigRepository echoRelayConfigRepository, ILsAgentConfigManager lsAgentConfigManager,
            IScanConfig scanConfig, IDB db, IPushWaitQueueManager pushWaitQueueManager, IDateTimeService dateTimeService,
            IAssetFactory assetFactory, IScannedCredentialsManager scannedCredentialsManager, IScannedAssetRecognitionManager scannedAssetRecognitionManager)
        {
            // Each dependency is checked here, so a missing one fails at construction instead of
            // at first use deep inside a scan.
            if (echoAssetRepository == null)
                throw new ArgumentNullException("echoAssetRepository");
            if (echoGroupRepository == null)
                throw new ArgumentNullException("echoGroupRepository");
            if (echoRelayConfigRepository == null)
                throw new ArgumentNullException("echoRelayConfigRepository");
            if (lsAgentConfigManager == null)
                throw new ArgumentNullException("lsAgentConfigManager");
            if (scanConfig == null)
                throw new ArgumentNullException("scanConfig");
            if (db == null)
                throw new ArgumentNullException("db");
            if (pushWaitQueueManager == null)
                throw new ArgumentNullException("pushWaitQueueManager");
            if (dateTimeService == null)
                throw new ArgumentNullException("dateTimeService");
            if (assetFactory == null)
                throw new ArgumentNullException("assetFactory");
            if (scannedCredentialsManager == null)
                throw new ArgumentNullException("scannedCredentialsManager");
            if (scannedAssetRecognitionManager == null)
                throw new ArgumentNullException("scannedAssetRecognitionManager");
            this.echoAssetRepository = echoAssetRepository;
            this.echoGroupRepository = echoGroupRepository;
            this.echoRelayConfigRepository = echoRelayConfigRepository;
            this.lsAgentConfigManager = lsAgentConfigManager;
            this.scanConfig = scanConfig;
            _db = db;
            this.pushWaitQueueManager = pushWaitQueueManager;
            this.dateTimeService = dateTimeService;
            _assetFactory = assetFactory;
            this.scannedCredentialsManager = scannedCredentialsManager;
            this._scannedAssetRecognitionManager = scannedAssetRecognitionManager;
        }

        /// <summary>
        /// Only the Windows family can produce an installer. Any other family, or a missing Windows
        /// file, gives an empty array rather than null. An existing file is returned compressed
        /// with ZippingUtils.
        /// </summary>
        public byte[] GetInstallerFile(global::PrineMex.BL.Echo.Enums.OperatingSystemFamily operatingSystem)
        {
            var installer = operatingSystem == global::PrineMex.BL.Echo.Enums.OperatingSystemFamily.Windows ? GetFileBytes(Path.Combine(EchoClientPath, WindowsClientName)) : null;
            if (installer != null)
                return ZippingUtils.Compress(installer);
            else
                return new byte[0];
        }

        /// <summary>
        /// Returns null when the file does not exist, and GetInstallerFile turns that null into an
        /// empty array.
        /// </summary>
        private static byte[] GetFileBytes(string path)
        {
            byte[] file = null;
            if (File.Exists(path))
                file = File.ReadAllBytes(path);
            return file;
        }

        /// <summary>
        /// Creates the folder if needed and writes the data to "&lt;assetId&gt;.lsagent.txt". With
        /// Guid.Empty the name is just "lsagent.txt", so successive keyless writes overwrite each
        /// other. Any exception is logged and gives an empty string instead of the path.
        /// </summary>
        public string WriteLsAgentScanToFile(string path, byte[] data, Guid assetId)
        {
            try
            {
                Directory.CreateDirectory(path);
                string assetIdString = assetId != Guid.Empty ? $"{assetId}." : string.Empty;
                string filePath = Path.Combine(path, assetIdString + "lsagent.txt");
                File.WriteAllBytes(filePath, data);
                return filePath;
            }
            catch (Exception ex)
            {
                Logger.LogSection(LogSection.LSAgent, LogLevel.Always, $"Could not save scan to file: {ex.Message}. LsAgent AssetKey:{assetId}", LoggingType.Standard);
                return string.Empty;
            }
        }

        /// <summary>
        /// Process and save the LsAgent scan
        /// </summary>
        public LsScanInfo SaveEchoFile(byte[] scanFile, Guid assetId, LsAgentScanSource lsAgentScanSource)
        {
            // Passes no scan date, so ScanDate keeps whatever default LsScanInfo gives it.
            return SaveEchoFile(scanFile, assetId, lsAgentScanSource, null);
        }

        /// <summary>
        /// Returns null only for null input. Otherwise it returns the info object, which the chosen
        /// route fills in further: AssetUnique and LsAgentVersion on every route, plus AssetType on
        /// the Windows route. Deserialization errors are not caught here and reach the caller.
        /// </summary>
        private LsScanInfo SaveEchoFile(byte[] scanFile, Guid assetId, LsAgentScanSource lsAgentScanSource, DateTime? scanDate)
        {
            if (scanFile == null)
                return null;
            byte[] fileBytes = scanFile;

            // When the DebugScanFile app setting is exactly "1", the raw bytes are copied to a
            // "debug" folder under the base directory before parsing. Write errors there are
            // swallowed by WriteLsAgentScanToFile.
            if (ConfigurationManager.AppSettings["DebugScanFile"] != null && ConfigurationManager.AppSettings["DebugScanFile"] == "1")
            {
                string pathBasedir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "debug");
                WriteLsAgentScanToFile(pathBasedir, fileBytes, assetId);
            }

            // The bytes are decoded as UTF-8 as they are. ProcessEchoScan decompresses first, but
            // the public overload expects data that is already plain.
            LsScanInfo echoScanInfo = new LsScanInfo
            {
                DecompressedData = System.Text.Encoding.UTF8.GetString(fileBytes),
                FromLsAgent = true,
                AgentScanSource = lsAgentScanSource,
                AssetId = assetId
            };
            if (scanDate.HasValue)
                echoScanInfo.ScanDate = scanDate.Value;

            // Detection rests only on the outer brackets. Anything else, such as an XML document,
            // takes the Windows route.
            if (IsJson(echoScanInfo.DecompressedData))
            {
                Logger.LogSection(LogSection.LSAgent, LogLevel.Always, $"Scanfile is in json format, deserializing... . LsAgent AssetKey:{echoScanInfo.AssetId}, Source: {lsAgentScanSource.GetDescription()}", LoggingType.Standard);

                ComputerScanResult computerScanResult = JsonConvert.DeserializeObject<ComputerScanResult>(echoScanInfo.DecompressedData, JsonDeserializationSettings);
                // Drops null and empty MAC entries and rebuilds the collection as a LinkedList.
                computerScanResult.MacAddresses = new LinkedList<string>(computerScanResult.MacAddresses.Where(e => !string.IsNullOrEmpty(e)).ToList());

                ScanningAsset scanningAsset;
                // Only the Linux and Mac result types produce an asset. Any other type leaves it
                // null, so SaveScanToAssetDatabase returns without saving, while the info object
                // is still returned.
                switch (computerScanResult.ScanResultType)
                {
                    case ScanResultType.Linux:
                        scanningAsset = BuildLinuxAssetAndUpdateEchoFile(computerScanResult, echoScanInfo, lsAgentScanSource);
                        break;
                    case ScanResultType.Mac:
                        scanningAsset = BuildMacAssetAndUpdateEchoFile(echoScanInfo, lsAgentScanSource);
                        break;
                    default:
                        scanningAsset = null;
                        break;
                }

                SaveScanToAssetDatabase(scanningAsset, echoScanInfo, lsAgentScanSource, computerScanResult);
            }
            else
            {
                BuildWindowsAssetAndUpdateEchoFile(echoScanInfo);
            }

            return echoScanInfo;
        }

        /// <summary>
        /// Records the agent version in LsAgentVersion and also in either the relay or the direct
        /// field, depending on the source. It then deserializes the whole payload a second time,
        /// against the schema that matches the agent generation, and maps it onto the factory-made
        /// asset.
        /// </summary>
        private ScanningAsset BuildLinuxAssetAndUpdateEchoFile(ComputerScanResult computerScanResult, LsScanInfo echoScanInfo, LsAgentScanSource lsAgentScanSource)
        {
            Logger.LogSection(LogSection.LSAgent, LogLevel.Always, $"Scanfile identified as Linux. LsAgent AssetKey:{echoScanInfo.AssetId}, Source: {lsAgentScanSource.GetDescription()}", LoggingType.Standard);

            var results = _assetFactory.Create();
            var agentVersion = computerScanResult.LsAgentVersion;
            results.LsAgentVersion = agentVersion;
            if (lsAgentScanSource == LsAgentScanSource.Relay)
            {
                results.LsAgentVersionThroughRelay = agentVersion;
            }
            else
            {
                results.LsAgentVersionDirect = agentVersion;
            }

            // Both objects are created up front. Only the one matching the schema is replaced by
            // deserialized data, and the mapper is given just that one.
            var linuxScanResult = new LinuxScanResult();
            var linuxScanResultDeprecated = new DeprecatedLinuxScanResult();

            // The check runs on the asset, which already carries the agent version assigned above.
            var isNewLinuxAgent = results.IsNewLinuxAgentWhichSupportsNewJSON();
            if (isNewLinuxAgent)
            {
                linuxScanResult = JsonConvert.DeserializeObject<LinuxScanResult>(echoScanInfo.DecompressedData, JsonDeserializationSettings);
            }
            else
            {
                linuxScanResultDeprecated = JsonConvert.DeserializeObject<DeprecatedLinuxScanResult>(echoScanInfo.DecompressedData, JsonDeserializationSettings);
            }

            results.AssetType = AssetTypes.Linux;
            results.ScanMethod = ScanMethod.LsAgent;
            results.LsAgentScanSource = lsAgentScanSource;
            results.LoginSucceeded = true;
            results.NoSsh = true;

            results = isNewLinuxAgent ?
                (ScanningAsset)LinuxScanMapper.MapLinuxScanResultToAsset(linuxScanResult, results) :
                (ScanningAsset)LinuxScanMapper.MapLinuxScanResultToAsset(linuxScanResultDeprecated, results);

            // Computed after mapping, because it reads IpAddress and Mac from the mapped asset.
            results.AssetUnique = GenerateAssetUniqueForAsset(results);
            results.AssetName = results.AssignAgentAssetName();

            // The manufacturer is filled from a MAC database lookup only when the scan reported a
            // MAC but no manufacturer.
            if (!string.IsNullOrWhiteSpace(results.Mac) && string.IsNullOrWhiteSpace(results.Manufacturer))
            {
                results.Manufacturer = LocalIpResolver.LookupMacAddressInDatabase(results.Mac, scanConfig);
            }

            return results;
        }

        /// <summary>
        /// Uses a single Mac schema and fills the same version and flag fields as the Linux route.
        /// Unlike that route, it does not call AssignAgentAssetName. The asset unique and
        /// manufacturer rules are the same as for Linux.
        /// </summary>
        private ScanningAsset BuildMacAssetAndUpdateEchoFile(LsScanInfo echoScanInfo, LsAgentScanSource lsAgentScanSource)
        {
            Logger.LogSection(LogSection.LSAgent, LogLevel.Always, $"Scanfile identified as Mac. LsAgent AssetKey:{echoScanInfo.AssetId}, Source: {lsAgentScanSource.GetDescription()}", LoggingType.Standard);

            var macObject = JsonConvert.DeserializeObject<MacScanResult>(echoScanInfo.DecompressedData, JsonDeserializationSettings);

            ScanningAsset result = _assetFactory.Create();
            result.AssetType = AssetTypes.MAC;
            result.ScanMethod = ScanMethod.LsAgent;
            result.LsAgentScanSource = lsAgentScanSource;
            result.LsAgentVersion = macObject?.LsAgentVersion;
            if (lsAgentScanSource == LsAgentScanSource.Relay)
            {
                result.LsAgentVersionThroughRelay = macObject?.LsAgentVersion;
            }
            else
            {
                result.LsAgentVersionDirect = macObject?.LsAgentVersion;
            }
            result.LoginSucceeded = true;
            result.NoSsh = true;
            result = (ScanningAsset)MacScanMapper.MapMacScanResultToAsset(macObject, result);
            result.AssetUnique = GenerateAssetUniqueForAsset(result);
            if (!string.IsNullOrWhiteSpace(result.Mac) && string.IsNullOrWhiteSpace(result.Manufacturer))
            {
                result.Manufacturer = LocalIpResolver.LookupMacAddressInDatabase(result.Mac, scanConfig);
            }

            return result;
        }

        /// <summary>
        /// The computer unique is read from the XML payload, and XmlConvert.DecodeName reverses its
        /// _xHHHH_ name escapes. AssetType is set to -1, which LinkLsAgentAsset later copies into a
        /// new EchoAsset.
        /// </summary>
        private void BuildWindowsAssetAndUpdateEchoFile(LsScanInfo echoScanInfo)
        {
            Logger.LogSection(LogSection.LSAgent, LogLevel.Always, $"Scanfile identified as Windows. LsAgent AssetKey:{echoScanInfo.AssetId}, Source: {echoScanInfo.AgentScanSource.GetDescription()}", LoggingType.Standard);
            echoScanInfo.AssetUnique = echoScanInfo.GetComputerUniqueFromXml();
            echoScanInfo.AssetUnique = System.Xml.XmlConvert.DecodeName(echoScanInfo.AssetUnique);
            echoScanInfo.AssetType = -1;
            // The version is read only when this toggle is on. Otherwise it stays null, and
            // LinkLsAgentAsset then leaves any stored version untouched.
            if (FeatureTogglesProvider.IsLsAgentGroupUpdateEnabled )
            {
                echoScanInfo.LsAgentVersion = echoScanInfo.GetLsAgentVersionFromXml();
                echoScanInfo.LsAgentVersion = System.Xml.XmlConvert.DecodeName(echoScanInfo.LsAgentVersion);
            }
            // A scan with no computer unique is not queued, but the caller still gets the info
            // object back.
            if (echoScanInfo.AssetUnique == null)
                return;

            // The duplicate check and the enqueue happen under one lock, so two uploads for the
            // same computer cannot both pass the check. The comparison ignores case, and a later
            // scan is dropped while an earlier one for that computer is still waiting.
            lock (pushWaitQueueManager.LockPushWaitQueue)
            {
                // Check if scanfile is already in queue or not
                if (pushWaitQueueManager.PushWaitQueue.Any(e => e.AssetUnique.Equals(echoScanInfo.AssetUnique, StringComparison.InvariantCultureIgnoreCase)))
                    return;

                Logger.LogSection(LogSection.LSAgent, LogLevel.Always, $"Scanfile queued. LsAgent AssetKey:{echoScanInfo.AssetId}, Source: {echoScanInfo.AgentScanSource.GetDescription()}", LoggingType.Standard);

                // Add the scanfile for processing
                pushWaitQueueManager.PushWaitQueue.Enqueue(echoScanInfo);
            }
        }

        /// <summary>
        /// Opens its own connection for the whole save. The stored asset's AssetUnique and
        /// LsAgentVersion are copied back so the returned info reflects what was saved. AssetID
        /// must parse as an int for the linking step.
        /// </summary>
        private void SaveScanToAssetDatabase(ScanningAsset scanningAsset, LsScanInfo echoScanInfo, LsAgentScanSource lsAgentScanSource, ComputerScanResult computerScanResult)
        {
            if (scanningAsset == null)
                return;

            using (IDbConnection conn = _db.NewDbConnection(scanConfig.ConnectionString, TraceContext: "SaveLinuxOrMacAsset"))
            {
                _db.OpenConn(conn);

                Logger.LogSection(LogSection.LSAgent, LogLevel.Always, $"Updating asset. LsAgent AssetKey:{echoScanInfo.AssetId}, Source: {lsAgentScanSource.GetDescription()}", LoggingType.Standard);
                var savedAsset = scanningAsset.SaveAssetInDatabase(conn, dateTimeService, false, true);

                echoScanInfo.AssetUnique = savedAsset.AssetUnique;
                echoScanInfo.LsAgentVersion = savedAsset.LsAgentVersion;

                // On-demand scans save the asset but never create or update the EchoAsset link.
                if (lsAgentScanSource != LsAgentScanSource.OnDemand)
                {
                    using (var dbContext = new DatabaseContext(conn))
                    {
                        Logger.LogSection(LogSection.LSAgent, LogLevel.Always, $"Linking echoasset to asset with id {scanningAsset.AssetID}. LsAgent AssetKey:{echoScanInfo.AssetId}, Source: {lsAgentScanSource.GetDescription()}", LoggingType.Standard);
                        LinkLsAgentAsset(echoScanInfo, int.Parse(scanningAsset.AssetID), dbContext);
                        dbContext.SaveChanges();
                    }
                }

                // Records a scanned credential under the LsAgent user, then runs recognition. Both
                // use the same open connection.
                scannedCredentialsManager.SaveCustomScannedCredential(scanningAsset, global::PrineMex.Domain.Constants.LsAgentUser, conn);
                RunRecognitionBasedOnAgentVersion(scanningAsset, conn, computerScanResult.ScanResultType);
            }
        }

        /// <summary>
        /// Linux maps to DeviceInfo and Mac to MacScan. Any other type returns before the
        /// recognition manager is touched. The steps run in order: fields are replaced from
        /// recognition, the asset is sent to recognition, and the result is saved under the chosen
        /// protocol.
        /// </summary>
        private void RunRecognitionBasedOnAgentVersion(IScanningAsset scanningAsset, IDbConnection connection, ScanResultType scanResultType)
        {
            CaptureProtocol captureProtocol;

            switch (scanResultType)
            {
                case ScanResultType.Linux:
                    captureProtocol = CaptureProtocol.DeviceInfo;
                    break;
                case ScanResultType.Mac:
                    captureProtocol = CaptureProtocol.MacScan;
                    break;
                default:
                    return;
            }

            _scannedAssetRecognitionManager.ReplaceFieldsFromRecognition(scanningAsset, null);
            _scannedAssetRecognitionManager.SendToRecognition(scanningAsset);

            scanningAsset.SaveScannedAssetRecognition(connection, captureProtocol);
        }

        public string GenerateAssetUniqueForAsset(IScanningAsset scanningAsset)
        {
            string assetUnique;
            if (!string.IsNullOrEmpty(scanningAsset.IpAddress))
            {
                assetUnique = scanningAsset.IpAddress + "\\" + (string.IsNullOrWhiteSpace(scanConfig.SiteId) ? "1" : scanConfig.SiteId);
            }
            else if (!string.IsNullOrEmpty(scanningAsset.Mac))
            {
                assetUnique = scanningAsset.Mac;
            }
            else
            {
                assetUnique = Guid.NewGuid().ToString();
            }

            return assetUnique;
        }

        /// <summary>
        /// Checks only the shape after trimming whitespace. A string like "{abc}" passes here and
        /// fails later during deserialization. A null input throws on Trim.
        /// </summary>
        public bool IsJson(string input)
        {
            input = input.Trim();
            return (input.StartsWith('{') && input.EndsWith('}')) || //For object
                   (input.StartsWith('[') && input.EndsWith(']')); //For array
        }

        /// <summary>
        /// Function that fills the variables of the RequestVariable base on the given stream
        /// </summary>
        /// <param name="inputStream">Stream which conatins the variables of the request</param>
        public RequestVariable FillVariables(Stream inputStream, string userHostAddress)
        {
            // Action starts as Undefined. A request without an action leaves it Undefined and
            // reads no other field. An action that fails to parse becomes Invalid, but the
            // remaining fields are still read.
            RequestVariable vars = new RequestVariable();
            vars.Action = RequestAction.Undefined;

            try
            {
                // Parse the multipartform
                var parser = new MultipartFormDataParser(inputStream);

                //Get multipart fields
                if (!parser.Parameters.ContainsKey(RequestParam.Action.ToString()))
                {
                    vars.Action = RequestAction.Undefined;
                    Logger.DBG(userHostAddress);
                    Logger.DBG("No action parameter found while filling variables...");
                }
                else
                {
                    var action = parser.Parameters[RequestParam.Action.ToString()].Data;
                    RequestAction act;
                    // Parsing ignores case, and as with any Enum.TryParse, a numeric string is
                    // also accepted.
                    if (Enum.TryParse(action, true, out act))
                    {
                        vars.Action = act;
                    }
                    else
                    {
                        vars.Action = RequestAction.Invalid;
                        Logger.DBG(userHostAddress);
                        Logger.DBG("Not a valid action: " + action + " while filling variables...");
                    }

                    vars.CompanyKey = GetStringFromRequest<Guid>(parser, RequestParam.CompanyKey);
                    vars.AssetKey = GetStringFromRequest<Guid>(parser, RequestParam.AssetKey);
                    vars.ClientVersion = GetStringFromRequest<string>(parser, RequestParam.ClientVersion);
                    string operatingSystemOrd = GetStringFromRequest<string>(parser, RequestParam.OperatingSystem);
                    // Defaults to Windows when the parameter is absent. Enum.Parse accepts a
                    // case-sensitive name or a number and throws on anything else. That exception
                    // is caught below, leaving the fields set before it in place.
                    vars.OperatingSystem = operatingSystemOrd != null ? (global::PrineMex.BL.Echo.Enums.OperatingSystemFamily)(System.Enum.Parse(typeof(global::PrineMex.BL.Echo.Enums.OperatingSystemFamily), operatingSystemOrd)) : global::PrineMex.BL.Echo.Enums.OperatingSystemFamily.Windows;
                    // Takes the first file part named FileData. A request without one leaves
                    // ScanFile unset.
                    if (parser.Files.FindIndex(p => p.Name == RequestFile.FileData.ToString()) >= 0)
                    {
                        vars.ScanFile = parser.Files.Find(p => p.Name == RequestFile.FileData.ToString()).Data;
                    }
                }
            }
            catch (Exception e)
            {
                // Any parse failure, such as a malformed Guid, ends up here. The partly filled
                // vars are still returned.
                Logger.LogSection(LogSection.LSAgent, LogLevel.Always, e, "Error filling LsAgent variables: " + e.Message, LoggingType.Standard);
            }
            return vars;
        }

        /// <summary>
        /// Converts one multipart field to T. A null parser or an absent field gives default(T),
        /// which is Guid.Empty for keys. Bad text throws from the Parse call, and a T outside the
        /// listed types throws InvalidCastException.
        /// </summary>
        public T GetStringFromRequest<T>(MultipartFormDataParser parser, RequestParam parameter)
        {
            if (parser != null && parser.Parameters.ContainsKey(parameter.ToString()))
            {
                String tempString = null;
                tempString = parser.Parameters[parameter.ToString()].Data;

                object result = null;
                if (typeof(T) == typeof(string))
                    result = tempString;
                else if (typeof(T) == typeof(int))
                    result = Int32.Parse(tempString);
                else if (typeof(T) == typeof(float))
                    result = Single.Parse(tempString);
                else if (typeof(T) == typeof(double))
                    result = Double.Parse(tempString);
                else if (typeof(T) == typeof(bool))
                    result = Boolean.Parse(tempString);
                else if (typeof(T) == typeof(Guid))
                    result = Guid.Parse(tempString);
                else
                    throw new InvalidCastException();
                return (T)result;
            }
            else
                return default;
        }

        /// <summary>
        /// Uses the stored group of a known agent. An unknown agent, or one whose group is
        /// Guid.Empty, gets the default group. An unknown agent is represented only in memory here
        /// and is not saved.
        /// </summary>
        public LsAgentConfig GetEchoConfig(Guid assetKey, global::PrineMex.BL.Echo.Enums.OperatingSystemFamily operatingSystem) // Get EchoGroup and LsAgentKey
        {
            using (DatabaseContext dbContext = new DatabaseContext())
            {
                EchoRelayConfig relayConfig = echoRelayConfigRepository.GetEchoRelayConfig(dbContext);
                EchoAsset lsAgentAsset = echoAssetRepository.FindById(assetKey, dbContext);
                if (lsAgentAsset == null)
                    lsAgentAsset = new EchoAsset() { Id = assetKey };

                Guid groupKey;
                if (lsAgentAsset.EchoGroupID != Guid.Empty)
                    groupKey = lsAgentAsset.EchoGroupID;
                else
                    groupKey = echoGroupRepository.GetDefaultGroupId(dbContext);
                // This fixed version is used unless the request is for Windows and the Windows
                // client file exists. In that case the file's ProductVersion is used instead.
                var clientVersion = "7.0.20.1";
                string clientPath = Path.Combine(EchoClientPath, WindowsClientName);
                if (operatingSystem == global::PrineMex.BL.Echo.Enums.OperatingSystemFamily.Windows && File.Exists(clientPath))
                    clientVersion = FileVersionInfo.GetVersionInfo(clientPath).ProductVersion;

                return lsAgentConfigManager.CreateConfig(relayConfig.AgentKey, groupKey, clientVersion);
            }
        }

        /// <summary>
        /// Entry point for relay uploads. The data is decompressed, then saved with the Relay
        /// source and the given scan date. It returns false only when the decompressed data is
        /// null.
        /// </summary>
        public bool ProcessEchoScan(byte[] scanFile, Guid assetId, DateTime scanDate)
        {
            byte[] decompressed = ZippingUtils.Decompress(scanFile);
            return SaveEchoFile(decompressed, assetId, LsAgentScanSource.Relay, scanDate) != null;
        }

        /// <summary>
        /// Returns null when the scan has no agent key. For an existing record, it replaces the
        /// version only when the incoming one is non-null and different, and it sets AssetType and
        /// AssetID only if they are unset. That can mean up to three separate saves.
        /// </summary>
        [CLSCompliant(false)]
        public EchoAsset LinkLsAgentAsset(LsScanInfo echoAssetInfo, int assetId, IDbContext dbContext)
        {
            EchoAsset result = null;

            if (echoAssetInfo.AssetId == Guid.Empty)
                return result;

            EchoAsset lsAgentAsset = GetLsAgentAsset(echoAssetInfo.AssetId, dbContext);
            if (lsAgentAsset != null)
            {
                result = lsAgentAsset;
                if (echoAssetInfo.LsAgentVersion != null && lsAgentAsset.Version != echoAssetInfo.LsAgentVersion)
                {
                    lsAgentAsset.Version = echoAssetInfo.LsAgentVersion;
                    result = echoAssetRepository.UpdateAndSave(lsAgentAsset, dbContext);
                }
                if (!lsAgentAsset.AssetType.HasValue)
                {
                    lsAgentAsset.AssetType = echoAssetInfo.AssetType;
                    result = echoAssetRepository.UpdateAndSave(lsAgentAsset, dbContext);
                }
                if (!lsAgentAsset.AssetID.HasValue)
                {
                    lsAgentAsset.AssetID = assetId;
                    result = echoAssetRepository.UpdateAndSave(lsAgentAsset, dbContext);
                }
            }
            else
            {
                // No record exists for this agent key. Any record already linked to the same
                // numeric asset is removed, and its group and creation time carry over to the new
                // record created under the new key.
                EchoAsset lsAgentInDb = echoAssetRepository.FindByAssetId(assetId, dbContext);
                Guid echoGroupId = echoGroupRepository.GetDefaultGroupId(dbContext);
                if (lsAgentInDb != null)
                {
                    echoGroupId = lsAgentInDb.EchoGroupID;
                    echoAssetRepository.RemoveAndSave(lsAgentInDb, dbContext);
                }
                // Creation time comes from the replaced record when there was one, otherwise from
                // the scan date.
                DateTime created = lsAgentInDb?.Created ?? echoAssetInfo.ScanDate;
                EchoAsset lsAgentAssetInfo = new EchoAsset()
                {
                    Id = echoAssetInfo.AssetId,
                    ComputerUnique = echoAssetInfo.AssetUnique,
                    Status = EchoAssetStatus.New,
                    AssetID = assetId,
                    LastChanged = echoAssetInfo.ScanDate,
                    AssetType = echoAssetInfo.AssetType,
                    Version = echoAssetInfo.LsAgentVersion,
                    Created = created,
                    EchoGroupID = echoGroupId
                };
                result = CreateLsAgentAsset(lsAgentAssetInfo, dbContext);
            }

            return result;
        }

        [CLSCompliant(false)]
        public EchoAsset CreateLsAgentAsset(EchoAsset lsAgentAsset, IDbContext dbContext)
        {
            return echoAssetRepository.AddAndSave(lsAgentAsset, dbContext);
        }

        [CLSCompliant(false)]
        public EchoAsset GetLsAgentAsset(Guid echoAssetId, IDbContext dbContext)
        {
            return echoAssetRepository.FindById(echoAssetId, dbContext);
        }

        /// <summary>
        /// Returns New when no record exists. A stopped group overrides the agent's own status and
        /// reports Stopped.
        /// </summary>
        [CLSCompliant(false)]
        public EchoAssetStatus GetEchoAssetStatus(Guid echoAssetId, IDbContext dbContext)
        {
            EchoAssetStatus echoAssetStatus = EchoAssetStatus.New;
            EchoAsset lsAgentAsset = GetLsAgentAsset(echoAssetId, dbContext);
            if (lsAgentAsset != null)
            {
                EchoGroup echoGroup = echoGroupRepository.FindById(lsAgentAsset.EchoGroupID, dbContext);
                if (echoGroup.Status == EchoAssetGroupStatus.Stopped)
                    echoAssetStatus = EchoAssetStatus.Stopped;
                else
                    echoAssetStatus = lsAgentAsset.Status;
            }
            return echoAssetStatus;
        }

        [CLSCompliant(false)]
        public void DeleteEchoAsset(Guid echoAssetId, IDbContext dbContext)
        {
            // Removes the record and commits at once.
            echoAssetRepository.RemoveById(echoAssetId, dbContext);
            dbContext.SaveChanges();
        }

        /// <summary>
        /// Copies only Version onto the stored record. Other fields on the argument are ignored,
        /// and an unknown Id does nothing.
        /// </summary>
        [CLSCompliant(false)]
        public void UpdateLsAgentAsset(EchoAsset lsAgentAsset, IDbContext dbContext)
        {
            EchoAsset dbAsset = echoAssetRepository.FindById(lsAgentAsset.Id, dbContext);
            if (dbAsset != null)
            {
                dbAsset.Version = lsAgentAsset.Version;
                echoAssetRepository.UpdateAndSave(dbAsset, dbContext);
            }
        }

    }
}
