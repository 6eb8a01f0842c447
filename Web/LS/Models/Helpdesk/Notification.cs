using System;

namespace LS.Models.Helpdesk
{
    /// <summary>A change on a ticket (htblhistory) that the agent has not checked yet.</summary>
    public class Notification
    {
        public int HistoryID { get; set; }
        public int TicketID { get; set; }
        /// <summary>Who made the change.</summary>
        public int UserID { get; set; }
        public string Name { get; set; }
        public DateTime Date { get; set; }
        public string Subject { get; set; }
        public string PriorityName { get; set; }
        public string PriorityColor { get; set; }
        public int TypeID { get; set; }
        public string Action { get; set; }
        public string ActionName { get; set; }
        public string Type { get; set; }
        public string IconColor { get; set; }
        public string RuleName { get; set; }
    }
}
