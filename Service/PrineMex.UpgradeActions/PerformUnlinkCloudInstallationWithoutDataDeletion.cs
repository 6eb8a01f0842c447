/*
 * Runs as an upgrade action that unlinks this scan server's cloud installation when the server has
 * a cloud configuration, logging the source and target versions before and after. The three
 * collaborators come in through the constructor. The cloud manager decides whether there is
 * anything to unlink, and the unlinking manager performs it.
 */
using System;
using PrineMex.BL;
using PrineMex.LECServiceAgent.Interfaces.IBL;
using PrineMex.Logging;

namespace PrineMex.UpgradeActions
{
    using static LogSection;
    using static LogLevel;
    using static global::PrineMex.Logging.LoggingType;

    public class PerformUnlinkCloudInstallationWithoutDataDeletion : IPerformUnlinkCloudInstallationWithoutDataDeletion, IUpgradeAction
    {
        private readonly ICloudApiManager cloudApiManager;
        private readonly ICloudUnlinkingManager cloudUnlinkingManager;
        private readonly IScanConfig scanConfig;

        /// <summary>
        /// Each dependency is required, and a null throws ArgumentNullException at construction, so
        /// Execute uses the fields without checks.
        /// </summary>
        public PerformUnlinkCloudInstallationWithoutDataDeletion(ICloudApiManager cloudApiManager, ICloudUnlinkingManager cloudUnlinkingManager, IScanConfig scanConfig)
        {
            this.cloudApiManager = cloudApiManager ?? throw new ArgumentNullException(nameof(cloudApiManager));
            this.cloudUnlinkingManager = cloudUnlinkingManager ?? throw new ArgumentNullException(nameof(cloudUnlinkingManager));
            this.scanConfig = scanConfig ?? throw new ArgumentNullException(nameof(scanConfig));
        }

        /// <summary>
        /// Unlinks only when this server has a cloud configuration. Otherwise it logs and returns
        /// without doing anything.
        /// </summary>
        public void Execute(string version)
        {
            // The configuration object itself is not used beyond this null test. The same
            // ThisServer value goes to Unlink below, so the check and the unlink target one
            // server.
            if (cloudApiManager.GetCloudConfiguration(scanConfig.ThisServer) == null)
            {
                Logger.AlwaysLogSection(CloudApi, Information, $"Upgraded from version {version} to {scanConfig.ServiceVersion} - current scan server has no active cloud configuration");
                return;
            }

            Logger.AlwaysLogSection(CloudApi, Information, $"Upgraded from version {version} to {scanConfig.ServiceVersion} with existing cloud installation - going to unlink the installation");
            // The result is only logged. A failed unlink does not throw or retry, so the upgrade
            // goes on either way.
            var unlinkStatus = cloudUnlinkingManager.Unlink(scanConfig.ThisServer);
            // Both outcomes are logged at Information level, so a failed unlink shows up in the
            // log as information rather than as an error.
            Logger.AlwaysLogSection(CloudApi, Information, unlinkStatus ? $"Unlinking after upgrade from version {version} to {scanConfig.ServiceVersion} successful." : $"Unlinking after upgrade from version {version} to {scanConfig.ServiceVersion} failed.");
        }
    }
}
