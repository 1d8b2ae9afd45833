namespace CajaPuntoV.Account
{
    public partial class OpenAuthProviders
    {
        protected global::System.Web.UI.WebControls.ListView providersList;
    }
}
