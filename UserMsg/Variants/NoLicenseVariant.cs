/*
 * Supplies the licence dialog with the no-licence text and one switch per dialog element.
 * Distributor, online options, phone activation, Retry and Cancel are on; Use Trial, Register, the
 * checkbox and Continue are off.
 */
namespace UserMsg.Variants
{
    /// <summary>
    /// Shown when neither a licence nor a trial licence is found.
    /// </summary>
    public class NoLicenseVariant : IVariant
    {
        public string MainText { get { return VariantText.NoLicenseText; } }
        public bool ShowDistributor { get { return true; } }
        public bool ShowOnlineOptions { get { return true; } }
        public bool ShowPhoneActivation { get { return true; } }
        /// <summary>
        /// CheckLicenseDialog picks this variant only after the trial check also fails.
        /// </summary>
        public bool ShowUseTrial { get { return false; } }
        public bool ShowRetry { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowRegister { get { return false; } }
        public bool ShowCheckBox { get { return false; } }
        public bool ShowContinue { get { return false; } }
    }
}
