using System;
using System.Web;
using DotNetOpenAuth.AspNet;
using Microsoft.AspNet.Membership.OpenAuth;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace CajaPuntoV.Account
{
    public partial class OpenAuthProviders : System.Web.UI.UserControl
    {
        /// <summary>
        /// Set by the hosting page; when not empty it is carried on the callback URL to
        /// RegisterExternalLogin.
        /// </summary>
        public string ReturnUrl { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding happens in PreRenderComplete, so the provider list is filled after any
            // postback handling, on every request.
            Page.PreRenderComplete += Page_PreRenderComplete;

            if (IsPostBack)
            {
                // This code runs when the user clicks a provider button, and ultimately
                // sets this web app up to be redirected to the appropriate external login service.

                // Look to see if the button that was clicked was one of our providers
                // and if so, submit an external login request.
                string provider = Request.Form["provider"];
                // A null provider means some other control posted back, so no external login is
                // requested.
                if (provider != null)
                {
                    // Compose an OAuth return_url manually.  We do this specifically so that the Login.aspx
                    // page isn't part of it.  Some of the popup window solutions don't play will with this
                    // otherwise, such as DNOA's.
                    string redirect = "~/Account/RegisterExternalLogin";
                    if (!String.IsNullOrEmpty(ReturnUrl))
                    {
                        // ResolveUrl turns a "~/" path into an application path before encoding,
                        // so RegisterExternalLogin receives a usable URL.
                        var resolvedReturnUrl = ResolveUrl(ReturnUrl);
                        redirect += "?ReturnUrl=" + HttpUtility.UrlEncode(resolvedReturnUrl);
                    }
                    OpenAuth.RequestAuthentication(provider, redirect);
                }
            }
        }

        protected void Page_PreRenderComplete(object sender, EventArgs e)
        {
            providersList.DataSource = OpenAuth.AuthenticationClients.GetAll();
            providersList.DataBind();
        }

        protected T Item<T>() where T : class
        {
            // since the DataItem type for each DataItem is different, let's write this
            // method to cast the value dynamically (as we use it in two different places)
            return (Page.GetDataItem() as T);
        }
    }
}
