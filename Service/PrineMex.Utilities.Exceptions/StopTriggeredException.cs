namespace PrineMex.Utilities.Exceptions;

/// <summary>Stops the start of the service on purpose (the QA setting QATriggerFail).</summary>
public class StopTriggeredException : Exception
{
    public StopTriggeredException(string message) : base(message)
    {
    }
}
