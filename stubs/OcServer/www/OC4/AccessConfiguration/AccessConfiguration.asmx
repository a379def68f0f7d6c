<%@ WebService Class="OcServer.Services.AccessConfiguration, OcServer" %>
