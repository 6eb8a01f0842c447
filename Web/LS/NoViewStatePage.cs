using System.Web.UI;

namespace LS
{
    /// <summary>Base page that keeps no view state: nothing is written to or read from the page.</summary>
    public class NoViewStatePage : Page
    {
        protected override void SavePageStateToPersistenceMedium(object state)
        {
        }

        protected override object LoadPageStateFromPersistenceMedium()
        {
            return null;
        }
    }
}
