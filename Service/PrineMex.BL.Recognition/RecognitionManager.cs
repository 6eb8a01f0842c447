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
