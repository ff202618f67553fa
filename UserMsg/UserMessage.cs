/*
 * Turns licence checks and protection error codes into modal dialogs and returns the user's
 * choice. ShowMessage builds a MessageForm from a parameter dictionary, and ShowMessageDialog
 * wraps it with a fixed caption. CheckLicenseDialog and StartupMessage pick an IVariant and show
 * it in LicenseDialog. Each public method blocks until its dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ixbeza.IEC61131.LicenseUtil;
using UserMsg.Forms;
using UserMsg.Variants;
namespace UserMsg
{
    /// <summary>
    /// The licence messages and dialogs behind IUserMessage.
    /// </summary>
    public class UserMessage : IUserMessage
    {
        /// <summary>
        /// The two arrays are parallel: the key at each index maps to the result at the same index,
        /// and this order is the order in which the buttons are added.
        /// </summary>
        private static readonly string[] buttonKeys_ = { "BtnOk", "BtnCancel", "BtnYes", "BtnNo", "BtnRetry", "BtnIgnore" };
        private static readonly DialogResult[] buttonResults_ = { DialogResult.OK, DialogResult.Cancel, DialogResult.Yes, DialogResult.No, DialogResult.Retry, DialogResult.Ignore };

        /// <summary>
        /// Shows the startup dialog for the default product and waits until it is closed.
        /// </summary>
        public void StartupMessage(string CopyProtectionSystem)
        {
            using (LicenseDialog dialog = new LicenseDialog(new StartupVariant(CopyProtectionSystem), 0))
            {
                dialog.ShowDialog();
            }
        }

        public DialogResult ShowMessage(int AxProtectorErrorCode, Dictionary<string, object> Parameters)
        {
            List<KeyValuePair<string, DialogResult>> buttons = new List<KeyValuePair<string, DialogResult>>();
            for (int i = 0; i < buttonKeys_.Length; i++)
            {
                if (Parameters.ContainsKey(buttonKeys_[i]))
                    buttons.Add(new KeyValuePair<string, DialogResult>(Parameter(Parameters, buttonKeys_[i]), buttonResults_[i]));
            }
            // When no standard button key is present, a lone OK button is added, so the box always
            // has at least one button.
            if (buttons.Count == 0)
                buttons.Add(new KeyValuePair<string, DialogResult>("OK", DialogResult.OK));
            // BtnCustom1 to BtnCustom5 follow the standard buttons and return 100 plus their
            // number; for example, BtnCustom2 gives (DialogResult)102, which matches no named
            // value.
            for (int n = 1; n <= 5; n++)
            {
                if (Parameters.ContainsKey("BtnCustom" + n))
                    buttons.Add(new KeyValuePair<string, DialogResult>(Parameter(Parameters, "BtnCustom" + n), (DialogResult)(100 + n)));
            }
            // Only the exact lowercase string "warning" selects the warning icon and title; any
            // other AlertType, or none, means error.
            bool warning = Parameter(Parameters, "AlertType") == "warning";
            // A Caption entry replaces the whole title and PostCaption is then ignored; for
            // example, AlertType=warning with PostCaption " (X)" gives "License Warning (X)".
            string caption = Parameters.ContainsKey("Caption") ? Parameter(Parameters, "Caption")
                : (warning ? "License Warning" : "License Error") + Parameter(Parameters, "PostCaption");
            // For example, code 42 with PreText "A. " and no PostText gives "A. License error:
            // 42".
            string text = Parameter(Parameters, "PreText") + "License error: " + AxProtectorErrorCode
                + (Parameters.ContainsKey("PostText") ? "\n" + Parameter(Parameters, "PostText") : "");
            using (MessageForm form = new MessageForm(text, caption, warning ? SystemIcons.Warning : SystemIcons.Error, buttons))
            {
                form.ShowDialog();
                // Result carries the pressed button, or Cancel when the box was closed without
                // one.
                return form.Result;
            }
        }

        /// <summary>
        /// The caption is the title that LicenseDialog's designer gives the product.
        /// </summary>
        public uint ShowMessageDialog(uint idError)
        {
            return (uint)ShowMessage((int)idError, new Dictionary<string, object> { { "Caption", "Motionworks IEC" } });
        }

        /// <summary>
        /// Returns 0 when a full licence is found. Otherwise the licence dialog is shown, offering
        /// the trial only when a trial licence is found; Retry checks again.
        /// </summary>
        public uint CheckLicenseDialog(uint productCode)
        {
            // A full licence is checked first with the trial not allowed; any non-empty answer
            // counts as found, and 0 is DialogResult.None.
            if (VerifyLicense.VerifyLicenseByProductCode(productCode, false) != "")
                return (uint)DialogResult.None;
            IVariant variant = VerifyLicense.VerifyLicenseByProductCode(productCode, true) != ""
                ? (IVariant)new TrialLicenseVariant() : new NoLicenseVariant();
            DialogResult result;
            using (LicenseDialog dialog = new LicenseDialog(variant, productCode))
            {
                result = dialog.ShowDialog();
            }
            // Retry runs the whole check again, so a licence activated meanwhile returns 0 on the
            // next pass; any other result is returned as its numeric value.
            if (result == DialogResult.Retry)
                return CheckLicenseDialog(productCode);
            return (uint)result;
        }

        private static string Parameter(Dictionary<string, object> parameters, string key)
        {
            object value;
            // A missing key gives an empty string, so an absent PreText or PostCaption adds
            // nothing.
            return parameters.TryGetValue(key, out value) ? value.ToString() : "";
        }
    }
}
