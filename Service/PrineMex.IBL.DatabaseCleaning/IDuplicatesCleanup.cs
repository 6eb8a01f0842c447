namespace PrineMex.IBL.DatabaseCleaning;

public interface IDuplicatesCleanup
{
    int CleanUp();
}
