namespace Ixbeza.IEC61131.LicenseUtil
{
    using System.Configuration;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.CodeDom.Compiler;
    using System.Collections.Specialized;

    [CompilerGenerated, GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed class fileSettings : ApplicationSettingsBase
    {
        private static fileSettings defaultInstance = ((fileSettings)(SettingsBase.Synchronized(new fileSettings())));

        public static fileSettings Default
        {
            get { return defaultInstance; }
        }
        [UserScopedSetting, DebuggerNonUserCode, SettingsSerializeAs(SettingsSerializeAs.Binary)]
        public StringDictionary InstallationID
        {
            get { return ((StringDictionary)(this["InstallationID"])); }
            set { this["InstallationID"] = value; }
        }
    }
}
