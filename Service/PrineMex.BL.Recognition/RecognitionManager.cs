using PrineMex.DL;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain;
using PrineMex.Domain.Recognition;
using PrineMex.IBL.Recognition;
using PrineMex.IDL.Recognition;
using PrineMex.Utilities;

namespace PrineMex.BL.Recognition;

/// <summary>
/// What device recognition knows about a MAC address (DeviceRecognition), and the MAC addresses
/// handed to it to recognise (RecognitionQueue).
/// </summary>
public class RecognitionManager : IRecognitionManager
{
    private readonly IDeviceRecognitionRepository _deviceRecognitionRepository;
    private readonly IDateTimeService _dateTimeService;

    public RecognitionManager(IDeviceRecognitionRepository deviceRecognitionRepository, IDateTimeService dateTimeService)
    {
        _deviceRecognitionRepository = deviceRecognitionRepository;
        _dateTimeService = dateTimeService;
    }

    public DeviceRecognition GetRecognizedDevice(string mac)
    {
        if (string.IsNullOrEmpty(mac))
        {
            return null;
        }

        using var context = new DatabaseContext();
        return _deviceRecognitionRepository.FindByMacAddresses(new List<string> { mac }, context).FirstOrDefault();
    }

    /// <summary>What the stored asset holds for full fingerprinting (null when there is no such asset).</summary>
    public SystemRecognitionData GetSystemRecognitionData(int assetId, Ralvorix.PassiveScanning.Domain.CaptureProtocol protocol, System.Data.IDbConnection conn)
    {
        using var table = DB.Instance.ExecuteDataset(conn,
            "SELECT a.OScode, a.Mac, c.Manufacturer, c.Model FROM tblAssets a LEFT JOIN tblAssetCustom c ON c.AssetID = a.AssetID WHERE a.AssetID = @id",
            DB.Instance.NewDBParameter("@id", assetId));
        return table.Rows.Cast<System.Data.DataRow>().Select(row => new SystemRecognitionData
        {
            AssetId = assetId,
            OScode = Utils.FixDbNull<string>(row["OScode"]),
            Mac = Utils.FixDbNull<string>(row["Mac"]),
            Manufacturer = Utils.FixDbNull<string>(row["Manufacturer"]),
            Model = Utils.FixDbNull<string>(row["Model"]),
        }).FirstOrDefault();
    }

    /// <summary>The device's data for recognition: its fingerprint row (by MAC) holds the latest data and time.</summary>
    public void UpdateDeviceData(Domain.Scanning.ScanningAsset asset, Ralvorix.PassiveScanning.Domain.CaptureProtocol protocol, string json, DatabaseContext context)
    {
        var parameters = new[]
        {
            DB.Instance.NewDBParameter("@mac", asset.Mac), DB.Instance.NewDBParameter("@data", json),
            DB.Instance.NewDBParameter("@now", _dateTimeService.GetDatabaseDateTime()),
        };
        if (DB.Instance.ExecuteNonQuery(context.Connection, "UPDATE tblDeviceFingerPrint SET Hua = @data, LastSeen = @now WHERE MacAddress = @mac", parameters) == 0)
        {
            DB.Instance.ExecuteNonQuery(context.Connection, "INSERT INTO tblDeviceFingerPrint (MacAddress, Hua, LastSeen) VALUES (@mac, @data, @now)",
                parameters.Select(p => DB.Instance.NewDBParameter(p.ParameterName, p.Value)).ToArray());
        }
    }

    public void AddAssetAsFingerPrintIfNotExists(Asset asset)
    {
        var mac = asset.AssetMacAddresses.Select(m => m.Mac).FirstOrDefault(m => !string.IsNullOrEmpty(m));
        if (mac == null)
        {
            return;
        }

        using var context = new DatabaseContext();
        DB.Instance.ExecuteNonQuery(context.Connection,
            "INSERT INTO RecognitionQueue (MacAddress, Added) SELECT @mac, @added WHERE NOT EXISTS (SELECT 1 FROM RecognitionQueue WHERE MacAddress = @mac) AND NOT EXISTS (SELECT 1 FROM tblDeviceRecognition WHERE MacAddress = @mac)",
            DB.Instance.NewDBParameter("@mac", mac), DB.Instance.NewDBParameter("@added", _dateTimeService.GetDatabaseDateTime()));
    }
}
