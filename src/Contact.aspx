<%@ Page Title="Contact" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Contact.aspx.cs" Inherits="CajaPuntoV.Contact" %>
<asp:Content runat="server" ContentPlaceHolderID="MainContent">
    <h2>Contact</h2>
    <p>CajaPuntoV, caja del restaurante.</p>
</asp:Content>
