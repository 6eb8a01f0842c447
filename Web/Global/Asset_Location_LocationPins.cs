using System;
using System.Data;
using System.Web;
using System.Web.UI;
using LS;

/// <summary>
/// ~/Asset/Location/LocationPins.aspx?AssetID=&lt;location&gt;[&amp;ChildAssetID=&lt;asset&gt;][&amp;deletable=1], executed
/// by the location and map pages: a pin on the map for each asset placed on the location (the
/// asset ChildAssetID outlined), and the list #items of those not placed yet ("-1;-1").
/// </summary>
public class Asset_Location_LocationPins : NoViewStatePage
{
    protected override void Render(HtmlTextWriter writer)
    {
        int locationId;
        if (!int.TryParse(Request["AssetID"], out locationId))
        {
            return;
        }
        DataTable pins = DB.ExecuteDataset("SELECT tblAssetRelations.Id AS RelationID, tblAssets.AssetID, tblAssets.AssetName, tsysAssetTypes.AssetTypeIcon16, tblAssetMapPositions.Position FROM tblAssetRelations"
            + " INNER JOIN tblAssetMapPositions ON tblAssetMapPositions.RelationID = tblAssetRelations.Id INNER JOIN tblAssets ON tblAssets.AssetID = tblAssetRelations.ChildAssetID"
            + " LEFT JOIN tsysAssetTypes ON tsysAssetTypes.AssetType = tblAssets.Assettype WHERE tblAssetRelations.ParentAssetID = @id ORDER BY tblAssets.AssetName", true, DB.NewDBParameter("@id", locationId));
        string prefix = General.PathPrefix();
        string delete = Request["deletable"] == "1" ? "<a href=\"#\" title=\"delete\" class=\"delmapasset\" style=\"display:inline-block\"><img alt=\"del\" src=\"" + prefix + "images/delete.png\" width=\"10\" height=\"10\"/></a>" : "";
        var unplaced = new System.Text.StringBuilder();
        foreach (DataRow pin in pins.Rows)
        {
            string id = pin["AssetID"].ToString(), name = HttpUtility.HtmlEncode(pin["AssetName"]);
            string link = "<a class=\"popup\" style=\"display:inline-block\" href=\"" + prefix + "asset.aspx?AssetID=" + id + "\" rel=\"" + id + "\">" + name + "</a>";
            string[] position = pin["Position"].ToString().Split(';');
            if (position.Length != 2 || position[0] == "-1")
            {
                unplaced.Append("<div data-relation=\"" + pin["RelationID"] + "\">" + link + "</div>");
                continue;
            }
            string left = HttpUtility.HtmlAttributeEncode(position[0]), top = HttpUtility.HtmlAttributeEncode(position[1]);
            writer.Write("<div data-left=\"" + left + "\" data-top=\"" + top + "\" style=\"position: absolute; left: " + left + "px; top: " + top + "px; white-space: nowrap;"
                + (id == Request["ChildAssetID"] ? " border: dashed 1px #f11;" : "") + "\" class=\"ui-widget-content draggable stippel ui-draggable assetpin\" data-relation=\"" + pin["RelationID"]
                + "\" title=\"" + name + "\"><img class=\"dragimg\" src=\"" + prefix + "images/" + HttpUtility.HtmlAttributeEncode(pin["AssetTypeIcon16"].ToString()) + "\" width=\"16\" height=\"16\"/><span>" + link + delete + "</span></div>");
        }
        writer.Write("<div id=\"items\">" + unplaced + "</div>");
        // Moves the pins onto the map and sizes them (the pages call it once the map has loaded).
        writer.Write("<script type=\"text/javascript\">function setAllPins() { $('.assetpin').appendTo('#map').each(function () { setSinglePin($(this)); }); }"
            + " $(function () { setAllPins(); });</script>");
    }
}
