<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CierreNota.aspx.cs" Inherits="CajaPuntoV.CierreNota" %>
<!DOCTYPE html>
<html lang="es">
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>Cierre de nota</title>
</head>
<body>
    <form id="form1" runat="server">
        <ajaxToolkit:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <h2>Cierre de nota</h2>
        <p><a href="MesasCajero">Mesas</a></p>
    </form>
</body>
</html>
