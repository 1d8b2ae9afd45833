namespace CajaPuntoV.Account
{
    public partial class Manage
    {
        protected global::System.Web.UI.WebControls.PlaceHolder successMessage;

        protected global::System.Web.UI.WebControls.PlaceHolder setPassword;

        protected global::System.Web.UI.WebControls.TextBox password;

        protected global::System.Web.UI.WebControls.Label newPasswordMessage;

        protected global::System.Web.UI.WebControls.TextBox confirmPassword;

        protected global::System.Web.UI.WebControls.PlaceHolder changePassword;

        protected global::System.Web.UI.WebControls.ListView externalLoginsList;
    }
}
