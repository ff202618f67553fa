/*
 * Shows a modal license dialog whose visible buttons, main text, image, caption and icon are
 * chosen from an IVariant and a product code. The constructor builds the controls, applies the
 * variant, then starts a background task that polls for an activated license every five seconds.
 * When a license ID is found, that task sets DialogResult to Retry, which ends a modal ShowDialog.
 * The button handlers open web pages, open a phone activation dialog, or write license data before
 * closing.
 */
namespace UserMsg.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using UserMsg.Variants;
    using UserMsg.Properties;
    public class LicenseDialog : Form
    {
        /// <summary>
        /// Chooses the splash image, caption and icon, and which pages the buttons open; it is also
        /// passed to every license read and write.
        /// </summary>
        private uint productCode_ = 0;
        private System.ComponentModel.IContainer components;
        private Button cancelButton;
        private Button retryButton;
        private RichTextBox mainTextBox;
        private RichTextBox distributorTextBox;
        private PictureBox mainImage;
        private Button phoneButton;
        private Button distributorButton;
        private Button onlineButton;
        private Button trialButton;
        private Button registerButton;
        private Button continueButton;
        private CheckBox showAgainCheckBox;
        public LicenseDialog(IVariant variant, uint productCode)
        {
            InitializeComponent();
            productCode_ = productCode;
            // Must run after InitializeComponent, because it writes to the controls that call
            // creates.
            InitializeDialog(variant);
            // does not matter if we are launching the TRIAL dialog, or a suspendable dialog
            System.Threading.Tasks.Task.Factory.StartNew(RetestLoop);
        }
        private void InitializeDialog(IVariant variant)
        {
            InitializeControl(cancelButton, variant.ShowCancel);
            InitializeControl(distributorButton, variant.ShowDistributor);
            InitializeControl(distributorTextBox, variant.ShowDistributor);
            InitializeControl(onlineButton, variant.ShowOnlineOptions);
            InitializeControl(phoneButton, variant.ShowPhoneActivation);
            InitializeControl(retryButton, variant.ShowRetry);
            InitializeControl(trialButton, variant.ShowUseTrial);
            InitializeControl(registerButton, variant.ShowRegister);
            InitializeControl(continueButton, variant.ShowContinue);
            InitializeControl(showAgainCheckBox, variant.ShowCheckBox);
            // For trial variants MainText is a format string: a MainText of "{0} days left" with 7
            // days remaining shows "7 days left".
            if (variant is TrialLicenseVariant) // if this is a trial variant, replace the days remaining
            {
                mainTextBox.Text = String.Format(variant.MainText, getDaysRemaining().ToString());
            }
            else
            {
                mainTextBox.Text = variant.MainText;
            }
            distributorTextBox.Text = VariantText.DistributorText;
            // Codes not listed here keep the designer caption and icon and show no image.
            switch (productCode_)
            {
                case 13:
                    mainImage.Image = Resources.ProSplashScreen;
                    break;
                case 14:
                    mainImage.Image = Resources.ExpressSplashScreen;
                    break;
                case 15:
                    this.Text = "OPC Server";
                    Icon = Resources.OPC_Icon;
                    mainImage.Image = Resources.OPCSplashScreen;
                    break;
                case 101:
                    this.Text = "Ixbeza Compass";
                    Icon = Resources.CNCHMI_Icon;
                    mainImage.Image = Resources.CompassSplashScreen;
                    break;
                case 102:
                    this.Text = "Ixbeza Toolbox";
                    mainImage.Image = Resources.Toolman;
                    break;
            }
            // Runs after the text is set, because it styles the first line of that text.
            redFirstLine();
        }
        /// <summary>
        /// Hidden controls are also disabled, so they cannot be reached by keyboard. Some buttons
        /// share a location, so the variant flags decide which one of them appears.
        /// </summary>
        private void InitializeControl(Control control, bool state)
        {
            control.Visible = control.Enabled = state;
        }
        private void LicenseDialog_Load(object sender, EventArgs e)
        {
            // Forces the normal window state when the form loads.
            WindowState = FormWindowState.Normal;
        }
        private void distributorButton_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.vendor.example/pycprd/salessearch/sales-search-results");
        }
        private void phoneButton_Click(object sender, EventArgs e)
        {
            ActByPhoneDialog dlg = new ActByPhoneDialog(productCode_); 
            dlg.ShowDialog();
        }
        private void onlineButton_Click(object sender, EventArgs e)
        {
            // Product codes 13 and 14 open a registration page, and all other codes open an
            // activation page.
            if (productCode_ == 13 || productCode_ == 14)
                System.Diagnostics.Process.Start("https://www.vendor.example/pycprd/register?i=mwiec-reg");
            else
                System.Diagnostics.Process.Start("http://lc.codemeter.com/FIRM_CODE/depot/index.php");
        }
        private void trialButton_Click(object sender, EventArgs e)
        {
        }
        private void retryButton_Click(object sender, EventArgs e)
        {

        }
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Styles the text up to the first CRLF or LF. Split always returns at least one element,
        /// so lines[0] exists even for empty text, where nothing is selected. Focus then moves to
        /// the online button.
        /// </summary>
        private void redFirstLine()
        {
            string [] lines = mainTextBox.Text.Split(new string[2]{"\r\n","\n"},System.StringSplitOptions.None);
            mainTextBox.Select(0,lines[0].Length);
            mainTextBox.SelectionFont = new System.Drawing.Font("Microsoft Sans Serif",14, FontStyle.Bold);
            mainTextBox.SelectionColor=System.Drawing.Color.Red;
            mainTextBox.SelectionAlignment = HorizontalAlignment.Center;
            onlineButton.Select();
        }
        private void registerButton_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.vendor.example/pycprd/register?i=mwiec-reg-ns");
        }
        private void continueButton_Click(object sender, EventArgs e)
        {
            // try to write an invalid data record here; if data exists, it can never hurt
            uint firmCode = 102727;
            try
            {
                // License data is written only when the box is checked. Any failure is ignored,
                // and the button's OK DialogResult still closes the dialog.
                if (showAgainCheckBox.Checked)
                {
                    Ixbeza.IEC61131.LicenseUtil.VerifyLicense.WriteLicenseData(firmCode, productCode_);
                }
            }
            catch (Exception)
            {
            }
        }

        private void showAgainCheckBox_CheckedChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Returns the whole days of trial left. The first four bytes hold seconds remaining; with
        /// 864000 seconds and 3 days since the start date, the result is 864000 / 86400 - 3 = 7.
        /// Integer division drops a partial day.
        /// </summary>
        private double getDaysRemaining()
        {
            // read trial license data; if not, this is not a valid trial license!
            byte[] bindata = Ixbeza.IEC61131.LicenseUtil.VerifyLicense.ReadLicenseData(5000521, productCode_, 2048);
            // With no data the result is 0.
            if(bindata !=null)
            {
                int nDays = 0;
                // Bytes 4 to 15 hold year, month, day, hour, minute and second as six 16-bit
                // values. The start date is used only when the year is above 2000; otherwise no
                // elapsed days are subtracted.
                if (BitConverter.ToInt16(bindata, 4) > 2000) // otherwise does not work
                {
                    DateTime dtLicenseStart = new DateTime(BitConverter.ToInt16(bindata, 4), BitConverter.ToInt16(bindata, 6), BitConverter.ToInt16(bindata, 8), BitConverter.ToInt16(bindata, 10), BitConverter.ToInt16(bindata, 12), BitConverter.ToInt16(bindata, 14));
                    nDays = (DateTime.Now - dtLicenseStart).Days;   // field1 is start date
                }
                return (BitConverter.ToInt32(bindata, 0) / 86400) - nDays; // first 4 bytes are seconds remaining
            }
            else
                return 0;
        }
        /// <summary>
        /// Runs on a thread pool task from the constructor. It loops until either read returns a
        /// non-empty ID and has no other exit.
        /// </summary>
        private void RetestLoop()
        {
            // retest the license here; use 5000ms for interval
            string sLicenseKey = "";
            uint retUnsignedKey = 102727;
            uint retSignedKey = 5000521;
            while (sLicenseKey == "")
            {
                // The wait comes before each check, so the first check happens five seconds after
                // the dialog is created.
                System.Threading.Thread.Sleep(TimeSpan.FromMilliseconds(5000));
                // check if license is activated
                sLicenseKey = Ixbeza.IEC61131.LicenseUtil.VerifyLicense.ReadDLicenseID(retUnsignedKey, productCode_,false);
                if (sLicenseKey == "")
                {
                    // Tried only when the first read returns nothing.
                    sLicenseKey = Ixbeza.IEC61131.LicenseUtil.VerifyLicense.ReadELicenseID(retSignedKey, productCode_,false);
                }
            }
            DialogResult = DialogResult.Retry; // close the dialog
        }

        /// <summary>
        /// Disposes the designer component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. Cancel, Retry, Use Trial and Continue carry DialogResult
        /// values, so clicking them closes a modal dialog with that result.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseDialog));
            this.cancelButton = new Button();
            this.retryButton = new Button();
            this.mainTextBox = new RichTextBox();
            this.distributorTextBox = new RichTextBox();
            this.phoneButton = new Button();
            this.distributorButton = new Button();
            this.mainImage = new PictureBox();
            this.onlineButton = new Button();
            this.trialButton = new Button();
            this.registerButton = new Button();
            this.continueButton = new Button();
            this.showAgainCheckBox = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.mainImage)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cancelButton.BackColor = Color.AliceBlue;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.ForeColor = SystemColors.ControlText;
            this.cancelButton.Location = new Point(600, 242);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(115, 23);
            this.cancelButton.TabIndex = 0;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = false;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // retryButton
            // 
            this.retryButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.retryButton.BackColor = Color.AliceBlue;
            this.retryButton.DialogResult = DialogResult.Retry;
            this.retryButton.ForeColor = SystemColors.ControlText;
            this.retryButton.Location = new Point(600, 213);
            this.retryButton.Name = "retryButton";
            this.retryButton.Size = new Size(115, 23);
            this.retryButton.TabIndex = 1;
            this.retryButton.Text = "Retry";
            this.retryButton.UseVisualStyleBackColor = false;
            this.retryButton.Click += new EventHandler(this.retryButton_Click);
            // 
            // mainTextBox
            // 
            this.mainTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.mainTextBox.BackColor = Color.White;
            this.mainTextBox.BorderStyle = BorderStyle.FixedSingle;
            this.mainTextBox.Location = new Point(438, 12);
            this.mainTextBox.Name = "mainTextBox";
            this.mainTextBox.ReadOnly = true;
            this.mainTextBox.Size = new Size(277, 195);
            this.mainTextBox.TabIndex = 2;
            this.mainTextBox.Text = "";
            // 
            // distributorTextBox
            // 
            this.distributorTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.distributorTextBox.BackColor = Color.White;
            this.distributorTextBox.BorderStyle = BorderStyle.FixedSingle;
            this.distributorTextBox.Location = new Point(438, 278);
            this.distributorTextBox.Name = "distributorTextBox";
            this.distributorTextBox.ReadOnly = true;
            this.distributorTextBox.Size = new Size(277, 90);
            this.distributorTextBox.TabIndex = 3;
            this.distributorTextBox.Text = "";
            // 
            // phoneButton
            // 
            this.phoneButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.phoneButton.BackColor = Color.AliceBlue;
            this.phoneButton.ForeColor = SystemColors.ControlText;
            this.phoneButton.Location = new Point(438, 242);
            this.phoneButton.Name = "phoneButton";
            this.phoneButton.Size = new Size(115, 23);
            this.phoneButton.TabIndex = 6;
            this.phoneButton.Text = "Activate by Phone";
            this.phoneButton.UseVisualStyleBackColor = false;
            this.phoneButton.Click += new EventHandler(this.phoneButton_Click);
            // 
            // distributorButton
            // 
            this.distributorButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.distributorButton.BackColor = Color.AliceBlue;
            this.distributorButton.ForeColor = SystemColors.ControlText;
            this.distributorButton.Location = new Point(613, 374);
            this.distributorButton.Name = "distributorButton";
            this.distributorButton.Size = new Size(102, 23);
            this.distributorButton.TabIndex = 7;
            this.distributorButton.Text = "Find Distributor";
            this.distributorButton.UseVisualStyleBackColor = false;
            this.distributorButton.Click += new EventHandler(this.distributorButton_Click);
            // 
            // mainImage
            // 
            this.mainImage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mainImage.Location = new Point(5, 5);
            this.mainImage.Name = "mainImage";
            this.mainImage.Size = new Size(427, 404);
            this.mainImage.TabIndex = 4;
            this.mainImage.TabStop = false;
            // 
            // onlineButton
            // 
            this.onlineButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.onlineButton.BackColor = Color.AliceBlue;
            this.onlineButton.ForeColor = SystemColors.ControlText;
            this.onlineButton.Location = new Point(438, 213);
            this.onlineButton.Name = "onlineButton";
            this.onlineButton.Size = new Size(115, 23);
            this.onlineButton.TabIndex = 8;
            this.onlineButton.Text = "Activate Online";
            this.onlineButton.UseVisualStyleBackColor = false;
            this.onlineButton.Click += new EventHandler(this.onlineButton_Click);
            // 
            // trialButton
            // 
            this.trialButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.trialButton.BackColor = Color.AliceBlue;
            this.trialButton.DialogResult = DialogResult.OK;
            this.trialButton.ForeColor = SystemColors.ControlText;
            this.trialButton.Location = new Point(600, 213);
            this.trialButton.Name = "trialButton";
            this.trialButton.Size = new Size(115, 23);
            this.trialButton.TabIndex = 9;
            this.trialButton.Text = "Use Trial";
            this.trialButton.UseVisualStyleBackColor = false;
            this.trialButton.Click += new EventHandler(this.trialButton_Click);
            // 
            // registerButton
            // 
            this.registerButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.registerButton.BackColor = Color.AliceBlue;
            this.registerButton.ForeColor = SystemColors.ControlText;
            this.registerButton.Location = new Point(438, 213);
            this.registerButton.Name = "registerButton";
            this.registerButton.Size = new Size(115, 23);
            this.registerButton.TabIndex = 10;
            this.registerButton.Text = "Register Online";
            this.registerButton.UseVisualStyleBackColor = false;
            this.registerButton.Click += new EventHandler(this.registerButton_Click);
            // 
            // continueButton
            // 
            this.continueButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.continueButton.BackColor = Color.AliceBlue;
            this.continueButton.DialogResult = DialogResult.OK;
            this.continueButton.ForeColor = SystemColors.ControlText;
            this.continueButton.Location = new Point(438, 242);
            this.continueButton.Name = "continueButton";
            this.continueButton.Size = new Size(115, 23);
            this.continueButton.TabIndex = 11;
            this.continueButton.Text = "Continue";
            this.continueButton.UseVisualStyleBackColor = false;
            this.continueButton.Click += new EventHandler(this.continueButton_Click);
            // 
            // showAgainCheckBox
            // 
            this.showAgainCheckBox.AutoSize = true;
            this.showAgainCheckBox.Location = new Point(560, 247);
            this.showAgainCheckBox.Name = "showAgainCheckBox";
            this.showAgainCheckBox.Size = new Size(137, 17);
            this.showAgainCheckBox.TabIndex = 12;
            this.showAgainCheckBox.Text = "Do not show this again.";
            this.showAgainCheckBox.UseVisualStyleBackColor = true;
            this.showAgainCheckBox.CheckedChanged += new EventHandler(this.showAgainCheckBox_CheckedChanged);
            // 
            // LicenseDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(727, 412);
            this.Controls.Add(this.showAgainCheckBox);
            this.Controls.Add(this.continueButton);
            this.Controls.Add(this.registerButton);
            this.Controls.Add(this.trialButton);
            this.Controls.Add(this.onlineButton);
            this.Controls.Add(this.distributorButton);
            this.Controls.Add(this.phoneButton);
            this.Controls.Add(this.mainImage);
            this.Controls.Add(this.distributorTextBox);
            this.Controls.Add(this.mainTextBox);
            this.Controls.Add(this.retryButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Motionworks IEC";
            this.Load += new EventHandler(this.LicenseDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.mainImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
