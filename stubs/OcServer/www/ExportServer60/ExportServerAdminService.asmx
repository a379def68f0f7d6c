<%@ WebService Language="C#" Class="OcServer.Services.ExportServerAdminService, OcServer" %>
