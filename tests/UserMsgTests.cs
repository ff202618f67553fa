/*
 * Drives the license dialogs and UserMessage calls through Driver, which answers each form as it
 * appears, finds its controls by name and captures printed output. Each test registers its answers
 * with Driver.OnShown before making the blocking call, because a modal form only returns once a
 * handler has pressed a button. UserMessageTests keeps the last message box's caption, text and
 * button labels in fields so the asserts can read them after the call has returned.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using UserMsg;
using UserMsg.Forms;
using UserMsg.Variants;
using Xunit;

namespace Tests
{
    public class LicenseDialogTests
    {
        [Fact]
        public void TrialDialogOffersTheTrialAndFillsInTheDaysRemaining()
        {
            using (LicenseDialog dialog = new LicenseDialog(new TrialLicenseVariant(), 13))
            {
                dialog.Show();
                // Only visible controls are compared, by name and sorted, so the check does not
                // depend on control order.
                string[] shown = dialog.Controls.Cast<Control>().Where(c => c.Visible).Select(c => c.Name).OrderBy(n => n).ToArray();
                Assert.Equal(new[] { "cancelButton", "distributorButton", "distributorTextBox", "mainImage", "mainTextBox", "onlineButton", "phoneButton", "trialButton" }, shown);
                // With 13 passed, the text is expected to report 0 remaining days.
                Assert.Contains("0 days of the trial remain", Driver.Find(dialog, "mainTextBox").Text);
            }
        }

        [Fact]
        public void PhoneActivationShowsTheRuntimeErrorForIdAndCode()
        {
            using (ActByPhoneDialog dialog = new ActByPhoneDialog(13))
            {
                dialog.Show();
                // The id box is already filled when the dialog shows; with the runtime unreachable
                // it holds the error, and activating then puts the same kind of error in
                // messageLabel.
                Assert.StartsWith("error accessing CodeMeter runtime ", Driver.Find(dialog, "idTextBox").Text);
                Driver.Find(dialog, "codeTextBox").Text = "CODE";
                Driver.Click(dialog, "activateButton");
                Assert.StartsWith("error accessing CodeMeter runtime ", Driver.Find(dialog, "messageLabel").Text);
            }
        }
    }

    public class UserMessageTests
    {
        private readonly UserMessage userMessage_ = new UserMessage();

        [Fact]
        public void CheckWithoutLicenceOffersNoTrialAndChecksAgainOnRetry()
        {
            int shown = 0;
            bool trialOffered = false;
            // The first handler answers the first showing, records whether the trial button is
            // visible and presses retry, so CheckLicenseDialog must show the dialog again; the
            // second handler cancels, which ends it.
            Driver.OnShown<LicenseDialog>(
                dialog => { shown++; trialOffered |= Driver.Find(dialog, "trialButton").Visible; Driver.Click(dialog, "retryButton"); },
                dialog => { shown++; Driver.Click(dialog, "cancelButton"); });
            // The result comes back as a uint, so the expected DialogResult is cast.
            Assert.Equal((uint)DialogResult.Cancel, userMessage_.CheckLicenseDialog(13));
            Assert.Equal(2, shown);
            Assert.False(trialOffered);
        }

        [Fact]
        public void StartupContinueWritesTheRecordOnlyWhenTicked()
        {
            string text = null;
            Driver.OnShown<LicenseDialog>(dialog => Driver.Click(dialog, "continueButton"));
            // Without the tick, continuing prints nothing.
            Assert.Equal("", Driver.Printed(() => userMessage_.StartupMessage("a dongle")));
            Driver.OnShown<LicenseDialog>(dialog =>
            {
                text = Driver.Find(dialog, "mainTextBox").Text;
                ((CheckBox)Driver.Find(dialog, "showAgainCheckBox")).Checked = true;
                Driver.Click(dialog, "continueButton");
            });
            // Ticking showAgainCheckBox before continuing makes the call print a CmAccess record.
            Assert.StartsWith("CmAccess: ", Driver.Printed(() => userMessage_.StartupMessage("a dongle")));
            Assert.Contains("protected by a dongle", text);
        }

        /// <summary>
        /// Set by Answer's handler on each message box and overwritten by the next call.
        /// </summary>
        private string caption_, text_;
        private string[] buttons_;

        /// <summary>Makes the call, reads the message box it shows and presses the button with the given text.</summary>
        private T Answer<T>(System.Func<T> call, string press)
        {
            // Registered before call runs, since the box is modal and call only returns after the
            // click; buttons are sorted by text, and First throws if no button carries the pressed
            // text.
            Driver.OnShown<MessageForm>(box =>
            {
                caption_ = box.Text;
                text_ = Driver.Find(box, "messageLabel").Text;
                buttons_ = Driver.Buttons(box).Select(b => b.Text).OrderBy(t => t).ToArray();
                Driver.Buttons(box).First(b => b.Text == press).PerformClick();
            });
            return call();
        }

        private DialogResult Show(Dictionary<string, object> parameters, string press)
        {
            // Message number 200 is used throughout and appears in the text as License error: 200.
            return Answer(() => userMessage_.ShowMessage(200, parameters), press);
        }

        [Fact]
        public void MessageCaptionAndText()
        {
            Show(new Dictionary<string, object>(), "OK");
            Assert.Equal("License Error", caption_);
            Assert.Equal("License error: 200", text_);
            // AlertType warning turns the caption into License Warning and PostCaption is
            // appended; PreText goes before the text as given, while PostText gets a newline added
            // in front of it.
            Show(new Dictionary<string, object> { { "PostCaption", " - Demo" }, { "AlertType", "warning" }, { "PreText", "Before\n" }, { "PostText", "After" } }, "OK");
            Assert.Equal("License Warning - Demo", caption_);
            Assert.Equal("Before\nLicense error: 200\nAfter", text_);
            // An explicit Caption replaces the built caption, and PostCaption is then not
            // appended.
            Show(new Dictionary<string, object> { { "Caption", "Own" }, { "PostCaption", " - Demo" } }, "OK");
            Assert.Equal("Own", caption_);
        }

        [Fact]
        public void MessageButtonsFollowTheKeys()
        {
            Assert.Equal(DialogResult.OK, Show(new Dictionary<string, object>(), "OK"));
            Assert.Equal(new[] { "OK" }, buttons_);
            Dictionary<string, object> parameters = new Dictionary<string, object> { { "BtnYes", "Sure" }, { "BtnNo", "Nope" }, { "BtnCustom3", "Later" } };
            // Custom labels keep the standard results: the BtnNo button gives No, and BtnCustom3
            // gives 103.
            Assert.Equal(DialogResult.No, Show(parameters, "Nope"));
            Assert.Equal(new[] { "Later", "Nope", "Sure" }, buttons_);
            Assert.Equal((DialogResult)103, Show(parameters, "Later"));
        }

        [Fact]
        public void MessageDialogShowsTheErrorUnderTheProductTitle()
        {
            Assert.Equal((uint)DialogResult.OK, Answer(() => userMessage_.ShowMessageDialog(7), "OK"));
            Assert.Equal(new[] { "OK" }, buttons_);
            // The caption matches the title of the no-license dialog.
            Assert.Equal(new LicenseDialog(new NoLicenseVariant(), 0).Text, caption_);
            Assert.Equal("License error: 7", text_);
        }
    }
}
