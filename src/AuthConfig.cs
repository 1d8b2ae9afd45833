/*
 * Holds the OpenAuth setup hook. RegisterOpenAuth has an empty body, so it registers no clients.
 */
using System.Web;
using System.Web.Security;
using DotNetOpenAuth.AspNet;
using Microsoft.AspNet.Membership.OpenAuth;

namespace CajaPuntoV
{
    internal static class AuthConfig
    {
        public static void RegisterOpenAuth()
        {
        }
    }
}
