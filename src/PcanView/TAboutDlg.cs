/*
 * Builds a fixed-size about dialog whose labels show the program name, the assembly version and,
 * when a channel is open, the first line of that channel's version text; OK or Enter closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using Peak.Can.Basic;

namespace PcanView
{
	/// <summary>
	/// Shows the program name, its version and the first line of the connected channel's version
	/// text.
	/// </summary>
	public class TAboutDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lbClientName;
		private System.Windows.Forms.Label lbVersion;
		private System.Windows.Forms.Label lbDriverInfo;
		private System.Windows.Forms.Button OkButton;

		/// <summary>
		/// Class constructor
		/// </summary>
		/// <param name="hBus">The connected channel, 0 when not connected</param>
		public TAboutDlg(byte hBus)
		{
			InitializeComponent();
			lbVersion.Text = String.Format(Localize.SProgramVersion, GetType().Assembly.GetName().Version);

			StringBuilder binfoBuffer = new StringBuilder(255);
			// A handle of 0 means no channel, so the driver is not asked. Otherwise only the text
			// before the first newline is shown, and any status other than OK shows the fixed
			// fallback text.
			if (hBus == 0)
				lbDriverInfo.Text = Localize.SNotConnected;
			else if (PCANBasic.GetValue(hBus, TPCANParameter.PCAN_CHANNEL_VERSION, binfoBuffer, 255) == TPCANStatus.PCAN_ERROR_OK)
				lbDriverInfo.Text = binfoBuffer.ToString().Split('\n')[0];
			else
				lbDriverInfo.Text = "Not available";
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lbClientName = new System.Windows.Forms.Label();
			this.lbVersion = new System.Windows.Forms.Label();
			this.lbDriverInfo = new System.Windows.Forms.Label();
			this.OkButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lbClientName
			// 
			this.lbClientName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.lbClientName.Location = new System.Drawing.Point(10, 10);
			this.lbClientName.Name = "lbClientName";
			this.lbClientName.Size = new System.Drawing.Size(280, 24);
			this.lbClientName.Text = Localize.SClientName;
			// 
			// lbVersion
			// 
			this.lbVersion.Location = new System.Drawing.Point(10, 40);
			this.lbVersion.Name = "lbVersion";
			this.lbVersion.Size = new System.Drawing.Size(280, 20);
			// 
			// lbDriverInfo
			// 
			this.lbDriverInfo.Location = new System.Drawing.Point(10, 64);
			this.lbDriverInfo.Name = "lbDriverInfo";
			this.lbDriverInfo.Size = new System.Drawing.Size(280, 20);
			// 
			// OkButton
			// 
			this.OkButton.Location = new System.Drawing.Point(215, 96);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(75, 23);
			this.OkButton.TabIndex = 0;
			this.OkButton.Text = "OK";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// TAboutDlg
			// 
			this.AcceptButton = this.OkButton;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(300, 129);
			this.Controls.Add(this.lbClientName);
			this.Controls.Add(this.lbVersion);
			this.Controls.Add(this.lbDriverInfo);
			this.Controls.Add(this.OkButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TAboutDlg";
			this.Text = Localize.SAbout;
			this.ResumeLayout(false);
		}
		#endregion

		private void OkButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
