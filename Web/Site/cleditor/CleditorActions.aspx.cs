/*
 * On every page load, the page defers entirely to LS.CF.CleditorActions.Load.
 */
using System;

public partial class cleditor_CleditorActions : LS.NoViewStatePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LS.CF.CleditorActions.Load();
    }
}
