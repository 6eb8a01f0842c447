using System;
using System.Collections.Generic;
using System.Linq;
using LS.Enums;

namespace LS.Models.Helpdesk
{
    /// <summary>An event reminder or change notice for the user (htblscheduleinfo rows not checked yet).</summary>
    public class EventNotification
    {
        public int ReminderID { get; set; }
        public List<EventInfoType> ReminderTypes { get; set; } = new List<EventInfoType>();
        public string ReminderTypeString { get; set; }
        public Event Event { get; set; }
        /// <summary>Who changed the event; null when unknown.</summary>
        public EventUser User { get; set; }
        public DateTime ChangeDate { get; set; }
        /// <summary>When the reminder is due: the event's start.</summary>
        public DateTime Date => Event.Start;

        /// <summary>How long until the event starts, or since it started.</summary>
        public string DueString
        {
            get
            {
                TimeSpan span = Event.Start - DateTime.Now;
                bool past = span < TimeSpan.Zero;
                span = past ? span.Negate() : span;
                string amount = span.TotalDays >= 1 ? (int)span.TotalDays + " " + Tr.Do((int)span.TotalDays == 1 ? "day" : "days").ToLower()
                    : span.TotalHours >= 1 ? (int)span.TotalHours + " " + Tr.Do("hours").ToLower()
                    : (int)span.TotalMinutes + " " + Tr.Do("minutes").ToLower();
                return past ? Tr.Do("Started") + " " + amount + " " + Tr.Do("ago") : Tr.Do("Starts in") + " " + amount;
            }
        }

        public void TranslateReminderTypes()
        {
            ReminderTypeString = string.Join(", ", ReminderTypes.Select(type =>
                type == EventInfoType.Reminder ? Tr.Do("Reminder")
                : type == EventInfoType.EventCreationInfo ? Tr.Do("Event created")
                : type == EventInfoType.EventRemovalInfo ? Tr.Do("Event removed")
                : Tr.Do("Event changed")));
        }
    }

    public class Event
    {
        public int EventID { get; set; }
        public string Title { get; set; }
        public DateTime Start { get; set; }
        public bool IsAllDay { get; set; }
        public bool IsRepeating { get; set; }
        public string Summary { get; set; }

        public string GetRepeatSummary()
        {
            return Summary ?? "";
        }
    }

    public class EventUser
    {
        public string Name { get; set; }
    }
}
