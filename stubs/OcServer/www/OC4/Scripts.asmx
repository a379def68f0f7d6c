<%@ WebService Language="C#" Class="OcServer.Services.Scripts, OcServer" %>
