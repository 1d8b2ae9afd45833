<%@ Page Title="Home Page" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="CajaPuntoV._Default" %>
<asp:Content runat="server" ContentPlaceHolderID="MainContent">
    <h2>CajaPuntoV</h2>
    <p>Punto de venta del restaurante: meseros y cajero eligen mesa y cuenta y agregan productos a la comanda.</p>
    <p><a runat="server" href="~/Inicio">Inicio</a></p>
</asp:Content>
