using System;
using System.IO;
using System.Linq;
using System.Web;

namespace LS.CF
{
    /// <summary>
    /// cleditor/CleditorActions.aspx: the rich-text editor's image upload. The dialog (action=imgupload)
    /// posts the chosen file to a hidden frame; it is saved under ~/UserFiles/ and its URL is the answer.
    /// </summary>
    public static class CleditorActions
    {
        private static readonly string[] ImageTypes = { ".png", ".jpg", ".jpeg", ".gif", ".bmp" };

        public static void Load()
        {
            HttpContext context = HttpContext.Current;
            if (context.Request["action"] != "imgupload" || context.Request.HttpMethod != "POST")
            {
                return;
            }
            HttpPostedFile file = context.Request.Files.Count > 0 ? context.Request.Files[0] : null;
            string extension = file == null ? "" : Path.GetExtension(file.FileName).ToLowerInvariant();
            context.Response.ContentType = "text/plain";
            if (file == null || file.ContentLength == 0 || !ImageTypes.Contains(extension))
            {
                context.Response.Write(Tr.Do("Please choose an image file."));
            }
            else
            {
                string name = Guid.NewGuid().ToString("N") + extension;
                string folder = context.Server.MapPath("~/UserFiles/");
                Directory.CreateDirectory(folder);
                file.SaveAs(Path.Combine(folder, name));
                context.Response.Write(General.PathPrefix() + "UserFiles/" + name);
            }
            context.Response.End();
        }
    }
}
