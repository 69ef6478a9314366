<%@ Application Inherits="brirelio.MvcApplication" Language="C#" %>
