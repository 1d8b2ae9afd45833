<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="OpenAuthProviders.ascx.cs" Inherits="CajaPuntoV.Account.OpenAuthProviders" %>
<%@ Import Namespace="Microsoft.AspNet.Membership.OpenAuth" %>
<fieldset>
    <legend>Log in using another service</legend>
    <asp:ListView runat="server" ID="providersList">
        <LayoutTemplate><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></LayoutTemplate>
        <ItemTemplate>
            <button type="submit" name="provider" value="<%# HttpUtility.HtmlEncode(Item<ProviderDetails>().ProviderName) %>"><%# HttpUtility.HtmlEncode(Item<ProviderDetails>().ProviderDisplayName) %></button>
        </ItemTemplate>
        <EmptyDataTemplate><p>There are no external authentication services configured.</p></EmptyDataTemplate>
    </asp:ListView>
</fieldset>
