using PrineMex.DL.Infrastructure;
using PrineMex.Logging;

namespace PrineMex.Service;

internal sealed partial class ServiceStart
{
    /// <summary>
    /// The end of a new installation's first start in standard mode: the first run is over, so
    /// a later start neither scans this computer at once nor takes the database as new.
    /// </summary>
    private void UpdateOtherTablesTask()
    {
        try
        {
            DB.Instance.ExecuteNonQuery("UPDATE tsysConfig SET FirstRun = 0");
            Logger.LogSection(LogSection.App, LogLevel.Debug, "First run done");
        }
        catch (Exception ex)
        {
            Logger.Error("Error updating the tables of a new installation", ex);
        }
    }
}
