using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.UI;

namespace LS.WS
{
    /// <summary>
    /// ~/thumbnail.aspx: an asset's picture (assetpictures/&lt;AssetID&gt;.jpg) scaled to fit size×size
    /// pixels (default 100), as JPEG; 404 when the asset has no picture (users have none here).
    /// </summary>
    public static class Thumbnailaspx
    {
        public static void Load(object sender, EventArgs e)
        {
            var page = (Page)sender;
            HttpRequest request = page.Request;
            HttpResponse response = page.Response;
            int assetId, size;
            if (!int.TryParse(request["size"], out size) || size <= 0 || size > 1000)
            {
                size = 100;
            }
            string file = int.TryParse(request["AssetID"], out assetId) ? page.Server.MapPath("~/assetpictures/" + assetId + ".jpg") : null;
            if (file == null || !File.Exists(file))
            {
                response.StatusCode = 404;
                response.End();
                return;
            }
            using (var picture = Image.FromFile(file))
            {
                double scale = Math.Min(1.0, Math.Min((double)size / picture.Width, (double)size / picture.Height));
                using (var thumbnail = new Bitmap(Math.Max(1, (int)(picture.Width * scale)), Math.Max(1, (int)(picture.Height * scale))))
                {
                    using (Graphics graphics = Graphics.FromImage(thumbnail))
                    {
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        graphics.DrawImage(picture, 0, 0, thumbnail.Width, thumbnail.Height);
                    }
                    response.ContentType = "image/jpeg";
                    thumbnail.Save(response.OutputStream, ImageFormat.Jpeg);
                }
            }
            response.End();
        }
    }
}
