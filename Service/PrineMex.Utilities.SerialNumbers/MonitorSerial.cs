namespace PrineMex.Utilities.SerialNumbers;

public static class MonitorSerialHelper
{
    /// <summary>True for the placeholder serial "1" that monitors without a serial number report.</summary>
    public static bool IsSerialNumberIs1(string serialNumber) => serialNumber?.Trim() == "1";
}

public static class MonitorSerialNumberFixes
{
    /// <summary>
    /// The monitor's serial: the reported one, else the number in the EDID serial (hex, as the
    /// push scan reads it), else empty.
    /// </summary>
    public static string FixSerial(string serialNumber, string serialHex, string keyManufacturer, string model)
    {
        if (!string.IsNullOrWhiteSpace(serialNumber))
        {
            return serialNumber.Trim();
        }

        return !string.IsNullOrWhiteSpace(serialHex) && uint.TryParse(serialHex.Trim(), System.Globalization.NumberStyles.HexNumber, null, out var number) && number != 0
            ? number.ToString()
            : string.Empty;
    }
}
