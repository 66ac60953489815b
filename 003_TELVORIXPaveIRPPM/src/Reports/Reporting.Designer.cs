namespace TELVORIX.PaveIR.PPM.Reports
{
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed partial class Reporting : global::System.Configuration.ApplicationSettingsBase {
        
        private static Reporting defaultInstance = ((Reporting)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Reporting())));
        
        public static Reporting Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LastUsedReport {
            get {
                return ((int)(this["LastUsedReport"]));
            }
            set {
                this["LastUsedReport"] = value;
            }
        }
    }
}
