/*
 * Builds a page whose only work on load is to fill the public ViewModel from
 * CloudOptions.LoadActions(), so the page's markup can render from it. The page exposes several
 * HTML forms and inputs as fields, plus typed accessors for the request's profile and application
 * instance. Warning 1591, about public members with no XML doc comment, is turned off for the
 * file.
 */
#pragma warning disable 1591

namespace ASP {
    #line 1 "c:\Websites\prod\configuration\LinkWithCloudSite\LinkWithCloudSiteActions.aspx"
    using System;
    
    #line default
    #line hidden
    
    #line 5 "c:\Websites\prod\configuration\LinkWithCloudSite\LinkWithCloudSiteActions.aspx"
    
    #line default
    #line hidden
    using System.Web;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.Caching;
    using System.Web.Profile;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Xml.XPath;
    using System.Web.UI.HtmlControls;

    
    #line 5 "c:\Websites\prod\configuration\LinkWithCloudSite\LinkWithCloudSiteActions.aspx"
    using Ralvorix;
    
    #line default
    #line hidden
    using Ralvorix.Control;

    
    #line 1 "c:\Websites\prod\configuration\LinkWithCloudSite\LinkWithCloudSiteActions.aspx"
    using Resources;
    
    #line default
    #line hidden
    using LS;

    
    #line 33 "c:\Websites\prod\configuration\LinkWithCloudSite\LinkWithCloudSiteActions.aspx"
    using LS.CF;
    
    #line default
    #line hidden
    using LS.Utils;
    using LS.Models.Requests;
    using LS.Models.ViewModels;
    
    #line 3 "c:\Websites\prod\configuration\LinkWithCloudSite\LinkWithCloudSiteActions.aspx"
    using Fingerprint;
    
    #line default
    #line hidden
    
    
    #line 1 "c:\Websites\prod\configuration\LinkWithCloudSite\LinkWithCloudSiteActions.aspx"
    using LS.Controls;
    
    #line default
    #line hidden
    
    /// <summary>
    /// Declaring IReadOnlySessionState gives this page session data for reading without holding the
    /// session's exclusive lock, so requests in the same session need not wait on it.
    /// </summary>
    public class configuration_LinkWithCloudSite_LinkWithCloudSiteActions : LS.NoViewStatePage, 
    System.Web.SessionState.IReadOnlySessionState, 
    System.Web.SessionState.IRequiresSessionState {
        
        protected System.Web.UI.HtmlControls.HtmlForm confirmunlinkinstallationForm;
        
        protected System.Web.UI.HtmlControls.HtmlForm confirmretryinitialpushForm;
        
        protected System.Web.UI.HtmlControls.HtmlForm CheckPrerequisitesForm;
        
        protected System.Web.UI.HtmlControls.HtmlInputText displayName;
        
        protected System.Web.UI.HtmlControls.HtmlInputText description;
        
        protected System.Web.UI.HtmlControls.HtmlInputHidden selectedDuplicateSiteKeys;
        
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox enableAutoUpdateCheckbox;
        
        protected System.Web.UI.HtmlControls.HtmlForm addCloudConfigurationForm;
        
        protected System.Web.UI.HtmlControls.HtmlForm linkWithCodeFrm;
        
        protected System.Web.UI.HtmlControls.HtmlForm linkWithEmailFrm;
        
        /// <summary>
        /// Stays null until Page_Load runs, so anything that reads it earlier in the page lifecycle
        /// sees null.
        /// </summary>
        public LS.Models.ViewModels.CloudOptionsViewModel ViewModel;
        
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                // A direct cast, so it throws InvalidCastException if the profile is some other
                // type, and returns null if Context.Profile is null.
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected ASP.global_asax ApplicationInstance {
            get {
                // The same direct-cast rule holds here: any application instance that isn't
                // ASP.global_asax makes this throw.
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Page_Load does no checks and catches nothing, so an exception from LoadActions fails the
        /// request.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e) {
            
            #line 36 "c:\Websites\prod\configuration\LinkWithCloudSite\LinkWithCloudSiteActions.aspx"
            // The view model is loaded again on every request, because nothing here caches it
            // between requests.
            ViewModel = CloudOptions.LoadActions();

            
            #line default
            #line hidden
        }
    }
}
