<%@ Page Title="About" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="About.aspx.cs" Inherits="CajaPuntoV.About" %>
<asp:Content runat="server" ContentPlaceHolderID="MainContent">
    <h2>About</h2>
    <p>CajaPuntoV: punto de venta del restaurante.</p>
</asp:Content>
