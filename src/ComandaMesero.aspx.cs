/*
 * Records one line item on a fixed order each time a product is picked from ListView1. Page_Load
 * builds two connections from the PuntoVta connection string on every request. The selection
 * handler uses the query connection to read the product's price and the last sequence number of
 * order 1. It then inserts the new row through the second connection, rebinds GridView1 and closes
 * both connections.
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
using AjaxControlToolkit;
using System.Data.SqlClient;
using System.Web.Services;


namespace CajaPuntoV
{
    public partial class ComandaMesero : System.Web.UI.Page
    {

        System.Data.SqlClient.SqlDataReader dr;
        SqlCommand cmComando;
        private SqlCommand cmGraba;
        String URL;
        public string MesCuota, YearCuota;
        int x; Decimal canti;
        DropDownList ComboTipo = new DropDownList();
        Image ImageX = new Image();

        decimal Total, Avance, SumaP,PrecioP;
        Int64 ConsecOrden;

        String sTabla, RutaC, Alerta, StrRefe, StrFecha; Boolean SwAlta;
        /// <summary>
        /// Both are recreated on each request and are opened and closed only inside the selection
        /// handler.
        /// </summary>
        private SqlConnection cnnConsulta, cnnGraba;

    
        protected void Page_Load(object sender, EventArgs e)
        {            
            RutaC = ConfigurationManager.ConnectionStrings["PuntoVta"].ConnectionString;
            cnnConsulta = new SqlConnection(RutaC);
            cnnGraba = new SqlConnection(RutaC);
            cmComando = new SqlCommand();
            cmGraba = new SqlCommand();
            
        }
        protected void ListView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }
        protected void ListView1_SelectedIndexChanging(object sender, ListViewSelectEventArgs e)
        {
           
            // The product id comes from the DataKeys entry of the row being selected, so the
            // ListView needs its key field declared.
            String IDProducto = ListView1.DataKeys[e.NewSelectedIndex].Value.ToString();

            try
            {
                cnnConsulta.Open(); cnnGraba.Open();
    //Precio del producto seleccionado
                sTabla = "select Precio From ProductosNuevo where idProducto= @idProducto";

                cmComando.Connection = cnnConsulta;
                cmComando.CommandText = sTabla;
                cmComando.Parameters.Clear();
                cmComando.Parameters.AddWithValue("@idProducto", IDProducto);

                dr = cmComando.ExecuteReader();
                if (dr.HasRows)
                {
                    dr.Read();
                    PrecioP = Convert.ToDecimal(dr["Precio"].ToString());
                }
                else
                {
                    // A product with no price row is recorded at price 0, which also makes its
                    // line value 0.
                    PrecioP = 0;
                }
                // The reader must be closed before cmComando runs another reader on the same
                // connection.
                dr.Close();
    // Consecutivo de la ordenproducto
                sTabla = "select Consec from ordenproducto where numorden=1 order by consec desc";

                cmComando.Connection = cnnConsulta;
                cmComando.CommandText = sTabla;
                cmComando.Parameters.Clear();

                // Rows are sorted by Consec descending, so the single row read is the highest
                // sequence already used for order 1.
                dr = cmComando.ExecuteReader();
                if (dr.HasRows)
                {
                    dr.Read();
                    ConsecOrden = Convert.ToInt64(dr["Consec"].ToString());
                }
                else
                {
                    ConsecOrden = 0;
                }
                dr.Close();

                // With no rows, 0 becomes 1; with 4 as the highest existing sequence, the new row
                // gets 5.
                ConsecOrden++;
   //Graba orden     
                sTabla = "Insert into OrdenProducto Values(@NumOrden,@Consec,@Comanda,@Cantidad,@Producto,@Precio,@Valor)";

                cmGraba.Parameters.Clear(); cmGraba.Connection = cnnGraba;
                cmGraba.CommandText = sTabla;

                cmGraba.Parameters.Add("@NumOrden", System.Data.SqlDbType.BigInt);
                cmGraba.Parameters.Add("@Consec", System.Data.SqlDbType.SmallInt);
                cmGraba.Parameters.Add("@Comanda", System.Data.SqlDbType.BigInt);
                cmGraba.Parameters.Add("@Cantidad", System.Data.SqlDbType.Float);
                cmGraba.Parameters.Add("@Producto", System.Data.SqlDbType.BigInt);
                cmGraba.Parameters.Add("@Precio", System.Data.SqlDbType.Money);
                cmGraba.Parameters.Add("@Valor", System.Data.SqlDbType.Money);

                // The order number is fixed at 1, the same order the sequence query looked at.
                cmGraba.Parameters["@NumOrden"].Value = 1;
                cmGraba.Parameters["@Consec"].Value = ConsecOrden;
                cmGraba.Parameters["@Comanda"].Value = TextBox1.Text;
                cmGraba.Parameters["@Cantidad"].Value = TextBox2.Text;
                cmGraba.Parameters["@Producto"].Value = IDProducto;
                cmGraba.Parameters["@Precio"].Value = PrecioP;
                // Line value is price times quantity, e.g. 25.50 × 2 gives 51.00; a non-numeric
                // quantity makes Convert.ToDecimal throw here, before the insert runs.
                cmGraba.Parameters["@Valor"].Value = PrecioP*Convert.ToDecimal(TextBox2.Text);

                x = cmGraba.ExecuteNonQuery();

                // Rebinding makes the grid show the inserted row in this response.
                GridView1.DataBind();
            }
            finally
            {
                // Both connections close even when a query or conversion throws; the exception
                // still propagates.
                cnnConsulta.Close(); cnnGraba.Close();
            }
        }


    }
}
