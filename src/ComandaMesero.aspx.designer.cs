namespace CajaPuntoV
{
    public partial class ComandaMesero
    {
        protected global::System.Web.UI.WebControls.ListView ListView1;

        protected global::System.Web.UI.WebControls.TextBox TextBox1;

        protected global::System.Web.UI.WebControls.TextBox TextBox2;

        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
