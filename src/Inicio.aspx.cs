/*
 * Code-behind for Inicio; the page load handler performs no work.
 */
using System;
using System.Web.UI;

namespace CajaPuntoV
{
    public partial class Inicio : Page
    {
        protected void Page_Load(object sender, EventArgs e) { }
    }
}
