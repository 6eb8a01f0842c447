/*
 * Code-behind for the Maps web page, whose load handler runs no code.
 */
using System;
using LS.CustomControls;
using LS.Utility;

public partial class Maps : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
}
