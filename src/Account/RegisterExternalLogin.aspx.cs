/*
 * Completes an external login after the provider sends the user back. The first GET checks the
 * provider response. A known account is signed in, an account for a user who is already signed in
 * is linked, and otherwise a user-name form is shown. The provider name, id and user name are kept
 * in view state, so the later logIn postback can create the local user, sign in and redirect. Each
 * exit redirects to ReturnUrl only when it is local, and to the site root otherwise.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using DotNetOpenAuth.AspNet;
using Microsoft.AspNet.Membership.OpenAuth;

namespace CajaPuntoV.Account
{
    public partial class RegisterExternalLogin : System.Web.UI.Page
    {
        /// <summary>
        /// Each provider property lives in view state, so it survives from the first GET to the
        /// logIn postback. A missing value reads as an empty string.
        /// </summary>
        protected string ProviderName
        {
            get { return (string)ViewState["ProviderName"] ?? String.Empty; }
            private set { ViewState["ProviderName"] = value; }
        }

        protected string ProviderDisplayName
        {
            get { return (string)ViewState["ProviderDisplayName"] ?? String.Empty; }
            private set { ViewState["ProviderDisplayName"] = value; }
        }

        protected string ProviderUserId
        {
            get { return (string)ViewState["ProviderUserId"] ?? String.Empty; }
            private set { ViewState["ProviderUserId"] = value; }
        }

        protected string ProviderUserName
        {
            get { return (string)ViewState["ProviderUserName"] ?? String.Empty; }
            private set { ViewState["ProviderUserName"] = value; }
        }

        protected void Page_Load()
        {
            // Provider checks run only on the first GET; postbacks come from the logIn and cancel
            // buttons.
            if (!IsPostBack)
            {
                ProcessProviderResult();
            }
        }

        protected void logIn_Click(object sender, EventArgs e)
        {
            CreateAndLoginUser();
        }

        protected void cancel_Click(object sender, EventArgs e)
        {
            RedirectToReturnUrl();
        }

        private void ProcessProviderResult()
        {
            // Process the result from an auth provider in the request
            ProviderName = OpenAuth.GetProviderNameFromCurrentRequest();           
            
            if (String.IsNullOrEmpty(ProviderName))
            {
                // Response.Redirect ends the request here, so a request with no provider name
                // never reaches the check.
                Response.Redirect(FormsAuthentication.LoginUrl);
            }

            // Build the redirect url for OpenAuth verification
            string redirectUrl = "~/Account/RegisterExternalLogin";
            string returnUrl = Request.QueryString["ReturnUrl"];
            if (!String.IsNullOrEmpty(returnUrl))
            {
                // Rebuilds the same return address that OpenAuthProviders sent to the provider,
                // including its ReturnUrl.
                redirectUrl += "?ReturnUrl=" + HttpUtility.UrlEncode(returnUrl);
            }

            // Verify the OpenAuth payload
            var authResult = OpenAuth.VerifyAuthentication(redirectUrl);
            ProviderDisplayName = OpenAuth.GetProviderDisplayName(ProviderName);
            // On failure the user-name form is hidden, and the detailed error goes only to the
            // page trace.
            if (!authResult.IsSuccessful)
            {
                Title = "External login failed";
                userNameForm.Visible = false;

                providerMessage.Text = string.Format("External login {0} failed,", ProviderDisplayName);

                // To view this error, enable page tracing in web.config (system.web/trace enabled="true") and visit ~/Trace.axd
                Trace.Warn("OpenAuth", String.Format("There was an error verifying authentication with {0})", ProviderDisplayName), authResult.Error);
                return;
            }

            // User has logged in with provider successfully
            // Check if user is already registered with this external login
            bool hasLocalAccount = OpenAuth.Login(authResult.Provider, authResult.ProviderUserId, createPersistentCookie: false);
            // An already linked account is signed in and redirected. The redirect ends the
            // request, so the code below handles only accounts that are not yet linked.
            if (hasLocalAccount)
            {
                RedirectToReturnUrl();
            }

            // New external user
            ProviderName = authResult.Provider;
            // Stored for CreateAndLoginUser, which reads these values back on the logIn postback.
            ProviderUserId = authResult.ProviderUserId;
            ProviderUserName = authResult.UserName;

            // Add the redirect url (used by the openauth/extensions pages on postback)
            Form.Action = ResolveUrl(redirectUrl);

            // If the current user is logged in add the new account
            if (User.Identity.IsAuthenticated)
            {
                // For a user who is already signed in, the external account is linked to their
                // current name and no form is shown.
                OpenAuth.AddAccountToExistingUser(ProviderName, ProviderUserId, ProviderUserName, User.Identity.Name);
                RedirectToReturnUrl();
            }
            else
            {
                // User is new, ask for their desired membership name
                userName.Text = authResult.UserName;
            }
        }

        private void CreateAndLoginUser()
        {
            // The page validators must pass before any user is created.
            if (!IsValid)
            {
                return;
            }

            // Creates the local user from the name entered in the form and the stored provider
            // data. Any error is shown beside the name field.
            CreateResult createResult = OpenAuth.CreateUser(ProviderName, ProviderUserId, ProviderUserName, userName.Text);
            if (!createResult.IsSuccessful)
            {
                userNameMessage.Text = createResult.ErrorMessage;
            } 
            else
            {
                // User created & associated OK
                bool loginResult = OpenAuth.Login(ProviderName, ProviderUserId, createPersistentCookie: false);
                // If signing in after creation fails, the page stays as it is with no message.
                if (loginResult)
                {
                    RedirectToReturnUrl();
                }
            }
        }

        private void RedirectToReturnUrl()
        {
            string returnUrl = Request.QueryString["ReturnUrl"];
            // Only a non-empty local ReturnUrl is followed; anything else goes to the site root.
            if (!String.IsNullOrEmpty(returnUrl) && OpenAuth.IsLocalUrl(returnUrl))
            {
                Response.Redirect(returnUrl);
            }
            else
            {
                Response.Redirect("~/");
            }
        }
    }
}
