using System.Collections.Generic;
using System.IO;
using System.Web;
using LS.Models;
using LS.Models.ViewModels;
using Newtonsoft.Json;

namespace LS.WS
{
    /// <summary>The integration summary's data: the catalogue shipped with the site (App_Data/integrations.json).</summary>
    public static class Integrations
    {
        public static IntegrationsViewModel Load()
        {
            string file = HttpContext.Current.Server.MapPath("~/App_Data/integrations.json");
            return new IntegrationsViewModel
            {
                HasCloudConfiguration = new Controllers.CloudConfigurationController(new DAL.CloudConfigurationRepository()).GetHasCloudConfiguration(),
                Integrations = JsonConvert.DeserializeObject<List<Integration>>(File.ReadAllText(file)),
            };
        }
    }
}
