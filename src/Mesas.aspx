<%@ Page Title="Mesas" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Mesas.aspx.cs" Inherits="CajaPuntoV.Mesas" %>
<asp:Content runat="server" ContentPlaceHolderID="MainContent">
    <h2>Mesas libres</h2>
    <p>Cuenta: <asp:TextBox ID="TextBox1" runat="server" /></p>
    <asp:ListView ID="ListView1" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="Mesa" OnSelectedIndexChanging="ListView1_SelectedIndexChanging">
        <LayoutTemplate><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></LayoutTemplate>
        <ItemTemplate>
            <p>Mesa <%# Eval("Mesa") %> <asp:Button ID="SelectButton" runat="server" CommandName="Select" Text="Abrir" /></p>
        </ItemTemplate>
        <EmptyDataTemplate><p>No hay mesas libres.</p></EmptyDataTemplate>
    </asp:ListView>
    <h2>Mesas con cuenta abierta</h2>
    <asp:ListView ID="ListView2" runat="server" DataSourceID="SqlDataSource2" DataKeyNames="Mesa" OnSelectedIndexChanging="ListView2_SelectedIndexChanging">
        <LayoutTemplate><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></LayoutTemplate>
        <ItemTemplate>
            <p>Mesa <%# Eval("Mesa") %>, cuenta <asp:Label ID="LabelCuenta" runat="server" Text='<%# Eval("Cuenta") %>' />
                <asp:Button ID="SelectButton" runat="server" CommandName="Select" Text="Continuar" /></p>
        </ItemTemplate>
        <EmptyDataTemplate><p>No hay cuentas abiertas.</p></EmptyDataTemplate>
    </asp:ListView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:PuntoVta %>"
        SelectCommand="SELECT Mesa FROM Mesas WHERE Mesa NOT IN (SELECT Mesa FROM OrdenProducto) ORDER BY Mesa" />
    <asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:PuntoVta %>"
        SelectCommand="SELECT DISTINCT Mesa, Cuenta FROM OrdenProducto ORDER BY Mesa, Cuenta" />
</asp:Content>
