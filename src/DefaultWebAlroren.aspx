<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DefaultWebAlroren.aspx.cs" Inherits="ElsaRa.DefaultWebAlroren" %>
