/*
 * Code-behind for a page whose markup holds an AJAX toolkit script manager; its Page_Load does
 * nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data.OleDb;
using AjaxControlToolkit;

namespace CajaPuntoV {
    public partial class CierreNota : System.Web.UI.Page {
        protected void Page_Load(object sender, EventArgs e) {
        }
    }
}
