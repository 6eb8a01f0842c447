/*
 * Serves the knowledge base stylesheet as a dynamic page: FrameworkInitialize switches off
 * page-state features, and Render streams a fixed CSS text straight to the response. The CSS is
 * written in several pieces so that the result of LS.General.PathPrefix() can be spliced in front
 * of each image path used as a background. Render does not call the base implementation, so the
 * response body is only what these writes produce, in the order they appear.
 */
using System.Web;
using System.Web.SessionState;
using System.Web.UI;

namespace ASP
{
    /// <summary>
    /// Implementing IReadOnlySessionState gives the page read-only session access, so ASP.NET does
    /// not take the exclusive session lock, and concurrent stylesheet requests from one session
    /// need not queue behind each other.
    /// </summary>
    public class css_knowledgebase_css_aspx : Page, IReadOnlySessionState
    {
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            ResponseEncoding = "utf-8";
            // The output is plain CSS with no form or controls, so view state and event validation
            // have nothing to carry or check; turning them off avoids that per-request work.
            EnableViewState = false;
            EnableEventValidation = false;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Declares the body as CSS; browsers that check MIME types may refuse a linked
            // stylesheet that arrives with an HTML content type.
            HttpContext.Current.Response.AddHeader("Content-Type", "text/css");
            // Expires is measured in minutes, so 10080 lets clients cache the stylesheet for 7
            // days (10080 / 60 / 24 = 7); edits to the CSS may not reach returning visitors until
            // their copy expires.
            Response.Expires = 10080;

            // In this verbatim string a doubled quote becomes one quote character in the output,
            // so this piece ends with an opening url( and quote that the next two writes complete.
            writer.Write(@"

a {
    border:none;
    outline:none;
}   
html, body, #minwidth
{
    height: 100%;   
}
            
#hdcontent 
{
    margin-top: 102px;
}

#MainContent_hdmenubar 
{
    height: 25px;
}

#fastactionsbar 
{
    height: 35px; 
    width: 100%; 
    box-shadow: -1px 1px 3px 0 #CCCCCC;
    position: fixed;
    left: 0px;
    z-index: 90;
    background-color: #FFFFFF;
    border-bottom: 1px solid #CCCCCC;
}
#underactionsbar 
{
    height: 2px;
    margin-bottom: 4px;
    width: 100%;
}
#kbcategoriesleft tr td div 
{
    padding: 5px; 
}
.menubar {
    position: fixed;
    z-index: 90;
    height: 41px;
    left: 0px;
}
a.disabled {
    color: grey;             
}
a.disabled:hover {
    color: grey;
    text-decoration: none;
    cursor: auto;
}
/* css for timepicker */
.ui-timepicker-div .ui-widget-header { margin-bottom: 8px; }
.ui-timepicker-div dl { text-align: left; }
.ui-timepicker-div dl dt { height: 25px; margin-bottom: -25px; }
.ui-timepicker-div dl dd { margin: 0 10px 10px 65px; }
.ui-timepicker-div td { font-size: 90%; }
.ui-tpicker-grid-label { background: none; border: none; margin: 0; padding: 0; }

.ui-timepicker-rtl{ direction: rtl; }
.ui-timepicker-rtl dl { text-align: right; }
#configtable #kbsearchbtnleft:hover 
{
    color: #333;
    text-decoration: none;
}
.ui-timepicker-rtl dl dd { margin: 0 65px 10px 10px; }
#hdMenuLeft dt
{
    font-weight: bold;
    margin-left: 10px;
    margin-top: 3px;
    margin-bottom: 2px;
    cursor: pointer;
}
#hdMenuLeft dd
{
    margin-left: 5px;
    margin-bottom: 15px;
    user-select: none;
}
#hdMenuLeft dd ul 
{
    padding: 0px;
    list-style: none;   
}
#hdMenuLeft dd label {
    display: block;
    margin-bottom: 5px;
    font-weight: bold;
}
#hdMenuLeft dd input {
    width: 25px;
    height: 13px;
    padding: 0;
    margin:0;
    vertical-align: bottom;
    top: -1px;
    *overflow: hidden;
}
        
#kbCategories {
    float: left;
    width: 100%;
    background: none no-repeat scroll 0 center #F4F4F4;
    -moz-border-radius: 7px;
    border-radius: 7px;
    font-size: 12px;
    text-align: left;
    color: #333333;
    font-family: Arial,Helvetica,sans-serif;
    font-style: normal;
    font-variant: normal;
    margin-top: 10px;
    padding-bottom: 25px;
}

#kbCategoriesWrapper {
    background-color: white;
    margin: 5px 10px 10px 10px;
    -moz-border-radius: 4px;
    border-radius: 4px;
    float: left;
    padding-bottom: 15px;
}
    
.kbCategoriesItem {
    width: 370px;
    float: left;
    border-radius: 5px 5px 5px 5px;
    box-shadow: 5px 5px 10px #DDDDDD;
    background: none repeat scroll 0 0 #FFFFFF;
    margin-right: 15px;
    margin-top: 10px;
    padding-bottom: 7px;
}
    
.kbCategoriesItem a {
    text-decoration: none;
    margin: 5px;
}
    
.kbCategoriesTitle {
    border-bottom: 1px solid #F2F2F2;
    color: #ffffff;
    font-size: 14px;
    margin: 0px 0px 10px 0px;
    min-width: 300px;
    padding-bottom: 5px;
    padding-top: 5px;
}
    
.kbCategoriesTitle a span:first-child {
    font-weight: bold;
}
        
.kbCategoriesItem table tr td a:hover {
    text-decoration: underline;
}
        
.kbPost, .kbPostB  
{
    overflow: hidden;
    position: relative;
    float: left;
    padding-top: 3px;
    width: 325px;
    cursor: pointer;
}
        
.kbPost {
    background: url(""");
            // Inserts the path prefix between the opening quote and the relative image path, so
            // the URL becomes whatever PathPrefix returns followed by images/file.gif; the three
            // writes must stay in this order or the url() value is split apart.
            writer.Write(LS.General.PathPrefix());
            // Closes the quote and url(), then resumes the CSS; the 12px vertical offset here
            // differs from the 17px used for posts inside category items.
            writer.Write(@"images/file.gif"") no-repeat scroll 8px 12px transparent;
    padding-left: 25px;
    margin-left: 10px;
    padding-bottom: 10px;
}

.kbCategoriesItem .kbPost {
    background: url(""");
            // Same prefix splice for posts nested in a category item, replacing the background
            // shorthand of the .kbPost rule so the icon sits 5px lower.
            writer.Write(LS.General.PathPrefix());
            writer.Write(@"images/file.gif"") no-repeat scroll 8px 17px transparent;
}
        
.kbPostB
{
    background: url(""");
            // The larger post variant uses fileBigger.gif with the same prefix; the
            // background-position-x and -y lines after it override the 10px 15px offset where
            // browsers support those properties.
            writer.Write(LS.General.PathPrefix());
            writer.Write(@"images/fileBigger.gif"") no-repeat scroll 10px 15px transparent;
    background-position-x: 11px;
    background-position-y: 13px;
    padding-left: 40px;
    background-color: #ffffff;
}
        
.kbPostB, .kbPost 
{
    border: solid 1px #ddd;
    border-radius: 3px;
    overflow: hidden;
    padding-top: 10px;
    margin-right: 15px;
    margin-bottom: 15px;
}
        
.kbPostB p 
{
    color: grey;
    float: left;
    margin-left: 25px;
}
        
#kbtitle a:hover 
{
    text-decoration: none;   
}
        
.kblink 
{
    white-space: pre-wrap;  
    word-wrap: break-word;
    white-space: normal;
    display: block;
}
        
#kbcategoriesleft tr 
{
    cursor: pointer;   
}
        
#kbcategoriesleft tr:hover
{
    background-color: #F5F5F5;   
}
        
#kbcategoriesleft tr.active
{
    background-color: #777;   
    color: white;
    font-weight: bold;
}
        
.catlink
{
    color: #ffffff!important;
}
.catlink:hover 
{
    color: #eee!important;   
}
        
#kbheader 
{
    line-height: 25px;
    padding:5px 15px;
    margin: -1px -1px 0px -1px;
    border: solid 1px #ccc;
    border-top: none;
    background-color: #f7f7f7;
}
#kbcontainer 
{
    background-color: #ffffff;
    border: solid 1px #ccc;
    border-radius: 2px;

}
.datasplitter 
{
    width: 935px;
    border: 0;
    height: 1px;
    background-image: -webkit-linear-gradient(left, rgba(0,60,180,0.15), rgba(0,60,180,0.15), rgba(0,60,180,0.05));
    background-image: -moz-linear-gradient(left, rgba(0,60,180,0.15), rgba(0,60,180,0.15), rgba(0,60,180,00.05));
    background-image: -o-linear-gradient(left, rgba(0,60,180,0.15), rgba(0,60,180,0.15), rgba(0,60,180,0.05));
    float: left;       
}
.kbPostB:hover, .kbPost:hover
{
    box-shadow: 2px 2px 2px #ccc;
}
#ticketfiles div 
{
    background-color: #edf2f5;
    border: 1px solid #b1c6f5;
    border-radius: 3px;
    color: #000000;
    float: left;
    font-family: Arial,Helvetica,sans-serif;
    font-size: 12px;
    height: 20px;
    margin-bottom: 4px;
    margin-left: 6px;
    margin-top: 4px;
    padding: 2px 4px 0 3px;
    box-shadow: 1px 1px 1px #dfdfdf;
}
");
        }
    }
}
