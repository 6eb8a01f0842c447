/*
 * A value-type record of one thread's type, id, name, liveness and status for logging. StartTime
 * is nullable, so it may hold no time at all.
 */
using System;
using PrineMex.Logging;

namespace PrineMex.Threading
{
    public struct ThreadLogInfo
    {
        public string Type { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsAlive { get; set; }
        public string Status { get; set; }
        public DateTime? StartTime { get; set; }
    }
}
