namespace Number_Puzzle.Properties
{
    /// <summary>
    /// User-scoped settings: the options of SettingsForm, and the main window's last position,
    /// size and difficulty. MainForm saves them on exit.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DisplayElapsedTime
        {
            get { return ((bool)(this["DisplayElapsedTime"])); }
            set { this["DisplayElapsedTime"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AllowIncorrectDigits
        {
            get { return ((bool)(this["AllowIncorrectDigits"])); }
            set { this["AllowIncorrectDigits"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ClearMemosWhenDigitsEntered
        {
            get { return ((bool)(this["ClearMemosWhenDigitsEntered"])); }
            set { this["ClearMemosWhenDigitsEntered"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int MainFormTop
        {
            get { return ((int)(this["MainFormTop"])); }
            set { this["MainFormTop"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int MainFormLeft
        {
            get { return ((int)(this["MainFormLeft"])); }
            set { this["MainFormLeft"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int MainFormWidth
        {
            get { return ((int)(this["MainFormWidth"])); }
            set { this["MainFormWidth"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int MainFormHeight
        {
            get { return ((int)(this["MainFormHeight"])); }
            set { this["MainFormHeight"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int Difficulty
        {
            get { return ((int)(this["Difficulty"])); }
            set { this["Difficulty"] = value; }
        }
    }
}
