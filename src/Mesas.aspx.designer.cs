namespace CajaPuntoV
{
    public partial class Mesas
    {
        protected global::System.Web.UI.WebControls.ListView ListView1;

        protected global::System.Web.UI.WebControls.TextBox TextBox1;

        protected global::System.Web.UI.WebControls.ListView ListView2;
    }
}
