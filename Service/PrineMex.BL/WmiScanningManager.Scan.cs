using System.Data;
using System.Management;
using System.Net;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain.Enums;
using PrineMex.Domain.Scanning;
using PrineMex.Logging;
using PrineMex.Utilities;

namespace PrineMex.BL;

/// <summary>The WMI sections of the Windows scan, read from the asset's cimv2 scope and written to tblAssets and tblAssetCustom.</summary>
public partial class WmiScanningManager
{
    /// <summary>The operating system: version, build, service pack, architecture and time zone.</summary>
    public void GetWindowsVersion(ScanningAsset asset, IDbConnection conn, bool fromPush)
    {
        var os = First(asset, "Select Caption, Version, BuildNumber, CSDVersion, OSArchitecture, ProductType, CurrentTimeZone from Win32_OperatingSystem");
        if (os == null)
        {
            return;
        }

        asset.OScode = Convert.ToString(os["Version"]);
        asset.OSVersion = Convert.ToString(os["Caption"]);
        asset.OSBuildNumber = Convert.ToString(os["BuildNumber"]);
        asset.WindowsServicePack = Convert.ToString(os["CSDVersion"]);
        asset.WindowsProductType = Convert.ToInt32(os["ProductType"] ?? 1);
        asset.Is64Bit = Convert.ToString(os["OSArchitecture"]).Contains("64");
        asset.Bias = Convert.ToString(os["CurrentTimeZone"]);
        asset.WindowsVersion = Utils.GetWindowsVersion(asset.OScode);
        DB.Instance.ExecuteNonQuery(conn,
            "UPDATE tblAssets SET OScode = @oscode, Version = @version, BuildNumber = @build, Lastchanged = @now WHERE AssetID = @assetId",
            DB.Instance.NewDBParameter("@oscode", asset.OScode),
            DB.Instance.NewDBParameter("@version", asset.OSVersion),
            DB.Instance.NewDBParameter("@build", asset.OSBuildNumber),
            DB.Instance.NewDBParameter("@now", DateTime.Now),
            DB.Instance.NewDBParameter("@assetId", asset.AssetIdNumeric));
    }

    /// <summary>The computer system product: serial number, model and maker (fields that were locked by hand stay).</summary>
    public void LSCompsysprod(ScanningAsset asset, string section, IDbConnection conn)
    {
        if (!asset.OkToScan(section))
        {
            return;
        }

        var scanTime = DateTime.Now;
        var product = First(asset, "Select IdentifyingNumber, Name, Vendor from Win32_ComputerSystemProduct");
        if (product != null)
        {
            asset.SerialNumber = Convert.ToString(product["IdentifyingNumber"])?.Trim();
            UpdateAssetCustom(conn, asset.AssetIdNumeric, Convert.ToString(product["Name"])?.Trim(), Convert.ToString(product["Vendor"])?.Trim(), asset.SerialNumber);
        }

        asset.UpdateLastScan(section, scanTime, conn, DB.Instance);
    }

    /// <summary>The computer system: maker, model, memory and processors.</summary>
    public void LSCompSystem(ScanningAsset asset, string section, IDbConnection conn)
    {
        if (!asset.OkToScan(section))
        {
            return;
        }

        var scanTime = DateTime.Now;
        var system = First(asset, "Select Manufacturer, Model, TotalPhysicalMemory, NumberOfProcessors from Win32_ComputerSystem");
        if (system != null)
        {
            asset.Manufacturer = Convert.ToString(system["Manufacturer"])?.Trim();
            asset.Model = Convert.ToString(system["Model"])?.Trim();
            UpdateAssetCustom(conn, asset.AssetIdNumeric, asset.Model, asset.Manufacturer, null);
            DB.Instance.ExecuteNonQuery(conn, "UPDATE tblAssets SET Memory = @memory, NrProcessors = @processors WHERE AssetID = @assetId",
                DB.Instance.NewDBParameter("@memory", Convert.ToInt64(system["TotalPhysicalMemory"] ?? 0L) / (1024 * 1024)),
                DB.Instance.NewDBParameter("@processors", Convert.ToInt32(system["NumberOfProcessors"] ?? 0)),
                DB.Instance.NewDBParameter("@assetId", asset.AssetIdNumeric));
        }

        asset.UpdateLastScan(section, scanTime, conn, DB.Instance);
    }

    /// <summary>The seconds since the last boot (tblAssets.Uptime).</summary>
    public void LSUptime(ScanningAsset asset, IDbConnection conn)
    {
        var scanTime = DateTime.Now;
        var os = First(asset, "Select LastBootUpTime from Win32_OperatingSystem");
        if (os?["LastBootUpTime"] is string lastBoot)
        {
            asset.Uptime = (int)(DateTime.Now - WmiUtils.WmiDateToDate(lastBoot)).TotalSeconds;
            DB.Instance.ExecuteNonQuery(conn, "UPDATE tblAssets SET Uptime = @uptime WHERE AssetID = @assetId",
                DB.Instance.NewDBParameter("@uptime", asset.Uptime), DB.Instance.NewDBParameter("@assetId", asset.AssetIdNumeric));
        }

        asset.UpdateLastScan("UPTIME", scanTime, conn, DB.Instance);
    }

    private static ManagementBaseObject First(ScanningAsset asset, string wql)
    {
        try
        {
            using var disposer = new ManagementObjectDisposer();
            return disposer.Get(wql, asset.WmiInfo.OmsWMI).FirstOrDefault();
        }
        catch (Exception ex)
        {
            Logger.DBG(asset, ex, "Error reading " + wql);
            return null;
        }
    }

    private static void UpdateAssetCustom(IDbConnection conn, int assetId, string model, string manufacturer, string serial) =>
        DB.Instance.ExecuteNonQuery(conn,
            @"UPDATE tblAssetCustom SET
                Model = CASE WHEN COALESCE(ModelLock, 0) = 0 AND @model IS NOT NULL THEN @model ELSE Model END,
                Manufacturer = CASE WHEN COALESCE(ManufacturerLock, 0) = 0 AND @manufacturer IS NOT NULL THEN @manufacturer ELSE Manufacturer END,
                Serialnumber = CASE WHEN COALESCE(SerialnumberLock, 0) = 0 AND @serial IS NOT NULL THEN @serial ELSE Serialnumber END,
                Lastchanged = @now
              WHERE AssetID = @assetId",
            DB.Instance.NewDBParameter("@model", model),
            DB.Instance.NewDBParameter("@manufacturer", manufacturer),
            DB.Instance.NewDBParameter("@serial", serial),
            DB.Instance.NewDBParameter("@now", DateTime.Now),
            DB.Instance.NewDBParameter("@assetId", assetId));
}

/// <summary>The computer's place in Active Directory. No domain controller is reached here (see the README).</summary>
public partial class ActiveDirectory
{
    public Task ComputerLookupAsync(ScanningAsset asset) => Task.CompletedTask;

    /// <summary>The computer's fully qualified name as DNS gives it, or an empty string.</summary>
    public string GetComputerFqdn(ScanningAsset asset, LogSection section)
    {
        try
        {
            var name = Dns.GetHostEntry(asset.AssetName).HostName;
            return name.Contains('.') ? name : string.Empty;
        }
        catch (Exception ex)
        {
            Logger.LogSection(section, LogLevel.DEBUG, asset, "No FQDN: " + ex.Message);
            return string.Empty;
        }
    }
}
