/*
 * User control that, on each page load, runs a website access check and then builds its public
 * view model.
 */
using LS;
using LS.Widgets;
using LS.Models.ViewModels.AzureAd;
using System;
using System.Web;
using System.Web.SessionState;
public class WidgetsAzureAdUserDepartments : BaseControl, IRequiresSessionState
{
   public AzureAdUserDepartmentsViewModel ViewModel;
   protected void Page_Load(object sender, EventArgs e)
   {
      General.CheckWebsiteAccess();
      // Passes along the load event's own sender and arguments.
      ViewModel = AzureAdUserDepartments.Load(sender, e);
   }
}
