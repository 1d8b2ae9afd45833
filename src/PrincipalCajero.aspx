<%@ Page Title="Cajero" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="PrincipalCajero.aspx.cs" Inherits="CajaPuntoV.PrincipalCajero" %>
<asp:Content runat="server" ContentPlaceHolderID="MainContent">
    <h2>Cajero</h2>
    <ul>
        <li><a runat="server" href="~/MesasCajero">Mesas</a></li>
    </ul>
</asp:Content>
