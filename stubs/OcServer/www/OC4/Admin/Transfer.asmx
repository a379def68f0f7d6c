<%@ WebService Class="OcServer.Services.Transfer, OcServer" %>
