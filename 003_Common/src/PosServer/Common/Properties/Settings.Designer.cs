namespace TORVORIX.Common.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        public Settings() {
        }
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=.\\;Initial Catalog=\"C:\\Users\\Developer\\Documents\\Visual Studio 2008" +
            "\\Projects\\EZRPOSv13\\Main\\db\\TorvoRix.mdf\";Integrated Security=True;User Instance=Fal" +
            "se")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string TorvoRixConnectionString {
            get {
                return ((string)(this["TorvoRixConnectionString"]));
            }
        }
    }
}
