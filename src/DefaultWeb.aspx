<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DefaultWeb.aspx.cs" Inherits="ElsaRa.DefaultWeb" %>
