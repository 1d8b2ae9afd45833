<%@ Page Title="Comanda del mesero" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="MeseroPrin.aspx.cs" Inherits="CajaPuntoV.MeseroPrin" %>
<asp:Content runat="server" ContentPlaceHolderID="MainContent">
    <h2>Comanda del mesero</h2>
    <ul>
        <li><a runat="server" href="~/ComandaMesero">Comanda</a></li>
    </ul>
</asp:Content>
