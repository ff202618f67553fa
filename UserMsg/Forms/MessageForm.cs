/*
 * A modal box that lays out caller-given buttons and records which one was pressed. Each button
 * keeps its DialogResult in Tag. The shared click handler copies that Tag into Result and then
 * closes the form.
 */
namespace UserMsg.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    /// <summary>
    /// A message box whose buttons carry any text. Result holds the DialogResult of the button
    /// pressed, which may lie outside the named values (custom buttons), or Cancel when the
    /// box is closed without one.
    /// </summary>
    public class MessageForm : Form
    {
        private PictureBox iconBox;
        private Label messageLabel;
        private FlowLayoutPanel buttonPanel;
        public DialogResult Result = DialogResult.Cancel;
        public MessageForm(string text, string caption, Icon icon, List<KeyValuePair<string, DialogResult>> buttons)
        {
            InitializeComponent();
            messageLabel.Text = text;
            Text = caption;
            iconBox.Image = icon.ToBitmap();
            foreach (KeyValuePair<string, DialogResult> button in buttons)
            {
                Button control = new Button();
                control.AutoSize = true;
                control.Text = button.Key;
                control.Tag = button.Value;
                // All buttons share this handler, which unboxes the DialogResult stored in Tag.
                control.Click += new EventHandler(this.button_Click);
                // The panel flows right to left, so the first pair in the list lands at the right
                // edge.
                buttonPanel.Controls.Add(control);
            }
        }
        private void button_Click(object sender, EventArgs e)
        {
            // Close on a modal form makes ShowDialog return Cancel, because these buttons set no
            // DialogResult of their own; callers must therefore read Result instead.
            Result = (DialogResult)((Control)sender).Tag;
            Close();
        }

        private void InitializeComponent()
        {
            this.iconBox = new PictureBox();
            this.messageLabel = new Label();
            this.buttonPanel = new FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.iconBox)).BeginInit();
            this.SuspendLayout();
            // 
            // iconBox
            // 
            this.iconBox.Location = new Point(12, 12);
            this.iconBox.Name = "iconBox";
            this.iconBox.Size = new Size(32, 32);
            this.iconBox.TabStop = false;
            // 
            // messageLabel
            // 
            this.messageLabel.Location = new Point(56, 12);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new Size(400, 80);
            this.messageLabel.TabIndex = 0;
            // 
            // buttonPanel
            // 
            this.buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            this.buttonPanel.Location = new Point(12, 98);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new Size(444, 33);
            this.buttonPanel.TabIndex = 1;
            // 
            // MessageForm
            // 
            this.ClientSize = new Size(468, 143);
            this.Controls.Add(this.iconBox);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.buttonPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.iconBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
