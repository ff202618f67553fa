/*
 * Builds a fixed-layout dialog that names the product code and closes with Retry or Cancel as its
 * DialogResult, which the caller reads from ShowDialog.
 */
namespace Ixbeza.IEC61131.LicenseUtil
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    /// <summary>
    /// Tells the user that no licence was found for a product. Retry makes
    /// VerifyLicense.VerifyLicenseDialog check again; Cancel gives up.
    /// </summary>
    public class VerifyLicenseForm : Form
    {
        private Label messageLabel;
        private Button retryButton;
        private Button cancelButton;
        public VerifyLicenseForm(UInt32 productCode)
        {
            InitializeComponent();
            messageLabel.Text = String.Format("No licence was found for product {0}.\nActivate a licence, then press Retry.", productCode);
        }

        /// <summary>
        /// Enter presses Retry and Esc presses Cancel through AcceptButton and CancelButton; each
        /// button's DialogResult closes the modal form by itself, so no click handlers are needed.
        /// </summary>
        private void InitializeComponent()
        {
            this.messageLabel = new Label();
            this.retryButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Location = new Point(12, 12);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new Size(336, 60);
            this.messageLabel.TabIndex = 0;
            // 
            // retryButton
            // 
            this.retryButton.DialogResult = DialogResult.Retry;
            this.retryButton.Location = new Point(152, 80);
            this.retryButton.Name = "retryButton";
            this.retryButton.Size = new Size(95, 23);
            this.retryButton.TabIndex = 1;
            this.retryButton.Text = "Retry";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(253, 80);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(95, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            // 
            // VerifyLicenseForm
            // 
            this.AcceptButton = this.retryButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(360, 115);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.retryButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VerifyLicenseForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "No License Found";
            this.ResumeLayout(false);
        }
    }
}
