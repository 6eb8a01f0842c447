namespace PrineMex.IBL.PerformanceCounters;

public interface IPerformanceCountersManager
{
}
