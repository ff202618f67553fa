/*
 * Lists the main text and visibility flags that LicenseDialog reads to decide which controls
 * appear and what text shows.
 */
namespace UserMsg.Variants
{
    public interface IVariant
    {
        string MainText { get; }
        bool ShowDistributor { get; }
        bool ShowOnlineOptions { get; }
        bool ShowPhoneActivation { get; }
        bool ShowUseTrial { get; }
        bool ShowRetry { get; }
        bool ShowCancel { get; }
        bool ShowRegister { get; }
        bool ShowCheckBox { get; }
        bool ShowContinue { get; }
    }
}
