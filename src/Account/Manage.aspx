<%@ Page Title="Manage Account" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Manage.aspx.cs" Inherits="CajaPuntoV.Account.Manage" %>
<%@ Import Namespace="Microsoft.AspNet.Membership.OpenAuth" %>
<asp:Content runat="server" ContentPlaceHolderID="MainContent">
    <h2>Manage Account</h2>
    <p>You're logged in as <strong><%: User.Identity.Name %></strong>.</p>
    <asp:PlaceHolder runat="server" ID="successMessage" Visible="false">
        <p class="message-success"><%: SuccessMessage %></p>
    </asp:PlaceHolder>
    <asp:PlaceHolder runat="server" ID="setPassword" Visible="false">
        <p>You do not have a local password for this site. Add one to log in without an external login.</p>
        <p>Password: <asp:TextBox runat="server" ID="password" TextMode="Password" />
            <asp:RequiredFieldValidator runat="server" ControlToValidate="password" ErrorMessage="The password is required." ValidationGroup="SetPassword" /></p>
        <p>Confirm password: <asp:TextBox runat="server" ID="confirmPassword" TextMode="Password" />
            <asp:CompareValidator runat="server" ControlToCompare="password" ControlToValidate="confirmPassword" ErrorMessage="The passwords do not match." ValidationGroup="SetPassword" /></p>
        <p><asp:Label runat="server" ID="newPasswordMessage" /></p>
        <asp:Button runat="server" Text="Set password" ValidationGroup="SetPassword" OnClick="setPassword_Click" />
    </asp:PlaceHolder>
    <asp:PlaceHolder runat="server" ID="changePassword" Visible="false">
        <h3>Change password</h3>
        <%-- Mono shows a success view whose Continue button follows ContinueDestinationPageUrl. --%>
        <asp:ChangePassword ID="ChangePassword1" runat="server" CancelDestinationPageUrl="~/"
            SuccessPageUrl="~/Account/Manage?m=ChangePwdSuccess" ContinueDestinationPageUrl="~/Account/Manage?m=ChangePwdSuccess" />
    </asp:PlaceHolder>
    <h3>External logins</h3>
    <asp:ListView runat="server" ID="externalLoginsList" DataKeyNames="ProviderName,ProviderUserId" OnItemDeleting="externalLoginsList_ItemDeleting">
        <LayoutTemplate><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></LayoutTemplate>
        <ItemTemplate>
            <p><%# HttpUtility.HtmlEncode(Item<OpenAuthAccountData>().ProviderDisplayName) %>, <%# HttpUtility.HtmlEncode(Item<OpenAuthAccountData>().ProviderUserName) %>,
                last used <%# HttpUtility.HtmlEncode(ConvertToDisplayDateTime(Item<OpenAuthAccountData>().LastUsedUtc)) %>
                <asp:Button runat="server" Text="Remove" CommandName="Delete" CausesValidation="false" Visible="<%# CanRemoveExternalLogins %>" /></p>
        </ItemTemplate>
        <EmptyDataTemplate><p>There are no external logins.</p></EmptyDataTemplate>
    </asp:ListView>
</asp:Content>
