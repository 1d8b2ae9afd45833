/*
 * Records chosen products as OrdenProducto lines for the session's Mesa and Cuenta. Each request
 * builds new connections and commands. On first load only, the all-products query is placed in
 * session. The search buttons choose between a description-prefix filter and the full list and
 * save that choice for paging. A row selection looks up the price and the highest existing consec
 * for the same Mesa and Cuenta, inserts the next line, and refreshes GridView1.
 */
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
    public partial class ComandaDMesero : System.Web.UI.Page {
        /// <summary>
        /// Shared by the price and sequence lookups; each lookup closes it before the command runs
        /// again.
        /// </summary>
        SqlDataReader dr;
        SqlCommand cmComando, cmGraba;
        DataTable dt;
        SqlDataAdapter da;

        private string URL;
        public string MesCuota, YearCuota;
        private int x;
        /// <summary>
        /// canti and PrecioP carry the quantity and price into the insert within one request.
        /// </summary>
        private decimal canti, Total, Avance, SumaP, PrecioP;
        private long ConsecOrden;

        private string sTabla, RutaC, Alerta, StrRefe, StrFecha;
        private Boolean SwAlta;
        SqlConnection cnnConsulta, cnnGraba;
        private DropDownList ComboTipo = new DropDownList();
        private Image ImageX = new Image();
        /// <summary>
        /// Attaching the button handlers here on each load lets their ServerClick events fire on
        /// postback.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            TodosP.ServerClick += new EventHandler(this.TodosP_ServerClick);
            NombreAlfa.ServerClick += new EventHandler(this.NombreAlfa_ServerClick);

            // One connection string serves both connections: cnnConsulta reads, cnnGraba inserts.
            RutaC = ConfigurationManager.ConnectionStrings["PuntoVta"].ConnectionString;
            cnnConsulta = new SqlConnection(RutaC);
            cnnGraba = new SqlConnection(RutaC);
            cmComando = new SqlCommand();
            cmGraba = new SqlCommand();
            dt = new DataTable();
            sTabla = "Select idProducto,Descripcion,Precio,Imagen From ProductosNuevo order by idProducto";
            // Only the first request starts on all products; a postback keeps the search for paging.
            if (!IsPostBack) {
                Session["Filtro"] = sTabla;
            }
        }

        /// <summary>
        /// The selected row supplies both the product key and the quantity typed into its TextCant
        /// box.
        /// </summary>
        protected void ListView2_SelectedIndexChanging(object sender, ListViewSelectEventArgs e) {
            // capturar la linea seleccionada
            string IDProducto = ListView2.DataKeys[e.NewSelectedIndex].Value.ToString();
            TextBox textCantidad = (TextBox)ListView2.Items[e.NewSelectedIndex].FindControl("TextCant");
            // Non-numeric or blank quantity text throws at this point, before any connection
            // opens.
            canti = Convert.ToDecimal(textCantidad.Text);
            try {
                cnnConsulta.Open();
                cnnGraba.Open();
                sTabla = "select Precio From ProductosNuevo where idProducto= @idProducto";
                cmComando.Parameters.Clear();
                cmComando.Connection = cnnConsulta;
                cmComando.CommandText = sTabla;
                cmComando.Parameters.AddWithValue("@idProducto", IDProducto);
                dr = cmComando.ExecuteReader();
                // A product with no row gets price 0, so the inserted line has value 0.
                if (dr.HasRows) { // si esta retorna true
                    dr.Read();
                    PrecioP = Convert.ToDecimal(dr["Precio"].ToString());
                } else {
                    PrecioP = 0;
                }
                dr.Close();
                sTabla = "select Consec from ordenproducto where mesa= @Mesa And cuenta= @Cuenta order by consec desc";
                cmComando.Parameters.Clear();
                cmComando.Connection = cnnConsulta;
                cmComando.CommandText = sTabla;
                // Mesa and Cuenta come from session; if either key is missing, ToString throws.
                cmComando.Parameters.AddWithValue("@Mesa", Session["Mesa"].ToString());
                cmComando.Parameters.AddWithValue("@Cuenta", Session["Cuenta"].ToString());
                dr = cmComando.ExecuteReader();
                // With consec sorted in descending order, the first row read is the largest
                // number.
                if (dr.HasRows) { // si esta retorna true
                    dr.Read();
                    ConsecOrden = Convert.ToInt64(dr["Consec"].ToString());
                } else {
                    ConsecOrden = 0;
                }
                dr.Close();
                // Example: existing consec values 1, 2 and 5 give 6; no rows gives 1.
                ConsecOrden = ConsecOrden + 1;
                // With no column list, the values must follow the column order of the table.
                sTabla = "Insert into OrdenProducto Values(@NumOrden,@Consec,@Comanda,@Cantidad,@Producto,@Precio,@Valor,@Mesa,@Cuenta)";
                cmGraba.Parameters.Clear();
                cmGraba.Connection = cnnGraba;
                cmGraba.CommandText = sTabla;
                cmGraba.Parameters.Add("@NumOrden", SqlDbType.BigInt);
                cmGraba.Parameters.Add("@Consec", SqlDbType.SmallInt);
                cmGraba.Parameters.Add("@Comanda", SqlDbType.BigInt);
                cmGraba.Parameters.Add("@Cantidad", SqlDbType.Float);
                cmGraba.Parameters.Add("@Producto", SqlDbType.BigInt);
                cmGraba.Parameters.Add("@Precio", SqlDbType.Money);
                cmGraba.Parameters.Add("@Valor", SqlDbType.Money);
                cmGraba.Parameters.Add("@Mesa", SqlDbType.SmallInt);
                cmGraba.Parameters.Add("@Cuenta", SqlDbType.SmallInt);
                // Each line inserted here gets NumOrden 0.
                cmGraba.Parameters["@NumOrden"].Value = 0;
                cmGraba.Parameters["@Consec"].Value = ConsecOrden;
                // The text of TextBox1 is sent as BigInt, so non-numeric text fails when the
                // command executes.
                cmGraba.Parameters["@Comanda"].Value = TextBox1.Text;
                cmGraba.Parameters["@Cantidad"].Value = canti;
                cmGraba.Parameters["@Producto"].Value = IDProducto;
                cmGraba.Parameters["@Precio"].Value = PrecioP;
                // Valor is price times quantity; for example, 8.00 × 3 = 24.00.
                cmGraba.Parameters["@Valor"].Value = (PrecioP * canti);
                cmGraba.Parameters["@Mesa"].Value = Convert.ToInt16(Session["Mesa"].ToString());
                cmGraba.Parameters["@Cuenta"].Value = Convert.ToInt16(Session["Cuenta"].ToString());
                x = cmGraba.ExecuteNonQuery();
                // Refreshes GridView1 so the inserted line is listed.
                GridView1.DataBind();
            } finally {
                cnnConsulta.Close();
                cnnGraba.Close();
            }
            // Clears the scroll position saved by the partial postback and scrolls to the top
            // after the update.
            string script = "Sys.WebForms.PageRequestManager.getInstance()._scrollPosition = null; window.scrollTo(0, 0);";
            ScriptManager.RegisterStartupScript(this, this.GetType(), "key", script, true);
        }
        private void TodosP_ServerClick(Object sender, System.EventArgs e) {
            // The SQL adds '%' after the typed text, so only descriptions starting with it match.
            sTabla = "Select idProducto,Descripcion,Precio,Imagen From ProductosNuevo where Descripcion like @Descripcion + '%'  order by idProducto";
            // Stored so paging keeps this filter.
            Session["Filtro"] = sTabla;
            // Reuses the Descripcion parameter when it exists; otherwise adds it once with the
            // typed text.
            Parameter descripcionParam = SqlDataSource2.SelectParameters["Descripcion"];
            if (descripcionParam != null) {
                descripcionParam.DefaultValue = TextBox3.Text;
            } else {
                SqlDataSource2.SelectParameters.Add("Descripcion", TextBox3.Text);
            }
            SqlDataSource2.SelectCommand = sTabla;
            SqlDataSource2.Select(System.Web.UI.DataSourceSelectArguments.Empty);
            SqlDataSource2.DataBind();
            ListView2.DataBind();
        }

        private void NombreAlfa_ServerClick(Object sender, System.EventArgs e) {
            // Switches back to the unfiltered list and saves it as the query for paging.
            sTabla = "Select idProducto,Descripcion,Precio,Imagen From ProductosNuevo order by idProducto";
            Session["Filtro"] = sTabla;
            SqlDataSource2.SelectCommand = sTabla;
            SqlDataSource2.Select(System.Web.UI.DataSourceSelectArguments.Empty);
            SqlDataSource2.DataBind();
            ListView2.DataBind();
        }

        protected void ListView2_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e) {
            // Paging takes the query from session, so the last search or full list stays in effect
            // across pages.
            sTabla = Session["Filtro"].ToString();
            SqlDataSource2.SelectCommand = sTabla;
            SqlDataSource2.Select(System.Web.UI.DataSourceSelectArguments.Empty);
            SqlDataSource2.DataBind();
            ListView2.DataBind();
        }
    }

}
