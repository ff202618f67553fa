/*
 * Keeps one product code for the dialog's lifetime and calls VerifyLicense.ActivationFunction
 * twice with it: once with no arguments to fill the read-only ID box, then once with the typed
 * code to apply an activation. Only the text returned through the ref string is shown, and the
 * function's return value is ignored both times.
 */
namespace UserMsg.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Ixbeza.IEC61131.LicenseUtil;
    /// <summary>
    /// Activation by phone: shows the installation ID that the user gives the distributor, and
    /// applies the activation code that the distributor gives back.
    /// </summary>
    public class ActByPhoneDialog : Form
    {
        private uint productCode_ = 0;
        private Label instructionLabel;
        private TextBox idTextBox;
        private Label codeLabel;
        private TextBox codeTextBox;
        private Button activateButton;
        private Label messageLabel;
        private Button closeButton;
        /// <summary>
        /// Creates the activation request at once. When that fails, the ID box shows the error
        /// text instead of an ID.
        /// </summary>
        public ActByPhoneDialog(uint productCode)
        {
            InitializeComponent();
            // Stored for activateButton_Click, which sends the same product code when the user
            // applies the code.
            productCode_ = productCode;
            string installationID = "";
            VerifyLicense.ActivationFunction(new string[0], productCode_, ref installationID);
            idTextBox.Text = installationID;
        }
        private void activateButton_Click(object sender, EventArgs e)
        {
            string message = "";
            // The code box text is passed as the only argument without any check, even when it is
            // empty; whatever comes back in the ref string becomes the status line.
            VerifyLicense.ActivationFunction(new string[] { codeTextBox.Text }, productCode_, ref message);
            messageLabel.Text = message;
        }

        private void InitializeComponent()
        {
            this.instructionLabel = new Label();
            this.idTextBox = new TextBox();
            this.codeLabel = new Label();
            this.codeTextBox = new TextBox();
            this.activateButton = new Button();
            this.messageLabel = new Label();
            this.closeButton = new Button();
            this.SuspendLayout();
            // 
            // instructionLabel
            // 
            this.instructionLabel.Location = new Point(12, 9);
            this.instructionLabel.Name = "instructionLabel";
            this.instructionLabel.Size = new Size(400, 30);
            this.instructionLabel.TabIndex = 0;
            this.instructionLabel.Text = "Call your distributor and give them this installation ID:";
            // 
            // idTextBox
            // 
            this.idTextBox.Location = new Point(12, 42);
            this.idTextBox.Name = "idTextBox";
            this.idTextBox.ReadOnly = true;
            this.idTextBox.Size = new Size(400, 20);
            this.idTextBox.TabIndex = 1;
            // 
            // codeLabel
            // 
            this.codeLabel.Location = new Point(12, 75);
            this.codeLabel.Name = "codeLabel";
            this.codeLabel.Size = new Size(400, 17);
            this.codeLabel.TabIndex = 2;
            this.codeLabel.Text = "Activation code from your distributor:";
            // 
            // codeTextBox
            // 
            this.codeTextBox.Location = new Point(12, 95);
            this.codeTextBox.Name = "codeTextBox";
            this.codeTextBox.Size = new Size(400, 20);
            this.codeTextBox.TabIndex = 3;
            // 
            // activateButton
            // 
            this.activateButton.BackColor = Color.AliceBlue;
            this.activateButton.Location = new Point(297, 121);
            this.activateButton.Name = "activateButton";
            this.activateButton.Size = new Size(115, 23);
            this.activateButton.TabIndex = 4;
            this.activateButton.Text = "Activate";
            this.activateButton.UseVisualStyleBackColor = false;
            this.activateButton.Click += new EventHandler(this.activateButton_Click);
            // 
            // messageLabel
            // 
            this.messageLabel.Location = new Point(12, 150);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new Size(400, 30);
            this.messageLabel.TabIndex = 5;
            // 
            // closeButton
            // 
            this.closeButton.BackColor = Color.AliceBlue;
            this.closeButton.DialogResult = DialogResult.Cancel;
            this.closeButton.Location = new Point(297, 186);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new Size(115, 23);
            this.closeButton.TabIndex = 6;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = false;
            // 
            // ActByPhoneDialog
            // 
            this.BackColor = Color.White;
            this.CancelButton = this.closeButton;
            this.ClientSize = new Size(424, 221);
            this.Controls.Add(this.instructionLabel);
            this.Controls.Add(this.idTextBox);
            this.Controls.Add(this.codeLabel);
            this.Controls.Add(this.codeTextBox);
            this.Controls.Add(this.activateButton);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActByPhoneDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Activate by Phone";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
