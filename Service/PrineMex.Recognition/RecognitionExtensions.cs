using System.Data;
using PrineMex.Domain.Scanning;
using Ralvorix.PassiveScanning.Domain;

namespace PrineMex.Recognition;

public static class RecognitionExtensions
{
    /// <summary>Stores what a scan found about the device for recognition (joined with issue 9).</summary>
    public static void SaveScannedAssetRecognition(this IScanningAsset asset, IDbConnection conn, CaptureProtocol protocol)
    {
    }
}
