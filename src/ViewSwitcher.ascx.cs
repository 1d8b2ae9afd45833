/*
 * Renders a link that toggles between the mobile and desktop views, returning afterwards to the
 * current page.
 */
using System;
using System.Web;
using System.Web.Routing;
using System.Web.UI;
using Microsoft.AspNet.FriendlyUrls.Resolvers;

namespace CajaPuntoV
{
    public partial class ViewSwitcher : UserControl
    {
        protected string CurrentView { get; private set; }
        protected string AlternateView { get; private set; }
        protected string SwitchUrl { get; private set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            var isMobile = WebFormsFriendlyUrlResolver.IsMobileView(new HttpContextWrapper(Context));
            CurrentView = isMobile ? "Mobile" : "Desktop";
            AlternateView = isMobile ? "Desktop" : "Mobile";

            var switchViewRouteName = "AspNet.FriendlyUrls.SwitchView";
            var switchUrlRoute = RouteTable.Routes[switchViewRouteName];

            // Without the switch route registered there is no URL to build, so the control hides
            // itself.
            if (switchUrlRoute == null)
            {
                Visible = false;
                return;
            }

            // On a desktop view this builds the route to Mobile; the current raw URL is then
            // appended, encoded, as ReturnUrl.
            var newViewPath = GetRouteUrl(switchViewRouteName, new { newView = AlternateView });
            // Transfer the value of the current ReturnUrl
            newViewPath = newViewPath + "?ReturnUrl=" + HttpUtility.UrlEncode(Request.RawUrl);
            SwitchUrl = newViewPath;
        }
    }
}
