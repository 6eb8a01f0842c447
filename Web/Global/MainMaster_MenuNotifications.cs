using System;
using System.Data;
using System.Linq;
using LS;
using LS.Controllers;
using LS.DAL;
using LS.Enums;
using LS.Models.Cloud;
using LS.Models.Helpdesk;
using LS.Models.ViewModels;

/// <summary>Code-behind of ~/MainMaster/MenuNotifications.aspx, the top bar's notifications that the heartbeat reloads.</summary>
public class MainMaster_MenuNotifications : NoViewStatePage
{
    public MenuNotificationsViewModel ViewModel;

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        License license = (License)CacheController.GetFromCache(CacheItem.License);
        int assetCount = main.GetAssetCount();
        ViewModel = new MenuNotificationsViewModel
        {
            HdCache = HdCache.Load(LS.User.Current()),
            License = license,
            AssetCount = assetCount,
            DsCloudConfig = new CloudConfigurationRepository().GetCloudConfiguration().Rows.Cast<DataRow>()
                .Select(row => new CloudConfiguration { Status = (CloudConfigurationStatus)Convert.ToInt32(row["Status"]), FeedbackMessage = row["FeedbackMessage"].ToString() }).ToList(),
            CloudConfigurationErrorStatuses = CloudConfigurationController.ErrorStatuses,
            FeatureWarningQuerystring = main.GetFeatureWarningQuerystring(license, assetCount),
        };
    }
}
