// Stand-in for the Microsoft.AspNet.FriendlyUrls package, which NuGet does not serve here.
// It holds only what the site calls: EnableFriendlyUrls (pages reached without ".aspx", the
// view switch route) and the resolver that tells whether the mobile view is chosen.
using System;
using System.Web;
using System.Web.Compilation;
using System.Web.Hosting;
using System.Web.Routing;
using System.Web.Security;
using System.Web.UI;
using Microsoft.AspNet.FriendlyUrls.Resolvers;

namespace Microsoft.AspNet.FriendlyUrls
{
    public static class FriendlyUrlExtensions
    {
        internal const string ViewCookie = "__FriendlyUrls_View";

        public static void EnableFriendlyUrls(this RouteCollection routes)
        {
            routes.Add("AspNet.FriendlyUrls.SwitchView", new Route("__FriendlyUrls_SwitchView/{newView}", new SwitchViewHandler()));
            // Pages named with ".aspx" come through the route too, so that every page gets the view.
            routes.RouteExistingFiles = true;
            routes.Add(new FriendlyUrlRoute());
        }
    }

    /// <summary>
    /// Matches "~/Some/Page" or "~/Some/Page.aspx" when "~/Some/Page.aspx" exists and serves that
    /// page, with the mobile master in the mobile view.
    /// </summary>
    internal class FriendlyUrlRoute : RouteBase, IRouteHandler
    {
        public override RouteData GetRouteData(HttpContextBase httpContext)
        {
            var path = PagePath(httpContext);
            return path != null && HostingEnvironment.VirtualPathProvider.FileExists(path) ? new RouteData(this, this) : null;
        }

        public override VirtualPathData GetVirtualPath(RequestContext requestContext, RouteValueDictionary values)
        {
            return null;
        }

        public IHttpHandler GetHttpHandler(RequestContext requestContext)
        {
            var context = requestContext.HttpContext;
            var path = PagePath(context);
            // As ASP.NET's page routes do, the rules of web.config for the physical page apply.
            if (!UrlAuthorizationModule.CheckUrlAccessForPrincipal(path, context.User, context.Request.HttpMethod))
            {
                return new UnauthorizedHandler();
            }
            var page = (Page)BuildManager.CreateInstanceFromVirtualPath(path, typeof(Page));
            if (WebFormsFriendlyUrlResolver.IsMobileView(context))
            {
                page.PreInit += (sender, e) =>
                {
                    // "~/Site.Master" becomes "~/Site.Mobile.Master" where that file exists.
                    var mobileMaster = page.MasterPageFile == null ? null
                        : page.MasterPageFile.Substring(0, page.MasterPageFile.Length - ".Master".Length) + ".Mobile.Master";
                    if (mobileMaster != null && HostingEnvironment.VirtualPathProvider.FileExists(mobileMaster))
                    {
                        page.MasterPageFile = mobileMaster;
                    }
                };
            }
            return page;
        }

        private static string PagePath(HttpContextBase context)
        {
            var path = context.Request.AppRelativeCurrentExecutionFilePath;
            return path.EndsWith("/") ? null : path.EndsWith(".aspx", StringComparison.OrdinalIgnoreCase) ? path : path + ".aspx";
        }
    }

    internal class UnauthorizedHandler : IHttpHandler
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            // Forms authentication turns the 401 into a redirect to the login page.
            context.Response.StatusCode = 401;
            context.ApplicationInstance.CompleteRequest();
        }
    }

    /// <summary>
    /// Keeps the view named by {newView} in a cookie and returns to the local ReturnUrl.
    /// </summary>
    internal class SwitchViewHandler : IRouteHandler, IHttpHandler
    {
        private string _newView;

        public bool IsReusable { get { return false; } }

        public IHttpHandler GetHttpHandler(RequestContext requestContext)
        {
            return new SwitchViewHandler { _newView = (string)requestContext.RouteData.Values["newView"] };
        }

        public void ProcessRequest(HttpContext context)
        {
            context.Response.Cookies.Set(new HttpCookie(FriendlyUrlExtensions.ViewCookie, _newView) { HttpOnly = true });
            var returnUrl = context.Request.QueryString["ReturnUrl"];
            var isLocal = returnUrl != null && returnUrl.StartsWith("/") && !returnUrl.StartsWith("//") && !returnUrl.StartsWith("/\\");
            context.Response.Redirect(isLocal ? returnUrl : "~/");
        }
    }
}

namespace Microsoft.AspNet.FriendlyUrls.Resolvers
{
    public class WebFormsFriendlyUrlResolver
    {
        /// <summary>
        /// The view kept by the switch, else what the browser says of itself.
        /// </summary>
        public static bool IsMobileView(HttpContextBase httpContext)
        {
            var kept = httpContext.Request.Cookies[FriendlyUrlExtensions.ViewCookie];
            if (kept != null)
            {
                return String.Equals(kept.Value, "Mobile", StringComparison.OrdinalIgnoreCase);
            }
            return httpContext.Request.Browser.IsMobileDevice;
        }
    }
}
