using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LS.Enums;

namespace LS.Models.Helpdesk
{
    /// <summary>
    /// What the top bar shows a user: the installation's notifications, and for a helpdesk agent the
    /// unchecked changes on their tickets, the unassigned tickets and the event reminders.
    /// </summary>
    public class HdCache
    {
        public List<LS.Models.Notification> ScanServerNotifications { get; } = new List<LS.Models.Notification>();
        public Dictionary<int, Notification> Notifications { get; } = new Dictionary<int, Notification>();
        public Dictionary<int, UnassignedNotification> Unassigned { get; } = new Dictionary<int, UnassignedNotification>();
        public List<EventNotification> EventReminders { get; } = new List<EventNotification>();
        /// <summary>Open tickets per helpdesk filter tab of the agent.</summary>
        public Dictionary<string, int> TabTicketCount { get; } = new Dictionary<string, int>();

        public static HdCache Load(User user)
        {
            var cache = new HdCache();
            foreach (DataRow row in DB.ExecuteDataset("SELECT Category, Criticality, Title, Icon, FullDescription, KbUrl, Tracking, MenuUrl FROM tblNotification WHERE ExpirationDate IS NULL OR ExpirationDate > @now", true, DB.NewDBParameter("@now", DateTime.Now)).Rows)
            {
                cache.ScanServerNotifications.Add(new LS.Models.Notification
                {
                    Category = (LS.Enums.Notification.Category)Convert.ToInt32(row["Category"]),
                    Criticality = (LS.Enums.Notification.Criticality)Convert.ToInt32(row["Criticality"]),
                    Title = row["Title"].ToString(),
                    Icon = row["Icon"].ToString(),
                    FullDescription = row["FullDescription"].ToString(),
                    KbUrl = row["KbUrl"].ToString(),
                    Tracking = Convert.ToBoolean(row["Tracking"]),
                    MenuUrl = row["MenuUrl"].ToString(),
                });
            }
            if (!user.IsAgent())
            {
                return cache;
            }
            Func<System.Data.Common.DbParameter[]> uid = () => new[] { DB.NewDBParameter("@uid", user.UserId) };
            foreach (DataRow row in DB.ExecuteDataset(@"SELECT h.histid, h.ticketid, h.userid, u.Username, h.date, t.subject, p.name AS priorityname, p.color AS prioritycolor,
                    h.typeid, h.action, h.actionname, h.type, h.iconcolor, h.rulename
                FROM htblhistory h JOIN htblticket t ON t.ticketid = h.ticketid
                LEFT JOIN htblpriorities p ON p.priority = t.priority LEFT JOIN tsysWebUsers u ON u.UserId = h.userid
                WHERE t.agentid = @uid AND NOT EXISTS (SELECT 1 FROM htblnotificationschecked c WHERE c.histid = h.histid AND c.userid = @uid)", true, uid()).Rows)
            {
                cache.Notifications[Convert.ToInt32(row["histid"])] = new Notification
                {
                    HistoryID = Convert.ToInt32(row["histid"]),
                    TicketID = Convert.ToInt32(row["ticketid"]),
                    UserID = Convert.ToInt32(row["userid"]),
                    Name = row["Username"].ToString(),
                    Date = Convert.ToDateTime(row["date"]),
                    Subject = row["subject"].ToString(),
                    PriorityName = row["priorityname"].ToString(),
                    PriorityColor = row["prioritycolor"].ToString(),
                    TypeID = Convert.ToInt32(row["typeid"]),
                    Action = row["action"].ToString(),
                    ActionName = row["actionname"].ToString(),
                    Type = row["type"].ToString(),
                    IconColor = row["iconcolor"].ToString(),
                    RuleName = row["rulename"].ToString(),
                };
            }
            foreach (DataRow row in DB.ExecuteDataset(@"SELECT t.ticketid, t.subject, t.date, y.typename, y.color AS typecolor, y.icon, p.name AS priorityname, p.color AS prioritycolor
                FROM htblticket t LEFT JOIN htbltickettypes y ON y.tickettypeid = t.tickettypeid LEFT JOIN htblpriorities p ON p.priority = t.priority
                WHERE t.agentid IS NULL").Rows)
            {
                cache.Unassigned[Convert.ToInt32(row["ticketid"])] = new UnassignedNotification
                {
                    TicketID = Convert.ToInt32(row["ticketid"]),
                    Subject = row["subject"].ToString(),
                    Date = Convert.ToDateTime(row["date"]),
                    Icon = row["icon"].ToString(),
                    TicketType = new TicketType { Name = row["typename"].ToString(), Color = row["typecolor"].ToString() },
                    Priority = new Priority { Name = row["priorityname"].ToString(), Color = row["prioritycolor"].ToString() },
                };
            }
            // One reminder per event: the unchecked notices about it, newest change first.
            DataTable infos = DB.ExecuteDataset(@"SELECT i.InfoID, i.infotype, i.datechanged, u.Username, e.eventid, e.title, e.start, e.isallday, e.isrepeating, e.summary
                FROM htblscheduleinfo i JOIN htblevents e ON e.eventid = i.eventid LEFT JOIN tsysWebUsers u ON u.UserId = i.changedby
                WHERE i.userid = @uid AND NOT EXISTS (SELECT 1 FROM htbleventinfochecks c WHERE c.InfoID = i.InfoID)
                ORDER BY i.datechanged DESC", true, uid());
            foreach (var group in infos.Rows.Cast<DataRow>().GroupBy(row => Convert.ToInt32(row["eventid"])))
            {
                DataRow row = group.First();
                cache.EventReminders.Add(new EventNotification
                {
                    ReminderID = Convert.ToInt32(row["InfoID"]),
                    ReminderTypes = group.Select(r => (EventInfoType)Convert.ToInt32(r["infotype"])).Distinct().ToList(),
                    ChangeDate = Convert.ToDateTime(row["datechanged"]),
                    User = row["Username"] == DBNull.Value ? null : new EventUser { Name = row["Username"].ToString() },
                    Event = new Event
                    {
                        EventID = group.Key,
                        Title = row["title"].ToString(),
                        Start = Convert.ToDateTime(row["start"]),
                        IsAllDay = Convert.ToBoolean(row["isallday"]),
                        IsRepeating = Convert.ToBoolean(row["isrepeating"]),
                        Summary = row["summary"] as string,
                    },
                });
            }
            return cache;
        }
    }
}
