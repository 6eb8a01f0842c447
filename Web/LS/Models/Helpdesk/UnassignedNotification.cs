using System;

namespace LS.Models.Helpdesk
{
    /// <summary>A ticket that no agent has taken yet.</summary>
    public class UnassignedNotification
    {
        public int TicketID { get; set; }
        public string Subject { get; set; }
        public DateTime Date { get; set; }
        public string Icon { get; set; }
        public TicketType TicketType { get; set; }
        public Priority Priority { get; set; }
        // As the heartbeat's script reads them.
        public string TypeName => TicketType.Name;
        public string TypeColor => TicketType.Color;
    }

    public class TicketType
    {
        public string Name { get; set; }
        public string Color { get; set; }
    }

    public class Priority
    {
        public string Name { get; set; }
        public string Color { get; set; }
    }
}
