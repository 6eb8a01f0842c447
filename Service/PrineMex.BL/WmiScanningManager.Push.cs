using System.Data;
using System.Globalization;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain.Scanning;

namespace PrineMex.BL;

/// <summary>The WMI values that the push and agent scan import writes or converts.</summary>
public partial class WmiScanningManager
{
    /// <summary>The OS code joins the list of known operating systems (tsysOS) when it is new.</summary>
    public void UpdateTsysOsList(string osCode, IDbConnection conn, object context)
    {
        if (!string.IsNullOrWhiteSpace(osCode))
        {
            DB.Instance.ExecuteNonQuery(conn, "INSERT INTO tsysOS (OScode) SELECT @code WHERE NOT EXISTS (SELECT 1 FROM tsysOS WHERE OScode = @code)",
                DB.Instance.NewDBParameter("@code", osCode));
        }
    }

    /// <summary>The computer system product's serial number (unless locked).</summary>
    public void UpdateAssetCustomFromCSP(IDbConnection conn, ScanningAsset asset, DateTime scanTime) =>
        UpdateAssetCustom(conn, asset.AssetIdNumeric, null, null, asset.SerialNumber);

    /// <summary>The computer system's model and maker (unless locked).</summary>
    public void UpdateAssetCustomFromCS(IDbConnection conn, string model, string manufacturer, string assetId) =>
        UpdateAssetCustom(conn, int.TryParse(assetId, out var id) ? id : 0, model, manufacturer, null);

    /// <summary>A serial number that WMI gives as hex-encoded text, decoded when it is all printable characters.</summary>
    public string FixHexadecimalSerial(string serial)
    {
        if (string.IsNullOrEmpty(serial) || serial.Length % 2 != 0 || !serial.All(Uri.IsHexDigit))
        {
            return serial;
        }

        var text = new string(Enumerable.Range(0, serial.Length / 2).Select(i => (char)Convert.ToByte(serial.Substring(i * 2, 2), 16)).ToArray());
        return text.All(c => c >= ' ' && c < 127) ? text.Trim() : serial;
    }

    /// <summary>A hotfix's install date: a date (M/d/yyyy) or a hex FILETIME; DBNull when it is neither.</summary>
    public object GetDateFromFileTime(string value)
    {
        if (DateTime.TryParse(value, CultureInfo.GetCultureInfo("en-US"), DateTimeStyles.None, out var date))
        {
            return date;
        }

        return long.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var fileTime) && fileTime > 0
            ? DateTime.FromFileTimeUtc(fileTime)
            : DBNull.Value;
    }

    /// <summary>The uptime event type stored for a Windows event code: 1 start, 2 shutdown, 3 unexpected shutdown, 4 sleep, 5 wake.</summary>
    public static int uptimeCodeWmiToDb(ushort eventCode) => eventCode switch
    {
        6005 => 1,
        6006 => 2,
        6008 or 41 => 3,
        42 => 4,
        1 => 5,
        _ => 0,
    };

    /// <summary>The time of an unexpected shutdown from event 6008's data ("time date", with invisible marks).</summary>
    public static DateTime event6008DataToDateTime(string data)
    {
        var text = new string((data ?? string.Empty).Where(c => !char.IsControl(c) && char.GetUnicodeCategory(c) != UnicodeCategory.Format).ToArray());
        return DateTime.TryParse(text, CultureInfo.GetCultureInfo("en-US"), DateTimeStyles.None, out var date) ? date : DateTime.MinValue;
    }

    /// <summary>Security Center's product state: real-time protection is on.</summary>
    public static bool AntivirusEnabled(string productState) =>
        int.TryParse(productState, out var state) && (state & 0x1000) != 0;

    /// <summary>Security Center's product state: the signatures are up to date.</summary>
    public static bool AntivirusUpToDate(string productState) =>
        int.TryParse(productState, out var state) && (state & 0x10) == 0;
}
