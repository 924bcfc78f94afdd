/*
 * Builds a fixed, non-closable dialog whose Yes and No buttons set DialogResult, so ShowDialog
 * returns the user's answer. Enter maps to Yes and Escape to No, and the passed FHP form centres
 * the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JalveLia
{
    /// <summary>
    /// Asks, once the settings are saved, whether to log off now so that they take effect:
    /// ShowDialog returns DialogResult.Yes or DialogResult.No.
    /// </summary>
    public class FormEndDialog : Form
    {
        public FormEndDialog(FormHPviewOption FHP)
        {
            Label labelMessage = new Label();
            labelMessage.Text = "The settings are saved. They take effect at the next logon.\n\nLog off now?";
            labelMessage.SetBounds(12, 12, 256, 60);
            Button buttonYes = new Button();
            buttonYes.Text = "Yes";
            buttonYes.DialogResult = DialogResult.Yes;
            buttonYes.SetBounds(112, 80, 75, 23);
            Button buttonNo = new Button();
            buttonNo.Text = "No";
            buttonNo.DialogResult = DialogResult.No;
            buttonNo.SetBounds(193, 80, 75, 23);

            this.Controls.AddRange(new Control[] { labelMessage, buttonYes, buttonNo });
            this.AcceptButton = buttonYes;
            this.CancelButton = buttonNo;
            this.BackColor = Color.FromArgb(192, 224, 255);
            // With no control box there is no close button, so the dialog ends only through Yes,
            // No or their Enter and Escape keys.
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ClientSize = new Size(280, 112);
            this.Text = "IXVEVO Easy Config Utility";
            FHP.CenterForm(this);
        }
    }
}
