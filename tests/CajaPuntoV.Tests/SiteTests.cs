/*
 * Site-wide checks. The default page renders in the master page, friendly URLs work next to .aspx
 * paths, and the mobile view switch persists and returns only to local URLs. A changed anti-XSRF
 * cookie is refused, and each menu page links to pages that load.
 */
using System.Net;
using Xunit;

namespace CajaPuntoV.Tests
{
    public class SiteTests
    {
        [Fact]
        public void DefaultRendersInSiteMaster()
        {
            var page = new Browser().Get("/");

            Assert.Equal(HttpStatusCode.OK, page.Status);
            Assert.Contains("Home Page - CajaPuntoV", page.Html);
            Assert.Contains("Desktop view", page.Html);
        }

        [Fact]
        public void FriendlyUrlsReachTheirPagesAndAspxStillWorks()
        {
            var browser = new Browser();

            // The extensionless path and the .aspx path both reach their pages.
            Assert.Contains("<h2>Register</h2>", browser.Get("/Account/Register").Html);
            Assert.Contains("<h2>About</h2>", browser.Get("/About.aspx").Html);
        }

        [Fact]
        public void SwitchViewKeepsMobileAndReturnsOnlyToLocalUrls()
        {
            var browser = new Browser();

            // The switch answers 302 Found, with the local ReturnUrl as its Location.
            var switched = browser.Get("/__FriendlyUrls_SwitchView/Mobile?ReturnUrl=%2fAbout");
            Assert.Equal(HttpStatusCode.Found, switched.Status);
            Assert.EndsWith("/About", switched.Location);
            // The same browser keeps the cookies, so later pages render in the mobile view.
            var about = browser.Get("/About");
            Assert.Contains("CajaPuntoV mobile", about.Html);
            Assert.Contains("Switch to Desktop", about.Html);
            Assert.Contains("CajaPuntoV mobile", browser.Get("/").Html);

            // An external ReturnUrl is not followed, and the redirect goes to the site root.
            var away = browser.Get("/__FriendlyUrls_SwitchView/Desktop?ReturnUrl=http%3a%2f%2fexample.com%2f");
            Assert.Equal("/", new System.Uri(away.Location).AbsolutePath);
            Assert.Contains("Desktop view", browser.Get("/").Html);
        }

        [Fact]
        public void PostbackWithChangedAntiXsrfCookieIsRefused()
        {
            var browser = new Browser();
            var page = browser.Get("/About");
            // An unchanged postback succeeds first, so the failure below comes only from the
            // cookie.
            Assert.Equal(HttpStatusCode.OK, browser.Post(page).Status);

            // Replacing the token cookie makes it differ from the token posted in the page's
            // hidden fields.
            browser.Cookies.Add(new System.Uri(page.Url), new Cookie("__AntiXsrfToken", "0123456789abcdef0123456789abcdef"));
            var refused = browser.Post(page);

            Assert.Equal(HttpStatusCode.InternalServerError, refused.Status);
            Assert.Contains("Validation of Anti-XSRF token failed.", refused.Html);
        }

        [Fact]
        public void MenusLinkToTheirPages()
        {
            var browser = new Browser();
            var menus = new[]
            {
                ("/Inicio", new[] { "PrincipalMesero", "PrincipalCajero" }),
                ("/PrincipalMesero", new[] { "Mesas", "MeseroPrin" }),
                ("/MeseroPrin", new[] { "ComandaMesero" }),
                ("/PrincipalCajero", new[] { "MesasCajero" }),
                ("/MesaPrin", new[] { "Mesas", "MesasCajero" }),
                ("/Contact", new string[0]),
            };
            foreach (var (menu, links) in menus)
            {
                var page = browser.Get(menu);
                Assert.Equal(HttpStatusCode.OK, page.Status);
                foreach (var link in links)
                {
                    // Links are relative names without a leading slash, so each one is fetched as
                    // "/" plus the name to check that it loads.
                    Assert.Contains("href=\"" + link + "\"", page.Html);
                    Assert.Equal(HttpStatusCode.OK, browser.Get("/" + link).Status);
                }
            }
        }
    }
}
