using System.Collections;
using PrineMex.Config;
using PrineMex.DL.Infrastructure;
using PrineMex.Deployment;
using PrineMex.Utilities.License;

namespace PrineMex.BL;

/// <summary>The scanning configuration as the jobs and managers get it (implemented by <c>ScanConfiguration</c>).</summary>
public partial interface IScanConfig
{
    string ServiceVersion { get; }

    string ThisServer { get; }

    string SiteId { get; }

    string ConnectionString { get; }

    LicenseCache LicenseCache { get; }

    PackageDeploymentQueues PackageDeploymentQueues { get; }

    TsysAsServersCache TsysAsServersCache { get; }

    TsysConfig TsysConfig { get; }

    SqlRepository SqlRepository { get; }

    bool IsSqlServer { get; }

    object LockNTLogMessageTable { get; }

    Hashtable NTLogMessageTable { get; }

    /// <summary>The deployments started and not yet ended (counted under PackageScheduleListLock).</summary>
    int DeploymentThreads { get; set; }
}
