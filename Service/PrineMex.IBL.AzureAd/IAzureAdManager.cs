namespace PrineMex.IBL.AzureAd;

public interface IAzureAdManager
{
    void DeleteAzureAdDevices(List<int> assetIds);

    void RefreshAzureAdDeviceDetails();

    void RefreshAzureAdUserDetails();

    void RemoveDisabledAzureAdUsers();

    void RemoveNotFoundAzureAdUsers();

    void RemoveNotFoundAzureAdGroups();
}
