/*
 * Lets the cashier choose a table and hands it to ComandaDCajero.aspx through the Mesa and Cuenta
 * session values. ListView1 pairs the chosen table with the account entered in TextBox1. ListView2
 * takes the account number shown in the selected row's LabelCuenta label.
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
    public partial class MesasCajero : System.Web.UI.Page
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
            URL = "~/ComandaDCajero.aspx";
            // Redirecting with only a URL ends this response, so the session values set above are
            // what the next page sees.
            Response.Redirect(URL);
        }
        protected void ListView2_SelectedIndexChanging(object sender, ListViewSelectEventArgs e)
        {

            String Mesa = ListView2.DataKeys[e.NewSelectedIndex].Value.ToString();
            string LabelCuenta = ((System.Web.UI.WebControls.Label)ListView2.Items[e.NewSelectedIndex].FindControl("LabelCuenta")).Text;

            // A label that is not a whole number within the Int16 range makes this throw and no
            // redirect happens; the session stores the original text.
            CuentaAbierta = Convert.ToInt16(LabelCuenta);
            Session["Mesa"] = Mesa;
            Session["Cuenta"] = LabelCuenta;
            URL = "~/ComandaDCajero.aspx";
            Response.Redirect(URL);
        }
    }
}
