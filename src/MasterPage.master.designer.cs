namespace ElsaRa
{
    public partial class SiteMaster
    {
        protected System.Web.UI.WebControls.ContentPlaceHolder HeadContent;

        protected System.Web.UI.WebControls.LoginView HeadLoginView;

        protected System.Web.UI.WebControls.Menu NavigationMenu;

        protected System.Web.UI.WebControls.ContentPlaceHolder MainContent;
    }
}
