using LS.Enums;
using LS.Extensions;

namespace LS.Models
{
    public static class WebUser
    {
        /// <summary>The permission's name as the no-access page shows it (URL-encoded, it goes in a query string).</summary>
        public static string GetPermissionDescription(Permission permission)
        {
            return System.Web.HttpUtility.UrlEncode(permission.GetDescription());
        }
    }
}
