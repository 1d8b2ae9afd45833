namespace CajaPuntoV.Account
{
    public partial class RegisterExternalLogin
    {
        protected global::System.Web.UI.WebControls.Label providerMessage;

        protected global::System.Web.UI.WebControls.PlaceHolder userNameForm;

        protected global::System.Web.UI.WebControls.TextBox userName;

        protected global::System.Web.UI.WebControls.Label userNameMessage;
    }
}
