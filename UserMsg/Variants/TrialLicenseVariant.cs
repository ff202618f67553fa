/*
 * Supplies the licence dialog with the trial text and one switch per element. This is the only
 * variant shown here that offers Use Trial, and Retry is off.
 */
namespace UserMsg.Variants
{
    /// <summary>
    /// The trial dialog. MainText takes the days remaining as {0}.
    /// </summary>
    public class TrialLicenseVariant : IVariant
    {
        /// <summary>
        /// The format string is returned unfilled, so whoever displays it must supply the days
        /// remaining for {0}.
        /// </summary>
        public string MainText { get { return VariantText.TrialLicenseText; } }
        public bool ShowDistributor { get { return true; } }
        public bool ShowOnlineOptions { get { return true; } }
        public bool ShowPhoneActivation { get { return true; } }
        public bool ShowUseTrial { get { return true; } }
        public bool ShowRetry { get { return false; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowRegister { get { return false; } }
        public bool ShowCheckBox { get { return false; } }
        public bool ShowContinue { get { return false; } }
    }
}
