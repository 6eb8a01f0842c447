namespace PrineMex.Domain.ActiveDirectory;

/// <summary>A BitLocker recovery password stored in the directory under a computer.</summary>
public class BitLockerRecoveryKey
{
    public string RecoveryKey { get; set; }
}
