<%@ Page Title="Comanda" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="ComandaMesero.aspx.cs" Inherits="CajaPuntoV.ComandaMesero" %>
<asp:Content runat="server" ContentPlaceHolderID="MainContent">
    <h2>Orden 1</h2>
    <p>Comanda: <asp:TextBox ID="TextBox1" runat="server" /> Cantidad: <asp:TextBox ID="TextBox2" runat="server" /></p>
    <asp:ListView ID="ListView1" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="idProducto"
        OnSelectedIndexChanging="ListView1_SelectedIndexChanging" OnSelectedIndexChanged="ListView1_SelectedIndexChanged">
        <LayoutTemplate><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></LayoutTemplate>
        <ItemTemplate>
            <p><%# Eval("Descripcion") %> <%# Eval("Precio", "{0:0.00}") %>
                <asp:Button ID="SelectButton" runat="server" CommandName="Select" Text="Agregar" /></p>
        </ItemTemplate>
    </asp:ListView>
    <asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource2" EmptyDataText="Sin productos." />
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:PuntoVta %>"
        SelectCommand="SELECT idProducto, Descripcion, Precio FROM ProductosNuevo ORDER BY idProducto" />
    <asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:PuntoVta %>"
        SelectCommand="SELECT Consec, Comanda, Cantidad, Producto, Precio, Valor FROM OrdenProducto WHERE NumOrden = @NumOrden ORDER BY Consec">
        <SelectParameters>
            <asp:Parameter Name="NumOrden" DefaultValue="1" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
