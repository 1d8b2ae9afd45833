namespace CajaPuntoV.Account
{
    public partial class Login
    {
        protected global::System.Web.UI.WebControls.HyperLink RegisterHyperLink;

        protected global::CajaPuntoV.Account.OpenAuthProviders OpenAuthLogin;
    }
}
