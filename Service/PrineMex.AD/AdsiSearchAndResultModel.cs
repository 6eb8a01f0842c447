/*
 * Holds the inputs and outputs of one directory search as a plain mutable model. On the input side
 * it carries a database connection, domain and server settings. On the result side it carries the
 * found LDAP entries, the AD objects, collected errors and naming details. It has no logic of its
 * own: each property reads and writes its own backing field directly. Every field starts as null,
 * so whoever fills the model must create the collections before other code adds to them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices.Protocols;
using PrineMex.Utilities.BaseClasses;
using PrineMex.IBL.DatabaseCache;

namespace PrineMex.AD
{
    public sealed class AdsiSearchAndResultModel
    {
        #region [ Private Members ]
        private IDbConnection _sqlConnection;

        private Domain _lsDomain;

        private ITsysASServersCachedRow _serverSettings;

        private ICollection<ADObject> _ouContents;

        private IEnumerable<SearchResultEntry> _adsiEntriesFound;

        /// <summary>
        /// Each entry pairs a string with an Exception, so several failures can be gathered in one
        /// collection.
        /// </summary>
        private ICollection<Tuple<string, Exception>> _exceptions;

        private string _adsiPath;

        private string _domainNetBiosName;

        private string _preferredDcOrDomainDnsName;

        private Dictionary<string, object> _extraParameters;
        #endregion

        #region [ Properties ]
        public IDbConnection SqlConnection
        {
            get => _sqlConnection;
            set => _sqlConnection = value;
        }

        public Domain LsDomain
        {
            get => _lsDomain;
            set => _lsDomain = value;
        }

        public ITsysASServersCachedRow ServerSettings
        {
            get => _serverSettings;
            set => _serverSettings = value;
        }

        /// <summary>
        /// Excluded from CLS compliance checks, so a CLS-compliant assembly does not warn about
        /// this member's type.
        /// </summary>
        [CLSCompliant(false)]
        public ICollection<ADObject> OuContents
        {
            get => _ouContents;
            set => _ouContents = value;
        }

        public IEnumerable<SearchResultEntry> AdsiEntriesFound
        {
            get => _adsiEntriesFound;
            set => _adsiEntriesFound = value;
        }

        public ICollection<Tuple<string, Exception>> Exceptions
        {
            get => _exceptions;
            set => _exceptions = value;
        }

        public string AdsiPath
        {
            get => _adsiPath;
            set => _adsiPath = value;
        }

        public string DomainNetBiosName
        {
            get => _domainNetBiosName;
            set => _domainNetBiosName = value;
        }

        public string PreferredDcOrDomainDnsName
        {
            get => _preferredDcOrDomainDnsName;
            set => _preferredDcOrDomainDnsName = value;
        }

        public Dictionary<string, object> ExtraParameters
        {
            get { return _extraParameters; }
            set { _extraParameters = value; }
        }
        #endregion
    }
}
