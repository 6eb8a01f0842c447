using System;

namespace LS.Models
{
    /// <summary>A scan server (a row of tsysASServers) as the server options pages list it.</summary>
    public class ScanServer
    {
        public string ServerName { get; set; }
        /// <summary>The server that fetches the updates for the other servers.</summary>
        public bool IsAutoUpdateFetcher { get; set; }
    }

    /// <summary>A daily period between two times of day (the auto-update maintenance period).</summary>
    public class DateRange
    {
        public TimeSpan Start { get; set; }
        public TimeSpan End { get; set; }
        public string StartToString => Start.ToString(@"hh\:mm");
        public string EndToString => End.ToString(@"hh\:mm");
    }
}
