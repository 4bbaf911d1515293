<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DefaultWebLorvanor.aspx.cs" Inherits="ElsaRa.DefaultWebLorvanor" %>
