using System.Data;
using PrineMex.DL;
using PrineMex.Domain;
using PrineMex.Domain.Enums;
using PrineMex.Domain.Scanning;
using PrineMex.Logging;
using PrineMex.Utilities.Caching;
using PrineMex.Utilities.Data;
using Ralvorix.EF.Toolkit;

namespace PrineMex.IBL;

public partial interface IAssetManager
{
    Asset GetAssetAsNoTracking(int assetId, DatabaseContext context);

    Dictionary<int, LastScannedField> GetLastScannedTimes(int assetId, IDbContext context);

    bool IsScanNow(int assetId, int waitDays, ScanItemMode mode, LogSection section, DatabaseContext context);
}

public partial interface IAssetCustomManager
{
    AssetCustom GetAssetCustomByAssetIdAsNoTracking(int assetId, DatabaseContext context);
}

public interface ILogonManager
{
    void GetLastLogon(ScanningAsset asset, IDbConnection conn, IDB db);

    void InsertLogonUserWithLogonTime(int assetId, string ipAddress, string userDomain, string userName, DateTime logonTime, IDbConnection conn, IDB db);
}

/// <summary>Warranty look-ups of scanned computers (a cloud service: see the stand-in).</summary>
public interface IWarrantyScanning
{
    void AddAssetIfNeeded(ScanningAsset asset, IDbConnection conn);
}

public interface IAssetErrorManager
{
}

public interface IExchangeManager
{
}

public interface IScanHistory
{
}

public interface IAssetNetworkManager
{
}
