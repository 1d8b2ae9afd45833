/*
 * Lets a signed-in user manage how they sign in. On first load it shows either the set-password or
 * the change-password section, depending on whether a local password exists, and turns the m query
 * value into a success message. Every request, postbacks included, rebinds the user's external
 * logins. The click and delete handlers end by redirecting back here, carrying an m value, so
 * their outcome shows on the next load.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.AspNet.Membership.OpenAuth;

namespace CajaPuntoV.Account
{
    public partial class Manage : System.Web.UI.Page
    {
        protected string SuccessMessage
        {
            get;
            private set;
        }

        protected bool CanRemoveExternalLogins
        {
            get;
            private set;
        }

        protected void Page_Load()
        {
            if (!IsPostBack)
            {
                // Determine the sections to render
                var hasLocalPassword = OpenAuth.HasLocalPassword(User.Identity.Name);
                if (hasLocalPassword)
                {
                    setPassword.Visible = false;
                    changePassword.Visible = true;
                }
                else
                {
                    setPassword.Visible = true;
                    changePassword.Visible = false;
                }
                // Assigned only on first load. The auto-property is not kept across postbacks, so
                // on a postback it starts false.
                CanRemoveExternalLogins = hasLocalPassword;

                // Render success message
                var message = Request.QueryString["m"];
                if (message != null)
                {
                    // Strip the query string from action
                    Form.Action = ResolveUrl("~/Account/Manage");

                    // Known codes map to text; for example, m=SetPwdSuccess gives "Your password
                    // has been set.". Any other value gives an empty message, and an empty message
                    // keeps the placeholder hidden.
                    SuccessMessage =
                        message == "ChangePwdSuccess" ? "Your password has been changed."
                        : message == "SetPwdSuccess" ? "Your password has been set."
                        : message == "RemoveLoginSuccess" ? "The external login was removed."
                        : String.Empty;
                    successMessage.Visible = !String.IsNullOrEmpty(SuccessMessage);
                }
            }

            // Get external logins data
            var accounts = OpenAuth.GetAccountsForUser(User.Identity.Name);
            // Removal is allowed when a local password exists or more than one external account
            // remains, so the user still has a way to sign in. On a postback only the account
            // count applies.
            CanRemoveExternalLogins = CanRemoveExternalLogins || accounts.Count() > 1;
            externalLoginsList.DataSource = accounts;
            externalLoginsList.DataBind();
        }

        protected void setPassword_Click(object sender, EventArgs e)
        {
            if (IsValid)
            {
                // Create the local login info and link the local account to the user
                var result = OpenAuth.AddLocalPassword(User.Identity.Name, password.Text);
                if (result.IsSuccessful)
                {
                    // After success, the redirect turns into a GET that shows the message. On
                    // failure the error text is shown on this page.
                    Response.Redirect("~/Account/Manage?m=SetPwdSuccess");
                }
                else
                {
                    newPasswordMessage.Text = result.ErrorMessage;
                }
            }
        }

        protected void externalLoginsList_ItemDeleting(object sender, ListViewDeleteEventArgs e)
        {
            var providerName = (string)e.Keys["ProviderName"];
            var providerUserId = (string)e.Keys["ProviderUserId"];

            var deleted = OpenAuth.DeleteAccount(User.Identity.Name, providerName, providerUserId);
            // A failed delete redirects with no m value, so no message appears.
            var m = deleted ? "?m=RemoveLoginSuccess" : string.Empty;
            Response.Redirect("~/Account/Manage" + m);            
        }

        protected T Item<T>() where T : class
        {
            // Returns null when the current binding item is not a T.
            return GetDataItem() as T;
        }

        /// <summary>
        /// A null value shows as "[never]". Any other value is converted to the server's local time
        /// and formatted with the general "G" pattern.
        /// </summary>
        protected static string ConvertToDisplayDateTime(DateTime? utcDateTime)
        {
            // You can change this method to convert the UTC date time into the desired display
            // offset and format. Here we're converting it to the server timezone and formatting
            // it with the general date and time pattern.
            return utcDateTime.HasValue ? utcDateTime.Value.ToLocalTime().ToString("G") : "[never]";
        }
    }
}
