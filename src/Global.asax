<%@ Application Codebehind="Global.asax.cs" Inherits="CajaPuntoV.Global" Language="C#" %>
