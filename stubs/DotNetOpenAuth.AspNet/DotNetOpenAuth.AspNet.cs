// Stand-in for the DotNetOpenAuth.AspNet package, which NuGet does not serve here: the client
// contract that Microsoft.AspNet.Membership.OpenAuth hands requests to, and the result the site
// reads. It talks to no sign-in service; no client is registered by the site.
using System;
using System.Web;

namespace DotNetOpenAuth.AspNet
{
    public interface IAuthenticationClient
    {
        string ProviderName { get; }

        void RequestAuthentication(HttpContextBase context, Uri returnUrl);

        AuthenticationResult VerifyAuthentication(HttpContextBase context);
    }

    public class AuthenticationResult
    {
        public static readonly AuthenticationResult Failed = new AuthenticationResult(false, null, null, null, null);

        public AuthenticationResult(bool isSuccessful, string provider, string providerUserId, string userName, Exception error)
        {
            IsSuccessful = isSuccessful;
            Provider = provider;
            ProviderUserId = providerUserId;
            UserName = userName;
            Error = error;
        }

        public bool IsSuccessful { get; private set; }
        public string Provider { get; private set; }
        public string ProviderUserId { get; private set; }
        public string UserName { get; private set; }
        public Exception Error { get; private set; }
    }
}
