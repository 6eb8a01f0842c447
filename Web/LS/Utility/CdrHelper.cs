using System;

namespace LS.Utility
{
    /// <summary>Credential-free device recognition (CDR).</summary>
    public static class CdrHelper
    {
        /// <summary>True while MAC addresses wait in the scanning service's recognition queue.</summary>
        public static bool CdrScanningInProgress()
        {
            return Convert.ToInt32(DB.ExecuteScalar("SELECT COUNT(1) FROM RecognitionQueue")) > 0;
        }
    }
}
