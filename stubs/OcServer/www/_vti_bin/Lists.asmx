<%@ WebService Language="C#" Class="OcServer.Services.Lists, OcServer" %>
