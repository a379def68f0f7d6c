<%@ WebHandler Class="OcServer.Services.Preview, OcServer" %>
