/*
 * When CreateUserWizard creates a user, signs that user in with a non-persistent forms cookie. It
 * then redirects to the ReturnUrl query value when OpenAuth judges that URL local.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using Microsoft.AspNet.Membership.OpenAuth;

namespace CajaPuntoV.Account {
    public partial class Register : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            RegisterUser.ContinueDestinationPageUrl = Request.QueryString["ReturnUrl"];
        }

        protected void RegisterUser_CreatedUser(object sender, EventArgs e)
        {
            FormsAuthentication.SetAuthCookie(RegisterUser.UserName, createPersistentCookie: false);

            string continueUrl = RegisterUser.ContinueDestinationPageUrl;
            // Any other continue URL is replaced by the site root, so the redirect stays on this
            // site.
            if (!OpenAuth.IsLocalUrl(continueUrl))
            {
                continueUrl = "~/";
            }
            Response.Redirect(continueUrl);
        }
    }
}
