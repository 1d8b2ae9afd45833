// Stand-in for the AjaxControlToolkit package, which NuGet does not serve here: only the
// ToolkitScriptManager that the pages declare, doing the work of ASP.NET's own ScriptManager.
namespace AjaxControlToolkit
{
    public class ToolkitScriptManager : System.Web.UI.ScriptManager
    {
    }
}
