<%@ Page Title="VelneTra Orange SK" Language="C#" MasterPageFile="~/MasterPage.master" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>VelneTra Orange SK</h2>
</asp:Content>
