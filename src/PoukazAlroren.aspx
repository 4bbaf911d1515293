<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PoukazAlroren.aspx.cs" Inherits="ElsaRa.PoukazAlroren" %>
