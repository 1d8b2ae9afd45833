/*
 * Drives the site's account pages over HTTP through Browser and checks sign-up, log-in, password
 * change, and that anonymous users are sent to the login page. Each test registers a fresh name
 * from NewUser and posts forms under the WebForms field names it reads from the fetched page. It
 * then asserts on the redirect status, the Location header and the returned HTML.
 */
using System;
using System.Net;
using Xunit;

namespace CajaPuntoV.Tests
{
    public class AccountTests
    {
        private static string NewUser()
        {
            // Builds "u" plus the first 12 hex digits of a new Guid, so each call gives a name
            // that has not been registered before.
            return "u" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        /// <summary>The full name of the input whose own ID is <paramref name="name"/>.</summary>
        private static string Field(Response page, string name)
        {
            // Matches a name attribute that ends in "$" followed by the ID, for example
            // name="a$b$UserName" for UserName, and returns the captured full name, which is the
            // key the form must be posted under.
            return Browser.Find(page, "name=\"([^\"]*\\$" + name + ")\"");
        }

        private static Response Register(Browser browser, string user, string password, string returnUrl)
        {
            var page = browser.Get("/Account/Register?ReturnUrl=" + Uri.EscapeDataString(returnUrl));
            return browser.Post(page, (Field(page, "UserName"), user), (Field(page, "Password"), password),
                (Field(page, "ConfirmPassword"), password), (Field(page, "Email"), user + "@example.com"),
                (Field(page, "StepNextButtonButton"), "Create User"));
        }

        private static Response LogIn(Browser browser, string user, string password)
        {
            var page = browser.Get("/Account/Login?ReturnUrl=%2fInicio");
            // The login control's field names are written out in full here rather than looked up
            // with Field.
            return browser.Post(page, ("ctl00$MainContent$LoginUser$UserName", user), ("ctl00$MainContent$LoginUser$Password", password),
                ("ctl00$MainContent$LoginUser$LoginButton", "Log In"));
        }

        [Fact]
        public void SignUpSignsInAndFollowsOnlyALocalReturnUrl()
        {
            var browser = new Browser();
            var user = NewUser();

            var created = Register(browser, user, "secreto1", "/Mesas");
            Assert.Equal(HttpStatusCode.Found, created.Status);
            Assert.EndsWith("/Mesas", created.Location);
            Assert.Contains(">" + user + "<", browser.Get("/").Html);

            // An absolute ReturnUrl is not followed: the redirect lands on the site root instead.
            var absolute = Register(new Browser(), NewUser(), "secreto1", "http://example.com/");
            Assert.Equal("/", new Uri(absolute.Location).AbsolutePath);
        }

        [Fact]
        public void LogInTakesOnlyTheRightPassword()
        {
            var user = NewUser();
            Register(new Browser(), user, "secreto1", "/");
            var browser = new Browser();

            // A wrong password leaves the browser on the login page with the failure message, and
            // no redirect.
            Assert.Contains("Your login attempt was not successful.", LogIn(browser, user, "otra-clave").Html);
            var signedIn = LogIn(browser, user, "secreto1");
            Assert.EndsWith("/Inicio", signedIn.Location);
            Assert.Contains(">" + user + "<", browser.Get("/").Html);
        }

        [Fact]
        public void ManageChangesThePassword()
        {
            var browser = new Browser();
            var user = NewUser();
            Register(browser, user, "secreto1", "/");
            var manage = browser.Get("/Account/Manage");

            var changed = browser.Post(manage, (Field(manage, "CurrentPassword"), "secreto1"), (Field(manage, "NewPassword"), "nuevo22"),
                (Field(manage, "ConfirmNewPassword"), "nuevo22"), (Field(manage, "ChangePasswordPushButton"), "Change Password"));
            // After the change, the Continue button redirects to the page that shows the
            // confirmation.
            var next = browser.Post(changed, (Field(changed, "ContinuePushButton"), "Continue"));
            Assert.Contains("Your password has been changed.", browser.Open(next.Location).Html);

            // A fresh Browser carries no cookie from the session above, so this proves that the
            // new password itself is accepted.
            Assert.EndsWith("/Inicio", LogIn(new Browser(), user, "nuevo22").Location);
        }

        [Fact]
        public void ManageAndExternalLoginSendAnonymousUsersToLogIn()
        {
            var browser = new Browser();

            // An anonymous request to Manage is redirected to Login with the page as ReturnUrl;
            // RegisterExternalLogin goes to Login without a ReturnUrl, and the login page lists no
            // external providers.
            Assert.Contains("/Account/Login?ReturnUrl=%2fAccount%2fManage", browser.Get("/Account/Manage").Location);
            Assert.EndsWith("/Account/Login", browser.Get("/Account/RegisterExternalLogin").Location);
            Assert.Contains("There are no external authentication services configured.", browser.Get("/Account/Login").Html);
        }
    }
}
