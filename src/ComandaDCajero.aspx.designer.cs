namespace CajaPuntoV {

    public partial class ComandaDCajero {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl OrdenP;

        protected global::System.Web.UI.UpdatePanel UpdatePanel2;

        protected global::System.Web.UI.WebControls.GridView GridView1;

        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;

        protected global::System.Web.UI.WebControls.Button Button4;

        protected global::System.Web.UI.WebControls.TextBox TextBox1;

        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::System.Web.UI.WebControls.TextBox TextBox3;

        protected global::System.Web.UI.HtmlControls.HtmlButton TodosP;

        protected global::System.Web.UI.HtmlControls.HtmlButton NombreAlfa;

        protected global::System.Web.UI.WebControls.ListView ListView2;

        protected global::System.Web.UI.WebControls.DataPager DataPager1;

        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource2;
    }
}
