namespace LS.Enums
{
    public enum DateTimeFormats
    {
        Date,
        DateFormat = Date,
        DateTime,
        DateTimeSec,
        DateTimeFormatLong = DateTime,
        TimeSec = 3,
    }
}
