namespace Zenleza.OC.Design.Interview.Business.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://test-server.example/oc4/scripts.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string Zenleza_OC_Design_Interview_Business_OcScriptService_Scripts {
            get {
                return ((string)(this["Zenleza_OC_Design_Interview_Business_OcScriptService_Scripts"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://test-server.example/exportserver/exportserveradminservice.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string Zenleza_OC_Design_Interview_Business_ExportServerAdminService_Export {
            get {
                return ((string)(this["Zenleza_OC_Design_Interview_Business_ExportServerAdminService_Export"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://test-server.example/oc4/admin/serverparameters.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string Zenleza_OC_Design_Interview_Business_ServerParameters_ServerParameters {
            get {
                return ((string)(this["Zenleza_OC_Design_Interview_Business_ServerParameters_ServerParameters"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://sharepoint/_vti_bin/Authentication.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string Zenleza_OC_Design_Interview_Business_SharePointAuthenticationService_Authentication {
            get {
                return ((string)(this["Zenleza_OC_Design_Interview_Business_SharePointAuthenticationService_Authentication"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://sharepoint/_vti_bin/Lists.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string Zenleza_OC_Design_Interview_Business_SharePointListsService_Lists {
            get {
                return ((string)(this["Zenleza_OC_Design_Interview_Business_SharePointListsService_Lists"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://sharepoint/_vti_bin/Webs.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string Zenleza_OC_Design_Interview_Business_SharePointWebsService_Webs {
            get {
                return ((string)(this["Zenleza_OC_Design_Interview_Business_SharePointWebsService_Webs"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string Zenleza_OC_Design_Interview_Business_FileService_FileService {
            get {
                return ((string)(this["Zenleza_OC_Design_Interview_Business_FileService_FileService"]));
            }
        }
    }
}
