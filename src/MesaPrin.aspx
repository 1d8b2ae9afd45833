<%@ Page Title="Mesas" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="MesaPrin.aspx.cs" Inherits="CajaPuntoV.MesaPrin" %>
<asp:Content runat="server" ContentPlaceHolderID="MainContent">
    <h2>Mesas</h2>
    <ul>
        <li><a runat="server" href="~/Mesas">Mesas del mesero</a></li>
        <li><a runat="server" href="~/MesasCajero">Mesas del cajero</a></li>
    </ul>
</asp:Content>
