namespace Ralvorix.Scanning.Windows.AzureAd;

public interface IAzureAdScanning
{
}
