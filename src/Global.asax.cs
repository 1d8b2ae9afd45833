/*
 * Sets up OpenAuth through AuthConfig, then adds the site's routes, once when the application
 * starts.
 */
using System;
using System.Web;
using System.Web.Routing;

namespace CajaPuntoV
{
    public class Global : HttpApplication
    {
        void Application_Start(object sender, EventArgs e)
        {
            AuthConfig.RegisterOpenAuth();
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }
    }
}
