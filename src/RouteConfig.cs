using System.Web;
using System.Web.Routing;
using Microsoft.AspNet.FriendlyUrls;

namespace CajaPuntoV
{
    public static class RouteConfig
    {
        /// <summary>
        /// Friendly URLs let links leave out ".aspx", as in "~/Account/Manage".
        /// </summary>
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.EnableFriendlyUrls();
        }
    }
}
