<%@ Page Title="Inicio" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Inicio.aspx.cs" Inherits="CajaPuntoV.Inicio" %>
<asp:Content runat="server" ContentPlaceHolderID="MainContent">
    <h2>Inicio</h2>
    <ul>
        <li><a runat="server" href="~/PrincipalMesero">Mesero</a></li>
        <li><a runat="server" href="~/PrincipalCajero">Cajero</a></li>
    </ul>
</asp:Content>
