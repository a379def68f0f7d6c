<%@ WebService Class="OcServer.Services.Security, OcServer" %>
