/*
 * A mutable holder that gathers, under one object, two DataTable instances, two strings, a
 * scanning asset, a database connection and three string lists, with no logic of its own beyond
 * plain get and set.
 */
using System.Collections.Generic;
using System.Data;
using PrineMex.Domain.Scanning;


namespace PrineMex.Database
{
    /// <summary>
    /// Nothing is required at construction, so every property starts as null until a caller assigns
    /// it.
    /// </summary>
    public class CompareDataSetsModel
    {
        /// <summary>
        /// Marking each backing field DebuggerBrowsableState.Never hides it from debugger variable
        /// windows, so only the matching public property shows.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string myvSection;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DataTable myvRstOriginal;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DataTable myvRstNewScan;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string myvTable;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IScanningAsset myvMyScanningAsset;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IDbConnection myvSqlCon;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IList<string> myvKeyColumns;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IList<string> myvIgnoreColumns;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IList<string> myvSaveNoTrackColumns;

        public string Section
        {
            get
            {
                return myvSection;
            }
            set
            {
                myvSection = value;
            }
        }
        /// <summary>
        /// The getter returns the same DataTable reference that was assigned, so row or column
        /// edits made through it change the table the caller still holds.
        /// </summary>
        public DataTable RstOriginal
        {
            get
            {
                return myvRstOriginal;
            }
            set
            {
                myvRstOriginal = value;
            }
        }
        /// <summary>
        /// Both tables are stored independently; nothing here checks that their schemas or row
        /// counts match.
        /// </summary>
        public DataTable RstNewScan
        {
            get
            {
                return myvRstNewScan;
            }
            set
            {
                myvRstNewScan = value;
            }
        }
        public string Table
        {
            get
            {
                return myvTable;
            }
            set
            {
                myvTable = value;
            }
        }
        public IScanningAsset MyScanningAsset
        {
            get
            {
                return myvMyScanningAsset;
            }
            set
            {
                myvMyScanningAsset = value;
            }
        }
        /// <summary>
        /// The connection is only referenced here; this class never opens, closes or disposes it.
        /// </summary>
        public IDbConnection SqlCon
        {
            get
            {
                return myvSqlCon;
            }
            set
            {
                myvSqlCon = value;
            }
        }
        /// <summary>
        /// Assigning a list stores the caller's instance, so later adds or removes on that list
        /// show through this property.
        /// </summary>
        public IList<string> KeyColumns
        {
            get
            {
                return myvKeyColumns;
            }
            set
            {
                myvKeyColumns = value;
            }
        }
        public IList<string> IgnoreColumns
        {
            get
            {
                return myvIgnoreColumns;
            }
            set
            {
                myvIgnoreColumns = value;
            }
        }
        /// <summary>
        /// Like the other two lists, this one accepts null or duplicate entries without any check.
        /// </summary>
        public IList<string> SaveNoTrackColumns
        {
            get
            {
                return myvSaveNoTrackColumns;
            }
            set
            {
                myvSaveNoTrackColumns = value;
            }
        }
    }
}
