/*
 * Builds a tree of bus configurations for the module whose id comes from the moduleId request
 * value and stores it in the public BusConfigs field. GetBusConfigsForModule loads that module's
 * bus configs in Index order and then each config's modules in PositionInBusConfig order. For
 * every module it recurses into that module's own bus configs and attaches the module's key/value
 * extended information.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LS;
using LS.Models.Ot;
using System.Data;
using LS.Enums;

public partial class Asset_Ot_BusConfigs : System.Web.UI.Page
{
    /// <summary>
    /// Stays an empty list when moduleId is missing or blank, so readers can iterate it without a
    /// null check.
    /// </summary>
    public List<OtBusConfig> BusConfigs = new List<OtBusConfig>();
    protected void Page_Load(object sender, EventArgs e)
    {
        // HttpRequest's indexer searches the query string, form, cookies and server variables, so
        // the id may arrive through any of them.
        var moduleId = Request["moduleId"];
        if (!string.IsNullOrWhiteSpace(moduleId)) {
            BusConfigs = GetBusConfigsForModule(moduleId);
        }
    }

    public List<OtBusConfig> GetBusConfigsForModule(string moduleId)
    {
        var busConfigs = Utils.DataTableToList<OtBusConfig>(DB.ExecuteDataset(
            "SELECT Id, ModuleId, [Index], Name, MaxSize, [Type], ModuleStartIndex FROM tblOTBusConfig WHERE ModuleId=@moduleId ORDER BY [Index]",
                    true,
                    DB.NewDBParameter("@moduleId", moduleId)));
        foreach (var busConfig in busConfigs)
        {
            List<OtModule> otModules = Utils.DataTableToList<OtModule>(DB.ExecuteDataset(
            @"SELECT tblOTModule.Id, tblOTModule.Name, tblOTModule.ComponentType, tblOTModule.Route, tblOTModule.PositionInBusConfig,
                                tblOTModule.SerialNumber, tblOTModule.Model, tblOTModule.PartNumber, tblOTModule.Manufacturer, tblOTModule.Mac, tblOTModule.Firmware, tblOTModule.Width
                                FROM tblOTModule WHERE BusConfigId=@busConfigId ORDER BY PositionInBusConfig",
                        true,
                        DB.NewDBParameter("@busConfigId", busConfig.Id)));

            foreach (var otModule in otModules) {
                // A module that owns no bus configs gets an empty list, which ends that branch of
                // the recursion.
                otModule.BusConfigs = GetBusConfigsForModule(otModule.Id.ToString());

                var extendedInfoData = DB.ExecuteDataset(@"SELECT [Key], [Value] FROM tblOTModuleExtendedInformation WHERE ModuleId=@moduleId",
                            true,
                            DB.NewDBParameter("@moduleId", otModule.Id));
                var extendedInfoList = new List<OtExtendedInfo>();

                // Each row becomes one pair, and duplicate keys are kept as separate entries.
                foreach (DataRow item in extendedInfoData.Rows) {
                    extendedInfoList.Add(
                        new OtExtendedInfo() {
                            Key = item["Key"].ToString(),
                            Value = item["Value"].ToString()
                        }
                    );
                }

                otModule.ExtendedInfo = extendedInfoList;
            }

            busConfig.OtModules = otModules;
        }
        return busConfigs;
    }
}
