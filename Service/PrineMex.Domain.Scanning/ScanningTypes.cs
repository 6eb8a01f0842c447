using System.Management;
using PrineMex.Domain.Enums;

namespace PrineMex.Domain.Scanning;

/// <summary>A scan error of an asset, written to tblAssetScanErrors when the scan ends on it.</summary>
public class AssetError
{
    public AssetErrorType Errortype { get; set; }

    public string ErrorText { get; set; }
}

public enum AssetErrorType
{
    Normal = 0,
    Windows = 1,
    ComComputerNotReachable = 2,
    ComRpcNotAvailable = 3,
    ComCOMError = 4,
    NoHardwareInfo = 5,
    OldLsPush = 6,
}

/// <summary>When a section of an asset was last scanned (TsysLastscan) and how long that took in seconds.</summary>
public class LastScannedField
{
    public LastScannedField(DateTime lastTime, double scanTime)
    {
        LastTime = lastTime;
        ScanTime = scanTime;
    }

    public DateTime LastTime { get; }

    public double ScanTime { get; }
}

/// <summary>An asset whose push client was started by a fallback scan, waiting for its result file.</summary>
public class FallBackClass
{
    public FallBackClass(DateTime date, ScanningAsset scanningAsset, bool import)
    {
        Date = date;
        MyScanningAsset = scanningAsset;
        Import = import;
    }

    public DateTime Date { get; set; }

    public ScanningAsset MyScanningAsset { get; set; }

    public bool Import { get; set; }
}

/// <summary>The WMI connections of one asset: its cimv2 scope, its registry scope with StdRegProv, and the in-parameters of the StdRegProv methods.</summary>
public class WmiInfo : IDisposable
{
    public ConnectionOptions Options { get; set; } = new ConnectionOptions();

    public ManagementScope OmsWMI { get; set; }

    public ManagementScope OmsRegistry { get; set; }

    public ManagementClass Objregistry { get; set; }

    public ManagementBaseObject MboParamsString { get; set; }

    public ManagementBaseObject MboParamsEnumKey { get; set; }

    public ManagementBaseObject MboParamsEnumValues { get; set; }

    public ManagementBaseObject MboParamsDword { get; set; }

    public ManagementBaseObject MboParamsQword { get; set; }

    public ManagementBaseObject MboParamsMulti { get; set; }

    public ManagementBaseObject MboParamsExpanded { get; set; }

    public ManagementBaseObject MboParamsBIN { get; set; }

    public void Dispose()
    {
        foreach (var parameters in new[] { MboParamsString, MboParamsEnumKey, MboParamsEnumValues, MboParamsDword, MboParamsQword, MboParamsMulti, MboParamsExpanded, MboParamsBIN })
        {
            parameters?.Dispose();
        }

        Objregistry?.Dispose();
        MboParamsString = MboParamsEnumKey = MboParamsEnumValues = MboParamsDword = MboParamsQword = MboParamsMulti = MboParamsExpanded = MboParamsBIN = null;
        Objregistry = null;
        OmsRegistry = null;
        OmsWMI = null;
    }
}
