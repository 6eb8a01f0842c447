using System;
using LS.Enums;

namespace LS.Models.InfoBlocks
{
    /// <summary>An information block (banner) of the console that a user can dismiss.</summary>
    public class StaticInfoBlock
    {
        public int InfoBlockId { get; private set; }

        private StaticInfoBlock(int infoBlockId)
        {
            InfoBlockId = infoBlockId;
        }

        /// <summary>The asset list's banner asking for scanning credentials.</summary>
        public static readonly StaticInfoBlock AddLSwinRmCredentials = new StaticInfoBlock(1);

        /// <summary>The integration summary's banner asking to link the installation with a cloud site.</summary>
        public static readonly StaticInfoBlock IntegrationSummary = new StaticInfoBlock(2);
    }

    public static class LsInfoBlock
    {
        /// <summary>True when the signed-in user has dismissed the block (tsysDismissedInfoBlocks).</summary>
        public static bool CheckIfInfoblockIsDismissed(int infoBlockId)
        {
            return Convert.ToInt32(DB.ExecuteScalar("SELECT COUNT(1) FROM tsysDismissedInfoBlocks WHERE UserId = @uid AND InfoBlockId = @id",
                DB.NewDBParameter("@uid", User.Current().UserId), DB.NewDBParameter("@id", infoBlockId))) > 0;
        }
    }
}
