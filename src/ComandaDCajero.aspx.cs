/*
 * Adds products as order lines for the Mesa and Cuenta values held in session. Page_Load builds
 * fresh connections and commands on every request. Two search buttons switch SqlDataSource2
 * between a description-prefix search and the full product list, and save the chosen query so
 * paging can run it again. Selecting a product reads its price and the highest existing sequence
 * number for that Mesa and Cuenta. It then inserts the next line into OrdenProducto and rebinds
 * GridView1.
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
    public partial class ComandaDCajero : System.Web.UI.Page {
        /// <summary>
        /// One reader is shared by both lookups in the selection handler. Each lookup closes it
        /// before the command is reused.
        /// </summary>
        SqlDataReader dr;
        SqlCommand cmComando, cmGraba;
        DataTable dt;
        SqlDataAdapter da;

        private string URL;
        public string MesCuota, YearCuota;
        private int x;
        /// <summary>
        /// Values for a single request; canti and PrecioP hold the chosen quantity and the price
        /// that was looked up.
        /// </summary>
        private decimal canti, Total, Avance, SumaP, PrecioP;
        private long ConsecOrden;

        private string sTabla, RutaC, Alerta, StrRefe, StrFecha;
        private Boolean SwAlta;
        SqlConnection cnnConsulta, cnnGraba;
        private DropDownList ComboTipo = new DropDownList();
        private Image ImageX = new Image();
        /// <summary>
        /// The HTML button handlers are attached in code, so they must be attached again on each
        /// load, before postback events are raised.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            TodosP.ServerClick += new EventHandler(this.TodosP_ServerClick);
            NombreAlfa.ServerClick += new EventHandler(this.NombreAlfa_ServerClick);

            // Both connections use the "PuntoVta" string; cnnConsulta serves the reads and
            // cnnGraba the insert.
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
        /// Runs when a row's select command fires. The row's data key gives the product, and its
        /// TextCant box gives the quantity.
        /// </summary>
        protected void ListView2_SelectedIndexChanging(object sender, ListViewSelectEventArgs e) {
            // capturar la linea seleccionada
            string IDProducto = ListView2.DataKeys[e.NewSelectedIndex].Value.ToString();
            TextBox textCantidad = (TextBox)ListView2.Items[e.NewSelectedIndex].FindControl("TextCant");
            // An empty or non-numeric quantity throws here, before any connection is opened.
            canti = Convert.ToDecimal(textCantidad.Text);
            try
            {
                cnnConsulta.Open();
                cnnGraba.Open();
                sTabla = "select Precio From ProductosNuevo where idProducto= @idProducto";
                cmComando.Parameters.Clear();
                cmComando.Connection = cnnConsulta;
                cmComando.CommandText = sTabla;
                cmComando.Parameters.AddWithValue("@idProducto", IDProducto);
                dr = cmComando.ExecuteReader();
                // Takes the price from the first row. An unknown product gets price 0, so its line
                // is worth 0.
                if (dr.HasRows) { // si esta retorna true
                    dr.Read();
                    PrecioP = Convert.ToDecimal(dr["Precio"].ToString());
                }
                else {
                    PrecioP =0;
                }
                dr.Close();
                sTabla = "select Consec from ordenproducto where mesa= @Mesa And cuenta= @Cuenta order by consec desc";
                cmComando.Parameters.Clear();
                cmComando.Connection = cnnConsulta;
                cmComando.CommandText = sTabla;
                // Session Mesa and Cuenta must be set before a selection; a missing key makes
                // ToString throw.
                cmComando.Parameters.AddWithValue("@Mesa", Session["Mesa"].ToString());
                cmComando.Parameters.AddWithValue("@Cuenta", Session["Cuenta"].ToString());
                dr = cmComando.ExecuteReader();
                // Rows are sorted by consec in descending order, so the first row holds the
                // highest number.
                if (dr.HasRows) { // si esta retorna true
                    dr.Read();
                    ConsecOrden = Convert.ToInt64(dr["Consec"].ToString());
                }
                else {
                    ConsecOrden =0;
                }
                dr.Close();
                // Gives the next sequence number: a Mesa and Cuenta with lines up to 3 gets 4, and
                // one with no lines gets 1.
                ConsecOrden = ConsecOrden + 1;
                // The insert names no columns, so the nine values must match the column order of
                // OrdenProducto.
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
                // NumOrden is written as 0 for each line inserted here.
                cmGraba.Parameters["@NumOrden"].Value = 0;
                cmGraba.Parameters["@Consec"].Value = ConsecOrden;
                // The text of TextBox1 goes into a BigInt parameter, so it must be numeric when
                // the command runs.
                cmGraba.Parameters["@Comanda"].Value = TextBox1.Text;
                cmGraba.Parameters["@Cantidad"].Value = canti;
                cmGraba.Parameters["@Producto"].Value = IDProducto;
                cmGraba.Parameters["@Precio"].Value = PrecioP;
                // The line value is price times quantity; for example, 12.50 × 2 = 25.00.
                cmGraba.Parameters["@Valor"].Value = (PrecioP * canti);
                cmGraba.Parameters["@Mesa"].Value = Convert.ToInt16(Session["Mesa"].ToString());
                cmGraba.Parameters["@Cuenta"].Value = Convert.ToInt16(Session["Cuenta"].ToString());
                x = cmGraba.ExecuteNonQuery();
                // Rebinding GridView1 makes the new line appear.
                GridView1.DataBind();
            }
            finally
            {
                cnnConsulta.Close();
                cnnGraba.Close();
            }
             // After the partial postback, clears the saved scroll position and moves the window
             // to the top.
             string script = "Sys.WebForms.PageRequestManager.getInstance()._scrollPosition = null; window.scrollTo(0, 0);";
             ScriptManager.RegisterStartupScript(this, this.GetType(), "key", script, true);
        }
        private void TodosP_ServerClick(Object sender, System.EventArgs e)
        {
            // Prefix search: '%' is added in SQL, so the text "Ta" matches each description that
            // starts with Ta.
            sTabla = "Select idProducto,Descripcion,Precio,Imagen From ProductosNuevo where Descripcion like @Descripcion + '%'  order by idProducto";
            // Saved so that a page change runs this search again instead of the full list.
            Session["Filtro"] = sTabla;
            // Updates an existing Descripcion parameter or adds one, so repeated searches never
            // add a second parameter of that name.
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
            // Resets the list to all products and makes that the query paging reuses.
            sTabla = "Select idProducto,Descripcion,Precio,Imagen From ProductosNuevo order by idProducto";
            Session["Filtro"] = sTabla;
            SqlDataSource2.SelectCommand = sTabla;
            SqlDataSource2.Select(System.Web.UI.DataSourceSelectArguments.Empty);
            SqlDataSource2.DataBind();
            ListView2.DataBind();
        }

        protected void ListView2_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
            // Runs the query last saved in session again, so moving between pages keeps the
            // current filter.
            sTabla = Session["Filtro"].ToString();
            SqlDataSource2.SelectCommand = sTabla;
            SqlDataSource2.Select(System.Web.UI.DataSourceSelectArguments.Empty);
            SqlDataSource2.DataBind();
            ListView2.DataBind();
        }
    }

}
