/*
 * Carries what a computer-scan thread needs: the asset being scanned plus the thread's numeric id
 * and name. GetThreadId gives the id as fixed-width text.
 */
using PrineMex.Domain.Scanning;
using PrineMex.Threading;

namespace PrineMex.Threading
{
    public class ThreadInfo
    {
        public int ThreadId { get; set; }

        public string ThreadName { get; set; }

        public ScanningAsset ScanningAsset { get; set; }

        public string GetThreadId()
        {
            string result;
            // Zero-pads by digit count to at least three characters: 5 gives "005", 17 gives
            // "017", and 250 gives "250".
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
