<%@ WebService Language="C#" Class="OcServer.Services.FileService, OcServer" %>
