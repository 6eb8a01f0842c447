using System;
using System.Data;
using LS.Models.Sccm;

namespace LS.DAL
{
    public class SccmRepository
    {
        public SccmAsset GetByAssetId(int assetId)
        {
            DataTable table = DB.ExecuteDataset("SELECT SccmAssetId, AssetId, LastScanDate FROM tblSccmAsset WHERE AssetId = @id", true, DB.NewDBParameter("@id", assetId));
            if (table.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = table.Rows[0];
            return new SccmAsset
            {
                SccmAssetId = Convert.ToInt32(row["SccmAssetId"]),
                AssetId = Convert.ToInt32(row["AssetId"]),
                LastScanDate = row["LastScanDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["LastScanDate"]),
            };
        }
    }
}
