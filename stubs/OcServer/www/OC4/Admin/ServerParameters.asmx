<%@ WebService Class="OcServer.Services.ServerParameters, OcServer" %>
