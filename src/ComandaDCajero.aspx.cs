using System;
using System.Configuration;
using System.Data;
using System.Linq;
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
    public partial class ComandaDCajero : System.Web.UI.Page {
        SqlDataReader dr;
        SqlCommand cmComando, cmCuotas;
        DataTable dt;
        SqlDataAdapter da;

        private string URL;
        public string MesCuota, YearCuota;
        private int x;
        private decimal canti, Total, Avance, SumaP, PrecioP;
        private long ConsecOrden;

        private string sTabla, RutaC, Alerta, StrRefe, StrFecha;
        private Boolean SwAlta;
        SqlConnection cnnLogin, ConColegio2;
        private DropDownList ComboTipo = new DropDownList();
        private Image ImageX = new Image();
        /// <summary>
        /// This runs on every request, postbacks included, before any click or paging handler.
        /// Those handlers use the connections and commands created here.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            // ServerClick fires after Load, so attaching the handlers here on each request is in
            // time for the click.
            TodosP.ServerClick += new EventHandler(this.TodosP_ServerClick);
            NombreAlfa.ServerClick += new EventHandler(this.NombreAlfa_ServerClick);

            // Both connections use the "PuntoVta" string; cnnLogin serves the reads and
            // ConColegio2 the insert.
            RutaC = ConfigurationManager.ConnectionStrings["PuntoVta"].ConnectionString;
            cnnLogin = new SqlConnection(RutaC);
            ConColegio2 = new SqlConnection(RutaC);
            cmComando = new SqlCommand();
            cmCuotas = new SqlCommand();
            dt = new DataTable();
            sTabla = "Select idProducto,Descripcion,Precio,Imagen From ProductosNuevo order by idProducto";
            // Only the first request starts on all products; a postback keeps the search for paging.
            if (!IsPostBack) {
                Session["Filtro"] = sTabla;
            }
        }

        /// <summary>
        /// Adds the selected product to the order of the table and account held in session. It
        /// looks up the price, takes the next line number, and inserts the line with its total.
        /// </summary>
        protected void ListView2_SelectedIndexChanging(object sender, ListViewSelectEventArgs e) {
            // capturar la linea seleccionada
            string IDProducto = ListView2.DataKeys[e.NewSelectedIndex].Value.ToString();
            TextBox textCantidad = (TextBox)ListView2.Items[e.NewSelectedIndex].FindControl("TextCant");
            // Convert.ToDecimal parses with the current culture and throws on empty or non-numeric
            // text.
            canti = Convert.ToDecimal(textCantidad.Text);
            try
            {
                cnnLogin.Open();
                ConColegio2.Open();
                sTabla = "select Precio From ProductosNuevo where idProducto= @idProducto";
                cmComando.Parameters.Clear();
                cmComando.Connection = cnnLogin;
                cmComando.CommandText = sTabla;
                cmComando.Parameters.AddWithValue("@idProducto", IDProducto);
                dr = cmComando.ExecuteReader();
                // An unknown product gets price 0, so its line total is 0 as well.
                if (dr.HasRows) { // si esta retorna true
                    dr.Read();
                    PrecioP = Convert.ToDecimal(dr["Precio"].ToString());
                }
                else {
                    PrecioP =0;
                }
                dr.Close();
                // Rows come back highest Consec first, so the first row read holds the last line
                // number used for this table and account.
                sTabla = "select Consec from ordenproducto where mesa= @Mesa And cuenta= @Cuenta order by consec desc";
                cmComando.Parameters.Clear();
                cmComando.Connection = cnnLogin;
                cmComando.CommandText = sTabla;
                cmComando.Parameters.AddWithValue("@Mesa", Session["Mesa"].ToString());
                cmComando.Parameters.AddWithValue("@Cuenta", Session["Cuenta"].ToString());
                dr = cmComando.ExecuteReader();
                if (dr.HasRows) { // si esta retorna true
                    dr.Read();
                    ConsecOrden = Convert.ToInt64(dr["Consec"].ToString());
                }
                else {
                    ConsecOrden =0;
                }
                dr.Close();
                // With no earlier line this gives 1; with lines 1 to 3 present it gives 4.
                ConsecOrden = ConsecOrden + 1;
                // Values are positional, so the parameter order must match the OrdenProducto column
                // order.
                sTabla = "Insert into OrdenProducto Values(@NumOrden,@Consec,@Comanda,@Cantidad,@Producto,@Precio,@Valor,@Mesa,@Cuenta)";
                cmCuotas.Parameters.Clear();
                cmCuotas.Connection = ConColegio2;
                cmCuotas.CommandText = sTabla;
                cmCuotas.Parameters.Add("@NumOrden", SqlDbType.BigInt);
                // Consec is sent as SmallInt, so it only fits up to 32767.
                cmCuotas.Parameters.Add("@Consec", SqlDbType.SmallInt);
                cmCuotas.Parameters.Add("@Comanda", SqlDbType.BigInt);
                cmCuotas.Parameters.Add("@Cantidad", SqlDbType.Float);
                cmCuotas.Parameters.Add("@Producto", SqlDbType.BigInt);
                cmCuotas.Parameters.Add("@Precio", SqlDbType.Money);
                cmCuotas.Parameters.Add("@Valor", SqlDbType.Money);
                cmCuotas.Parameters.Add("@Mesa", SqlDbType.SmallInt);
                cmCuotas.Parameters.Add("@Cuenta", SqlDbType.SmallInt);
                // NumOrden is always stored as 0 here; the Comanda number comes from TextBox1.
                cmCuotas.Parameters["@NumOrden"].Value = 0;
                cmCuotas.Parameters["@Consec"].Value = ConsecOrden;
                cmCuotas.Parameters["@Comanda"].Value = TextBox1.Text;
                cmCuotas.Parameters["@Cantidad"].Value = canti;
                cmCuotas.Parameters["@Producto"].Value = IDProducto;
                cmCuotas.Parameters["@Precio"].Value = PrecioP;
                // Line total is price times quantity; for example, 12.50 × 3 = 37.50.
                cmCuotas.Parameters["@Valor"].Value = (PrecioP * canti);
                // Session["Mesa"] and Session["Cuenta"] must hold short integers; they select the last
                // line above and are also stored on the new one.
                cmCuotas.Parameters["@Mesa"].Value = Convert.ToInt16(Session["Mesa"].ToString());
                cmCuotas.Parameters["@Cuenta"].Value = Convert.ToInt16(Session["Cuenta"].ToString());
                x = cmCuotas.ExecuteNonQuery();
                // Rebinding after the insert makes the grid show the new line.
                GridView1.DataBind();
            }
            finally
            {
                cnnLogin.Close();
                ConColegio2.Close();
            }
             // Clears the scroll position kept by the partial postback and jumps to the top of the
             // page after an item is added.
             string script = "Sys.WebForms.PageRequestManager.getInstance()._scrollPosition = null; window.scrollTo(0, 0);";
             ScriptManager.RegisterStartupScript(this, this.GetType(), "key", script, true);
        }
        private void TodosP_ServerClick(Object sender, System.EventArgs e)
        {
            // Prefix search: products whose description starts with the text in TextBox3. The
            // query text is kept in session for paging.
            sTabla = "Select idProducto,Descripcion,Precio,Imagen From ProductosNuevo where Descripcion like @Descripcion + '%'  order by idProducto";
            Session["Filtro"] = sTabla;
            // The Descripcion parameter is added only once; later searches change only its value,
            // so it is never duplicated.
            Parameter descripcionParam = SqlDataSource2.SelectParameters["Descripcion"];
            if (descripcionParam != null) {
                descripcionParam.DefaultValue = TextBox3.Text;
            }
            else {
                SqlDataSource2.SelectParameters.Add("Descripcion", TextBox3.Text);
            }
            SqlDataSource2.SelectCommand = sTabla;
            SqlDataSource2.Select(System.Web.UI.DataSourceSelectArguments.Empty);
            SqlDataSource2.DataBind();
            ListView2.DataBind();
        }

        private void NombreAlfa_ServerClick(Object sender, System.EventArgs e)
        {
            sTabla = "Select idProducto,Descripcion,Precio,Imagen From ProductosNuevo order by idProducto";
            Session["Filtro"] = sTabla;
            SqlDataSource2.SelectCommand = sTabla;
            SqlDataSource2.Select(System.Web.UI.DataSourceSelectArguments.Empty);
            SqlDataSource2.DataBind();
            ListView2.DataBind();
        }

        protected void ListView2_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
            // Paging rebinds with the query text held in Session["Filtro"].
            sTabla = Session["Filtro"].ToString();
            SqlDataSource2.SelectCommand = sTabla;
            SqlDataSource2.Select(System.Web.UI.DataSourceSelectArguments.Empty);
            SqlDataSource2.DataBind();
            ListView2.DataBind();
        }
    }

}
