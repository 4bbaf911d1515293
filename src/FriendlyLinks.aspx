<%@ Page Title="Friendly links" Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" CodeBehind="FriendlyLinks.aspx.cs" Inherits="ElsaRa.FriendlyLinks" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Friendly links</h2>
    <p>Old link: <input type="text" name="oldlink" size="80" /></p>
    <p>New name: <input type="text" name="newlink" /></p>
    <p><input type="submit" value="Make friendly link" /></p>
    <% if (Request.HttpMethod == "POST") { %>
    <p id="result"><%: MakeFriendlyLink(Request.Form["oldlink"], Request.Form["newlink"]) %></p>
    <% } %>
</asp:Content>
