namespace UserMsg.Variants
{
    /// <summary>
    /// The startup message, naming the copy protection system. Continue with "Do not show this
    /// again" ticked writes the licence record.
    /// </summary>
    public class StartupVariant : IVariant
    {
        private string copyProtectionSystem_;
        public StartupVariant(string copyProtectionSystem)
        {
            copyProtectionSystem_ = copyProtectionSystem;
        }
        public string MainText { get { return string.Format(VariantText.StartupText, copyProtectionSystem_); } }
        public bool ShowDistributor { get { return true; } }
        public bool ShowOnlineOptions { get { return false; } }
        public bool ShowPhoneActivation { get { return false; } }
        public bool ShowUseTrial { get { return false; } }
        public bool ShowRetry { get { return false; } }
        public bool ShowCancel { get { return false; } }
        public bool ShowRegister { get { return true; } }
        public bool ShowCheckBox { get { return true; } }
        public bool ShowContinue { get { return true; } }
    }
}
