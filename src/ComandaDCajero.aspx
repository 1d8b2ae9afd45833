<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ComandaDCajero.aspx.cs" Inherits="CajaPuntoV.ComandaDCajero" %>
<!DOCTYPE html>
<html lang="es">
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>Comanda</title>
</head>
<body>
    <form id="form1" runat="server">
        <ajaxToolkit:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <p><a href="MesasCajero">Mesas</a></p>
        <div id="OrdenP" runat="server">
            <h2>Mesa <%: Session["Mesa"] %>, cuenta <%: Session["Cuenta"] %></h2>
            <asp:UpdatePanel ID="UpdatePanel2" runat="server">
                <ContentTemplate>
                    <p>Comanda: <asp:TextBox ID="TextBox1" runat="server" /></p>
                    <asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false" EmptyDataText="Sin productos.">
                        <Columns>
                            <asp:BoundField DataField="Consec" HeaderText="Linea" />
                            <asp:BoundField DataField="Comanda" HeaderText="Comanda" />
                            <asp:BoundField DataField="Descripcion" HeaderText="Producto" />
                            <asp:BoundField DataField="Cantidad" HeaderText="Cantidad" />
                            <asp:BoundField DataField="Precio" HeaderText="Precio" DataFormatString="{0:0.00}" />
                            <asp:BoundField DataField="Valor" HeaderText="Valor" DataFormatString="{0:0.00}" />
                        </Columns>
                    </asp:GridView>
                </ContentTemplate>
            </asp:UpdatePanel>
            <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:PuntoVta %>"
                SelectCommand="SELECT o.Consec, o.Comanda, p.Descripcion, o.Cantidad, o.Precio, o.Valor FROM OrdenProducto o INNER JOIN ProductosNuevo p ON p.idProducto = o.Producto WHERE o.Mesa = @Mesa AND o.Cuenta = @Cuenta ORDER BY o.Consec">
                <SelectParameters>
                    <asp:SessionParameter Name="Mesa" SessionField="Mesa" />
                    <asp:SessionParameter Name="Cuenta" SessionField="Cuenta" />
                </SelectParameters>
            </asp:SqlDataSource>
        <p><asp:Button ID="Button4" runat="server" Text="Cerrar nota" PostBackUrl="~/CierreNota.aspx" /></p>
        </div>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <p>
                    <asp:TextBox ID="TextBox3" runat="server" />
                    <button id="TodosP" runat="server" type="submit">Buscar</button>
                    <button id="NombreAlfa" runat="server" type="submit">Todos</button>
                </p>
                <asp:ListView ID="ListView2" runat="server" DataSourceID="SqlDataSource2" DataKeyNames="idProducto"
                    OnSelectedIndexChanging="ListView2_SelectedIndexChanging" OnPagePropertiesChanging="ListView2_PagePropertiesChanging">
                    <LayoutTemplate><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></LayoutTemplate>
                    <ItemTemplate>
                        <p>
                            <asp:Image ID="Imagen" runat="server" ImageUrl='<%# Eval("Imagen") %>' Visible='<%# Eval("Imagen") != DBNull.Value %>' />
                            <%# Eval("Descripcion") %> <%# Eval("Precio", "{0:0.00}") %>
                            <asp:TextBox ID="TextCant" runat="server" Columns="4" />
                            <asp:Button ID="SelectButton" runat="server" CommandName="Select" Text="Agregar" />
                        </p>
                    </ItemTemplate>
                </asp:ListView>
                <asp:DataPager ID="DataPager1" runat="server" PagedControlID="ListView2" PageSize="5">
                    <Fields>
                        <asp:NextPreviousPagerField ButtonType="Button" />
                    </Fields>
                </asp:DataPager>
            </ContentTemplate>
        </asp:UpdatePanel>
        <asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:PuntoVta %>"
            SelectCommand="Select idProducto,Descripcion,Precio,Imagen From ProductosNuevo order by idProducto">
            <%-- Declared, if empty, so that Mono restores the Descripcion parameter the search adds. --%>
            <SelectParameters></SelectParameters>
        </asp:SqlDataSource>
    </form>
</body>
</html>
