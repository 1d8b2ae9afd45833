<%@ Page Title="Mesero" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="PrincipalMesero.aspx.cs" Inherits="CajaPuntoV.PrincipalMesero" %>
<asp:Content runat="server" ContentPlaceHolderID="MainContent">
    <h2>Mesero</h2>
    <ul>
        <li><a runat="server" href="~/Mesas">Mesas</a></li>
        <li><a runat="server" href="~/MeseroPrin">Comanda</a></li>
    </ul>
</asp:Content>
