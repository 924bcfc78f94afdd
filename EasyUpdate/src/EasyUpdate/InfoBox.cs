/*
 * A small status window with no control box that shows a title and one line of text. It centres
 * itself on the primary screen when it loads. Callers change its text through SetInfo, which
 * repaints the window immediately.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace EasyUpdate
{
	public class InfoBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblInfo;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(17, 17);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(197, 20);
            this.lblInfo.Text = "label1";
            // 
            // InfoBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(225, 52);
            this.ControlBox = false;
            this.Controls.Add(this.lblInfo);
            this.Name = "InfoBox";
            this.Text = "InfoBox";
            this.Load += new System.EventHandler(this.InfoBox_Load);
            this.ResumeLayout(false);

		}
		#endregion

		public InfoBox()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void CenterWindow()
		{
			Point p = new Point();

			// Integer division. Example: a 225-wide window on a 640-wide screen gets X = (640 -
			// 225) / 2 = 207. A window wider than the screen gets a negative X.
			p.X = (Screen.PrimaryScreen.Bounds.Width - this.Size.Width) / 2;
			p.Y = (Screen.PrimaryScreen.Bounds.Height - this.Size.Height) / 2;

			this.Location = p;
		}

		public void SetInfo( string Title, string Text )
		{
			this.Text = Title;
			lblInfo.Text = Text;
			// Refresh repaints synchronously, so the new text appears even if the caller keeps the
			// UI thread busy afterwards.
			this.Refresh();
		}

		private void InfoBox_Load(object sender, System.EventArgs e)
		{
			CenterWindow();
		}
	}
}
