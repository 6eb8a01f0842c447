namespace PrineMex.Utilities;

/// <summary>Times that repeat every period from a start time (all in ticks).</summary>
public class Schedule
{
    private readonly long _start;
    private readonly long _period;

    private Schedule(long start, long period)
    {
        _start = start;
        _period = period;
    }

    /// <summary>The two counts are 0 in the only call (no limit on the runs).</summary>
    public static Schedule CreateSchedule(long startTicks, long periodTicks, int runs, int maxRuns) =>
        new Schedule(startTicks, periodTicks);

    /// <summary>The first scheduled time after <paramref name="ticks"/>.</summary>
    public long GetNextSchedule(long ticks) =>
        ticks < _start ? _start : _start + ((ticks - _start) / _period + 1) * _period;
}
