/*
 * Code-behind of the site master page; its load handler does nothing.
 */
namespace ElsaRa
{
    public partial class SiteMaster : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
