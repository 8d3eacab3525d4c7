<%@ Application Codebehind="Global.asax.cs" Inherits="Draritix.Producer.Web.MvcApplication" Language="C#" %>
