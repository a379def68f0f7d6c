<%@ WebService Class="OcServer.Services.PdfServer2, OcServer" %>
