/*
 * Redirects every request to one of two landing pages, chosen by whether the request URL contains
 * a fixed host fragment.
 */
namespace ElsaRa
{
    /// <summary>
    /// Presmerovani na stranky
    /// aplikace 
    /// </summary>
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Request.Url.ToString().Contains("sk.service.example"))
                Response.Redirect("~/OrangeSK.aspx");
            else
                Response.Redirect("~/VelneTraCZ.aspx");
        }

    }
}
