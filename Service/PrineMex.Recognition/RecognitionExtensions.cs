using System.Data;
using Newtonsoft.Json;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain.Scanning;
using Ralvorix.PassiveScanning.Domain;

namespace PrineMex.Recognition;

public static class RecognitionExtensions
{
    /// <summary>
    /// Stores what a scan found about the device for recognition: the device's fingerprint row (by
    /// MAC address, tblDeviceFingerPrint) holds the scan's data as JSON and when it was taken.
    /// </summary>
    public static void SaveScannedAssetRecognition(this IScanningAsset asset, IDbConnection conn, CaptureProtocol protocol)
    {
        if (string.IsNullOrEmpty(asset.Mac))
        {
            return;
        }

        var data = JsonConvert.SerializeObject(new
        {
            Protocol = protocol.ToString(), asset.AssetType, asset.AssetName, asset.Manufacturer, asset.Model, asset.SerialNumber,
        });
        var parameters = new[]
        {
            DB.Instance.NewDBParameter("@mac", asset.Mac), DB.Instance.NewDBParameter("@data", data), DB.Instance.NewDBParameter("@now", DateTime.Now),
        };
        if (DB.Instance.ExecuteNonQuery(conn, "UPDATE tblDeviceFingerPrint SET Hua = @data, LastSeen = @now WHERE MacAddress = @mac", parameters) == 0)
        {
            DB.Instance.ExecuteNonQuery(conn, "INSERT INTO tblDeviceFingerPrint (MacAddress, Hua, LastSeen) VALUES (@mac, @data, @now)",
                parameters.Select(p => DB.Instance.NewDBParameter(p.ParameterName, p.Value)).ToArray());
        }
    }
}
