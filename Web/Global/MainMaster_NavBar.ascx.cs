/*
 * Code-behind for a navigation bar control that checks website access on each page load, then
 * fills the public ViewModel field.
 */
using System;
using LS;
using LS.Controllers;
using LS.DAL;
using LS.Models.ViewModels;

public partial class MainMaster_NavBar : NoViewStatePage {
    public NavBarViewModel ViewModel;
    public CloudConfigurationController cloudConfigurationController = new CloudConfigurationController(new CloudConfigurationRepository());

    protected void Page_Load(object sender, EventArgs e) {
        // The access check runs first, so ViewModel is loaded only after it returns.
        General.CheckWebsiteAccess();
        ViewModel = LS.WS.NavBar.Load();
    }
}
