<%@ WebService Language="C#" Class="OcServer.Services.Webs, OcServer" %>
