// Stand-in for the Microsoft.AspNet.Membership.OpenAuth package, which NuGet does not serve here.
// Local passwords go through System.Web.Security.Membership; external logins are kept in memory
// and handed to the IAuthenticationClient registered for their provider (the site registers none).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using DotNetOpenAuth.AspNet;

namespace Microsoft.AspNet.Membership.OpenAuth
{
    public static class OpenAuth
    {
        private const string ProviderKey = "__provider__";
        /// <summary>
        /// External logins live only in this list, so they are lost whenever the application
        /// restarts, unlike the package, which keeps them in the membership database.
        /// </summary>
        private static readonly List<OpenAuthAccountData> Accounts = new List<OpenAuthAccountData>();
        // Members created through an external login, which have no password of their own yet.
        private static readonly HashSet<string> WithoutLocalPassword = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        static OpenAuth()
        {
            AuthenticationClients = new AuthenticationClientCollection();
        }

        public static AuthenticationClientCollection AuthenticationClients { get; private set; }

        public static bool IsLocalUrl(string url)
        {
            if (String.IsNullOrEmpty(url))
            {
                return false;
            }
            return url.StartsWith("~/") || (url[0] == '/' && (url.Length == 1 || (url[1] != '/' && url[1] != '\\')));
        }

        public static bool HasLocalPassword(string userName)
        {
            lock (Accounts)
            {
                return System.Web.Security.Membership.GetUser(userName) != null && !WithoutLocalPassword.Contains(userName);
            }
        }

        public static IEnumerable<OpenAuthAccountData> GetAccountsForUser(string userName)
        {
            lock (Accounts)
            {
                return Accounts.Where(a => String.Equals(a.UserName, userName, StringComparison.OrdinalIgnoreCase)).ToList();
            }
        }

        public static CreateResult AddLocalPassword(string userName, string password)
        {
            var user = System.Web.Security.Membership.GetUser(userName);
            try
            {
                if (user == null || !user.ChangePassword(user.ResetPassword(), password))
                {
                    return new CreateResult("The password could not be set.");
                }
            }
            catch (Exception e)
            {
                return new CreateResult(e.Message);
            }
            lock (Accounts)
            {
                WithoutLocalPassword.Remove(userName);
            }
            return new CreateResult(null);
        }

        public static bool DeleteAccount(string userName, string providerName, string providerUserId)
        {
            lock (Accounts)
            {
                return Accounts.RemoveAll(a => String.Equals(a.UserName, userName, StringComparison.OrdinalIgnoreCase)
                    && a.ProviderName == providerName && a.ProviderUserId == providerUserId) > 0;
            }
        }

        public static void RequestAuthentication(string provider, string returnUrl)
        {
            var context = new HttpContextWrapper(HttpContext.Current);
            var url = returnUrl.StartsWith("~/") ? HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/') + returnUrl.Substring(1) : returnUrl;
            url += (url.Contains("?") ? "&" : "?") + ProviderKey + "=" + HttpUtility.UrlEncode(provider);
            AuthenticationClients.Get(provider).RequestAuthentication(context, new Uri(context.Request.Url, url));
        }

        public static string GetProviderNameFromCurrentRequest()
        {
            return HttpContext.Current.Request.QueryString[ProviderKey];
        }

        public static AuthenticationResult VerifyAuthentication(string redirectUrl)
        {
            var client = AuthenticationClients.Find(GetProviderNameFromCurrentRequest());
            return client == null ? AuthenticationResult.Failed : client.VerifyAuthentication(new HttpContextWrapper(HttpContext.Current));
        }

        public static string GetProviderDisplayName(string providerName)
        {
            var client = AuthenticationClients.Find(providerName);
            return client == null ? providerName : client.ProviderName;
        }

        public static bool Login(string providerName, string providerUserId, bool createPersistentCookie)
        {
            OpenAuthAccountData account;
            lock (Accounts)
            {
                account = Accounts.FirstOrDefault(a => a.ProviderName == providerName && a.ProviderUserId == providerUserId);
                if (account == null)
                {
                    return false;
                }
                account.LastUsedUtc = DateTime.UtcNow;
            }
            FormsAuthentication.SetAuthCookie(account.UserName, createPersistentCookie);
            return true;
        }

        public static void AddAccountToExistingUser(string providerName, string providerUserId, string providerUserName, string userName)
        {
            lock (Accounts)
            {
                Accounts.Add(new OpenAuthAccountData(providerName, providerUserId, providerUserName, userName));
            }
        }

        public static CreateResult CreateUser(string providerName, string providerUserId, string providerUserName, string membershipUserName)
        {
            MembershipCreateStatus status;
            var password = System.Web.Security.Membership.GeneratePassword(16, 2);
            System.Web.Security.Membership.CreateUser(membershipUserName, password, null, null, null, true, out status);
            if (status != MembershipCreateStatus.Success)
            {
                return new CreateResult(status.ToString());
            }
            lock (Accounts)
            {
                WithoutLocalPassword.Add(membershipUserName);
            }
            AddAccountToExistingUser(providerName, providerUserId, providerUserName, membershipUserName);
            return new CreateResult(null);
        }
    }

    public class AuthenticationClientCollection
    {
        private readonly List<IAuthenticationClient> _clients = new List<IAuthenticationClient>();

        public void Add(IAuthenticationClient client)
        {
            lock (_clients)
            {
                _clients.Add(client);
            }
        }

        public IEnumerable<ProviderDetails> GetAll()
        {
            lock (_clients)
            {
                return _clients.Select(c => new ProviderDetails(c.ProviderName)).ToList();
            }
        }

        internal IAuthenticationClient Find(string providerName)
        {
            lock (_clients)
            {
                return _clients.FirstOrDefault(c => String.Equals(c.ProviderName, providerName, StringComparison.OrdinalIgnoreCase));
            }
        }

        internal IAuthenticationClient Get(string providerName)
        {
            var client = Find(providerName);
            if (client == null)
            {
                throw new InvalidOperationException("No external login provider is registered as " + providerName + ".");
            }
            return client;
        }
    }

    public class ProviderDetails
    {
        public ProviderDetails(string providerName)
        {
            ProviderName = providerName;
            ProviderDisplayName = providerName;
        }

        public string ProviderName { get; private set; }
        public string ProviderDisplayName { get; private set; }
    }

    public class OpenAuthAccountData
    {
        public OpenAuthAccountData(string providerName, string providerUserId, string providerUserName, string userName)
        {
            ProviderName = providerName;
            ProviderDisplayName = providerName;
            ProviderUserId = providerUserId;
            ProviderUserName = providerUserName;
            UserName = userName;
        }

        public string ProviderName { get; private set; }
        public string ProviderDisplayName { get; private set; }
        public string ProviderUserId { get; private set; }
        public string ProviderUserName { get; private set; }
        public DateTime? LastUsedUtc { get; internal set; }
        internal string UserName { get; private set; }
    }

    public class CreateResult
    {
        public CreateResult(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public bool IsSuccessful { get { return ErrorMessage == null; } }
        public string ErrorMessage { get; private set; }
    }
}
