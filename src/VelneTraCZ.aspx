<%@ Page Title="VelneTra CZ" Language="C#" MasterPageFile="~/MasterPage.master" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>VelneTra CZ</h2>
</asp:Content>
