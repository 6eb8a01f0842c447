namespace LS.Enums
{
    /// <summary>What an event reminder says (htblscheduleinfo.InfoType); the scripts test 4 and 5.</summary>
    public enum EventInfoType
    {
        Reminder = 0,
        EventChangeInfo = 1,
        EventCreationInfo = 4,
        RemovedCleared = EventCreationInfo,
        EventRemovalInfo = 5,
        EventRemoved = EventRemovalInfo,
    }
}
