<%@ Page Title="Register an external login" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="RegisterExternalLogin.aspx.cs" Inherits="CajaPuntoV.Account.RegisterExternalLogin" %>
<asp:Content runat="server" ContentPlaceHolderID="MainContent">
    <h2>Register with your <%: ProviderDisplayName %> account</h2>
    <p><asp:Label runat="server" ID="providerMessage" /></p>
    <asp:PlaceHolder runat="server" ID="userNameForm">
        <p>User name: <asp:TextBox runat="server" ID="userName" />
            <asp:RequiredFieldValidator runat="server" ControlToValidate="userName" ErrorMessage="The user name is required." />
            <asp:Label runat="server" ID="userNameMessage" /></p>
        <asp:Button runat="server" Text="Log in" OnClick="logIn_Click" />
        <asp:Button runat="server" Text="Cancel" CausesValidation="false" OnClick="cancel_Click" />
    </asp:PlaceHolder>
</asp:Content>
