using System.Collections.Generic;

namespace LS.Models.ViewModels
{
    /// <summary>The integration summary: the catalogue, and whether the installation is linked with a cloud site.</summary>
    public class IntegrationsViewModel
    {
        public bool HasCloudConfiguration { get; set; }
        public List<Integration> Integrations { get; set; } = new List<Integration>();
    }
}

namespace LS.Models
{
    /// <summary>Where an integration can be used (the page filters the cards on it).</summary>
    public enum IntegrationUsability
    {
        OnPremOnly = 1,
        CloudOnly = 2,
        All = 3,
    }

    /// <summary>An integration of the catalogue (App_Data/integrations.json).</summary>
    public class Integration
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string Tag { get; set; }
        public string Logo { get; set; }
        public string DetailInformationUrl { get; set; }
        public IntegrationUsability UsabilityStatus { get; set; }
    }
}
