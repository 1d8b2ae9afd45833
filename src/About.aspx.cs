/*
 * Code-behind for the About page; Page_Load runs but changes nothing.
 */
using System;

namespace CajaPuntoV
{
    public partial class About : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
