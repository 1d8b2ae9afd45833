/*
 * Lets a waiter pick a table and passes the choice to ComandaDMesero.aspx through session state.
 * ListView1 handles a table taken with the account typed into TextBox1. ListView2 handles a table
 * with an open account, whose number is read from the row's LabelCuenta label.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using AjaxControlToolkit;
using System.Data.SqlClient;

namespace CajaPuntoV
{
    public partial class Mesas : System.Web.UI.Page
    {
        System.Data.SqlClient.SqlDataReader dr;
        SqlCommand cmComando;
        private SqlCommand cmGraba;
        DataTable dt;
        private SqlDataAdapter da;
        String URL;
        public string MesCuota, YearCuota;
        int x; Decimal canti;
        DropDownList ComboTipo = new DropDownList();
        Image ImageX = new Image();
        int CuentaAbierta;

        decimal Total, Avance, SumaP, PrecioP;
        long ConsecOrden;

        String sTabla, RutaC, Alerta, StrRefe, StrFecha; Boolean SwAlta;
        private SqlConnection cnnConsulta, cnnGraba;

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
        protected void ListView1_SelectedIndexChanging(object sender, ListViewSelectEventArgs e)
        {

            String Mesa = ListView1.DataKeys[e.NewSelectedIndex].Value.ToString();
            Session["Mesa"] = Mesa;
            Session["Cuenta"] = TextBox1.Text;
            URL = "~/ComandaDMesero.aspx";
            // Response.Redirect with only a URL ends the current response, so nothing after it
            // runs in this request.
            Response.Redirect(URL);
        }
        protected void ListView2_SelectedIndexChanging(object sender, ListViewSelectEventArgs e)
        {

            String Mesa = ListView2.DataKeys[e.NewSelectedIndex].Value.ToString();
            string LabelCuenta = ((System.Web.UI.WebControls.Label)ListView2.Items[e.NewSelectedIndex].FindControl("LabelCuenta")).Text;

            // Convert.ToInt16 throws unless the label holds a whole number from -32768 to 32767,
            // so only such accounts reach the redirect; the session keeps the label text.
            CuentaAbierta = Convert.ToInt16(LabelCuenta);
            Session["Mesa"] = Mesa;
            Session["Cuenta"] = LabelCuenta;
            URL = "~/ComandaDMesero.aspx";
            Response.Redirect(URL);
        }
    }
}
