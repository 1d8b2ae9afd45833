<%@ Page Title="Log in" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="CajaPuntoV.Account.Login" %>
<%@ Register Src="~/Account/OpenAuthProviders.ascx" TagPrefix="uc" TagName="OpenAuthProviders" %>
<asp:Content runat="server" ContentPlaceHolderID="MainContent">
    <h2>Log in</h2>
    <asp:Login ID="LoginUser" runat="server" />
    <p><asp:HyperLink runat="server" ID="RegisterHyperLink">Register</asp:HyperLink> if you don't have an account.</p>
    <uc:OpenAuthProviders runat="server" ID="OpenAuthLogin" />
</asp:Content>
