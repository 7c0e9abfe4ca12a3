<%@ Application Codebehind="Global.asax.cs" Inherits="AlvoFen.MvcApplication" Language="C#" %>
