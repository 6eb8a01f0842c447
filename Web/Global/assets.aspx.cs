/*
 * Fills the assets page's view model from database queries, the current user's group rights, a
 * feature toggle and info-block state. The steps run in order, and most queries sit in their own
 * try block. The first query that throws writes its message into the page content, sets an
 * unknown-exception page error and ends loading, so later fields stay unset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using LS;
using LS.Enums;
using LS.Models.Users;
using LS.Models.InfoBlocks;
using LS.Models.Assets;
using LS.Utility;

using Ralvorix.FeatureToggles;

public partial class Assets : LsPage {

    protected override void OnLoad(EventArgs e) {
        base.OnLoad(e);

        // Takes the group ids the user may view assets in from the filtered rights; without
        // filtered rights or that permission, the list is empty.
        List<int> filteredGroups = LS.User.CurrentControlPrincipal.FilteredRights != null && LS.User.CurrentControlPrincipal.FilteredRights.ContainsKey(Permission.ViewAssetsInGroup)
                                    ? LS.User.CurrentControlPrincipal.FilteredRights[Permission.ViewAssetsInGroup].Cast<int>().ToList()
                                    : new List<int>();
        // Defaults to false so the flag stays false when the check below is skipped.
        ViewModel.ScanningIssues = false;
        // The scanning-issues query runs only when the parameter string for the groups is not "0".
        // It is not inside a try block, so its exceptions are not turned into a page error.
        if (this.SqlCommander.AddParameterAndReturnString(filteredGroups) != "0") {
            ViewModel.ScanningIssues = this.SqlCommander.GetScalarInt("SELECT TOP 1 1 FROM Assets WHERE scanningissues != 0 AND assetgroup IN (" + this.SqlCommander.AddParameterAndReturnString(filteredGroups) + ")", true) > 0;
        }

        try {
            // Server names come from assets whose scanned value has bit 16 set; DISTINCT removes
            // repeated names.
            ViewModel.Scanservers = this.SqlCommander.GetDataTable("SELECT DISTINCT Assetname AS Servername FROM Assets WHERE scanned & 16 = 16");
        } catch (Exception ex) {
            ViewModel.Content = "Error while loading page: " + ex.Message;
            this.LsPageError = LsPageError.UnknownException;
            return;
        }

        try {
            // When the toggle is on, every asset type is loaded; otherwise the listed type codes
            // are left out.
            if (FeatureTogglesProvider.IsSyncOtDataToClassicEnabled) {
                ViewModel.Assettypes = this.SqlCommander.GetDataTable("SELECT Type AS AssetType, TypeName AS AssetTypename FROM tblAssettypes");
            } else {
                ViewModel.Assettypes = this.SqlCommander.GetDataTable("SELECT Type AS AssetType, TypeName AS AssetTypename FROM tblAssettypes WHERE Type != 80 AND Type != 96 AND Type != 112 AND Type != 200 AND Type != 203 AND Type != 204 AND Type != 205 AND Type != 206 AND Type != 207 AND Type != 208 AND Type != 209 AND Type != 210 AND Type != 211 AND Type != 212 AND Type != 213 AND Type != 214 AND Type != 215 AND Type != 216 AND Type != 217 AND Type != 222");
            }
        } catch (Exception ex) {
            ViewModel.Content = "Error while loading page: " + ex.Message;
            this.LsPageError = LsPageError.UnknownException;
            return;
        }

        try {
            // Field metadata joins on Custom1 alone, so the other custom columns get no
            // DisplayName, Type or Values here.
            ViewModel.CustomFields = this.SqlCommander.GetList<AssetCustomField>("SELECT Custom.Custom1, Custom.Custom2, Custom.Custom3, Custom.Custom4, Custom.Custom5, Custom.Custom6, Custom.Custom7, Custom.Custom8, Custom.Custom9, Custom.Custom10, Custom.Custom11, Custom.Custom12, Custom.Custom13, Custom.Custom14, Custom.Custom15, Custom.Custom16, Custom.Custom17, Custom.Custom18, Custom.Custom19, Custom.Custom20, tblfields.DisplayName, tblfields.Type, tblfields.Values FROM Custom LEFT JOIN tblfields ON Custom.Custom1 = tblfields.Name");
        } catch (Exception ex) {
            ViewModel.Content = "Error while loading page: " + ex.Message;
            this.LsPageError = LsPageError.UnknownException;
            return;
        }

        try {
            // TOP 1 1 returns 1 when the table has any row, so the flag is true only if at least
            // one row exists.
            ViewModel.ContainsSccmScans = this.SqlCommander.GetScalarInt("SELECT TOP 1 1 AS Expression1 FROM assetsextsccm") > 0;
        } catch (Exception ex) {
            ViewModel.Content = "Error while loading page: " + ex.Message;
            this.LsPageError = LsPageError.UnknownException;
            return;
        }

        try {
            ViewModel.States = this.SqlCommander.GetList<AssetState>("SELECT [State], Statename FROM tblassetstates");
        } catch (Exception ex) {
            ViewModel.Content = "Error while loading page: " + ex.Message;
            this.LsPageError = LsPageError.UnknownException;
            return;
        }

        ViewModel.CdrScanningInProgress = CdrHelper.CdrScanningInProgress();
        // The credentials query runs only if the info block has not been dismissed, because &&
        // short-circuits. The banner shows when no credentials exist for either asset type.
        ViewModel.ShowAddCredentialsBanner = LsInfoBlock.CheckIfInfoblockIsDismissed(StaticInfoBlock.AddLSwinRmCredentials.InfoBlockId) == false
                                                    && this.SqlCommander.GetScalarInt($"SELECT TOP 1 1 FROM ScanningCredentials WHERE AssetType = { (int)AssetType.LsAgent } OR AssetType = { (int)AssetType.Windows }") == 0;
        // Needs the application setting and an edit query value of exactly "1".
        ViewModel.ShowMassEditInfo = ApplicationProperties.ShowMassEditInfo && Request["edit"] != null && Request["edit"] == "1";

        // Reached only when no earlier query failed.
        this.PageTitle = "Assets - Ralvorix";
    }
}
