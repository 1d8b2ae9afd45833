/*
 * Code-behind for the mobile master page; its load handler is empty.
 */
using System;
using System.Web.UI;

namespace CajaPuntoV
{
    public partial class Site_Mobile : MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
