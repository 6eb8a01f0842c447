/*
 * Carries what one IP-scan thread needs: the address to scan and the thread's numeric id and name.
 * GetThreadId gives the id as fixed-width text.
 */
using PrineMex.Threading;

namespace PrineMex.Threading
{
    public class IPThreadInfo
    {
        public global::PrineMex.Utilities.BaseClasses.IpAddressToScan NewScanIp { get; set; }

        public int ThreadId { get; set; }

        public string ThreadName { get; set; }

        public string GetThreadId()
        {
            string result;
            // Ids are zero-padded to three digits by their digit count: 7 becomes "007", 42
            // becomes "042", and 123 or 1234 stay unchanged.
            switch (ThreadId.ToString().Length)
            {
                case 1:
                    result = $"{"00"}{ThreadId}";
                    break;
                case 2:
                    result = $"{'0'}{ThreadId}";
                    break;
                default:
                    result = ThreadId.ToString();
                    break;
            }
            return result;
        }
    }
}
