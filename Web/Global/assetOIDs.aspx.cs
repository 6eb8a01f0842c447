/*
 * Code-behind for a page that reads the cached license when each instance is created and exposes
 * the request's profile, application instance and master page as strongly typed properties.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;

using StatusCode = LS.Enums.StatusCode;
using CacheItem = LS.Enums.CacheItem;
using LS;

public partial class assetOIDs : LS.NoViewStatePage
{
	#region Constructor
		public assetOIDs() {
		}
		
    	/// <summary>
    	/// Field initializers run before the empty constructor body, so the license is fetched from
    	/// the cache once per page instance.
    	/// </summary>
    	public License License = (License)LS.Controllers.CacheController.GetFromCache(CacheItem.License);
    #endregion
   
    #region Properties
        protected DefaultProfile Profile
        {
            // The cast throws if the current profile is not a DefaultProfile.
            get { return (DefaultProfile)this.Context.Profile; }
        }

        protected ASP.global_asax ApplicationInstance
        {
            get { return (ASP.global_asax)this.Context.ApplicationInstance; }
        }

        /// <summary>
        /// Strongly typed version of the master page.
        /// </summary>
        public ASP.asset_master Master
        {
            // Hides the base Master property, so code holding a base Page reference still gets the
            // untyped master.
            get { return (ASP.asset_master)base.Master; }
        }
    #endregion

	protected void Page_Load(object sender, EventArgs e)
    {

    }
}
