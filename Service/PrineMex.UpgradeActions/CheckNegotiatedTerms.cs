/*
 * Runs as an upgrade step and receives the version being upgraded from. If the database already
 * has negotiated terms, it sets any unset terms and turns off device recognition on all scan
 * servers. It then truncates the device-recognition and recognition-queue tables. The Entity
 * Framework context and the raw SQL truncates share one opened connection. If no negotiated terms
 * exist, nothing is changed and only the start and finish messages are logged.
 */
using System;
using System.Data;
using Ralvorix.EF.Toolkit;
using PrineMex.BL;
using PrineMex.DL.Infrastructure;
using PrineMex.IBL.Recognition;
using PrineMex.Logging;
using PrineMex.Utilities.Data;

namespace PrineMex.UpgradeActions
{
    using static global::PrineMex.Logging.LogSection;
    using static global::PrineMex.Logging.LogLevel;
    using static global::PrineMex.Logging.LoggingType;

    public class CheckNegotiatedTerms : ICheckNegotiatedTerms, IUpgradeAction
    {
        private readonly IScanConfig scanConfig;
        private readonly ISqlRepository sqlRepository;
        private readonly IDbContextFactory contextFactory;
        private readonly IDB db;
        private readonly INegotiatedTermsManager negotiatedTermsChecker;

        public CheckNegotiatedTerms(IScanConfig scanConfig, INegotiatedTermsManager negotiatedTermsChecker, ISqlRepository sqlRepository,
            IDbContextFactory contextFactory, IDB db)
        {
            // Every dependency is required, and a missing one fails at construction rather than
            // partway through an upgrade.
            this.scanConfig = scanConfig ?? throw new ArgumentNullException(nameof(scanConfig));
            this.negotiatedTermsChecker = negotiatedTermsChecker ?? throw new ArgumentNullException(nameof(negotiatedTermsChecker));
            this.sqlRepository = sqlRepository ?? throw new ArgumentNullException(nameof(sqlRepository));
            this.contextFactory = contextFactory ?? throw new ArgumentNullException(nameof(contextFactory));
            this.db = db ?? throw new ArgumentNullException(nameof(db));
        }

        /// <summary>
        /// version is the previously installed version and is used only in the log text, while the
        /// target version comes from scanConfig.
        /// </summary>
        public void Execute(string version)
        {
            Logger.AlwaysLogSection(Recognition, Information, $"Upgraded from version {version} to {scanConfig.ServiceVersion} - going to check negotiated terms");
            using (var connection = db.NewDbConnection())
            {
                // The connection is opened before it is handed to ContextManager, so the context
                // works on this same open connection that the later truncates reuse.
                connection.Open();
                using (var contextManager = new ContextManager(contextFactory, null, connection))
                {
                    if (negotiatedTermsChecker.HasNegotiatedTerms(contextManager.Context))
                    {
                        PerformUpdateNegotiatedTerms(contextManager.Context, connection);
                    }
                }
            }
            Logger.AlwaysLogSection(Recognition, Information, $"Upgraded from version {version} to {scanConfig.ServiceVersion} - finished checking negotiated terms");
        }

        private void PerformUpdateNegotiatedTerms(IDbContext context, IDbConnection connection)
        {
            // The terms are set and recognition is disabled through the context first, and only
            // then are the recognition tables emptied with direct SQL.
            negotiatedTermsChecker.UpdateNegotiatedTermsIfNotSet(context);
            negotiatedTermsChecker.DisableDeviceRecognitionForAllScanServers(context);
            PerformRecognitionSpecificClearance(connection);
        }

        private void PerformRecognitionSpecificClearance(IDbConnection connection)
        {
            // The truncates go through the repository with the shared connection, not through the
            // context, so they do not depend on the context saving any changes.
            sqlRepository.TruncateDeviceRecognition(db, connection);
            sqlRepository.TruncateRecognitionQueue(db, connection);
        }
    }
}
