using Xunit;

namespace Tests.Service;

/// <summary>Recognition of an agent's asset (EchoManager → ScannedAssetRecognitionManager.ReplaceFieldsFromRecognition).</summary>
[Collection("ServiceDatabase")]
public class RecognitionTests
{
    [Fact]
    public async Task RecognitionFillsOnlyEmptyOrRecognitionWrittenFields()
    {
        var db = new ServiceDb();
        var port = ServiceDb.FreePort();
        var listener = await PrineMex.Service.ServiceStart.StartHttpListener(port, true, db.File + ".certs");
        var agent = Guid.NewGuid();
        try
        {
            await EchoTests.Post(port, "ScanData", agent, EchoTests.LinuxScan);
            Assert.Equal(1L, db.Exec("SELECT COUNT(1) FROM RecognitionQueue WHERE MacAddress = '00:50:56:AA:BB:01'"));

            db.Exec("INSERT INTO tblDeviceRecognition (MacAddress, Type, Brand, Model, Serial, OsName) VALUES ('00:50:56:AA:BB:01', 11, 'HP', 'ProLiant', '', 'Linux')");
            await EchoTests.Post(port, "ScanData", agent, EchoTests.LinuxScan);
            // The empty manufacturer is filled; the scanned model is kept.
            Assert.Equal("HP|KVM|SN-1", db.Exec("SELECT Manufacturer || '|' || Model || '|' || Serialnumber FROM tblAssetCustom"));
            Assert.Equal(2L, db.Exec("SELECT Source FROM tblAssetChangeLog WHERE AssetID = 1 AND Field = 5"));
            Assert.Equal("Linux", db.Exec("SELECT OScode FROM tblAssets"));

            // A field that recognition wrote follows the recognition.
            db.Exec("UPDATE tblDeviceRecognition SET Brand = 'Hewlett Packard'");
            await EchoTests.Post(port, "ScanData", agent, EchoTests.LinuxScan);
            Assert.Equal("Hewlett Packard|KVM", db.Exec("SELECT Manufacturer || '|' || Model FROM tblAssetCustom"));
        }
        finally
        {
            await listener.StopAsync();
        }
    }
}
