/*
 * Lists, in a fixed dialog, the PCAN-Basic API version and one row per ISA, PCI and USB family
 * holding the first channel whose driver reports a version, or "Not available". The constructor
 * fills the list once through GetDriverInfo, storing in each row's Tag the channel to query, or
 * 255 for the API row. Selecting a row makes OnSelectedIndexChanged query PCANBasic again through
 * GetAPIInfoString or GetDriverInfoString and show the full text below the list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using Peak.Can.Basic;

namespace PcanView
{
	/// <summary>
	/// Displays the version information of the PCANBasic and the Can Driver
	/// </summary>
	public class TDriverInfoDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ListView lvDriverInfo;
		private System.Windows.Forms.ColumnHeader ColName;
		private System.Windows.Forms.ColumnHeader ColVersion;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lbDriverInfo;
		private System.Windows.Forms.Button OkButton;
		private System.Windows.Forms.Label label2;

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
			this.lvDriverInfo = new System.Windows.Forms.ListView();
			this.ColName = new System.Windows.Forms.ColumnHeader();
			this.ColVersion = new System.Windows.Forms.ColumnHeader();
			this.label1 = new System.Windows.Forms.Label();
			this.lbDriverInfo = new System.Windows.Forms.Label();
			this.OkButton = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lvDriverInfo
			// 
			this.lvDriverInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.ColName,
																						   this.ColVersion});
			this.lvDriverInfo.FullRowSelect = true;
			this.lvDriverInfo.Location = new System.Drawing.Point(10, 32);
			this.lvDriverInfo.Name = "lvDriverInfo";
			this.lvDriverInfo.Size = new System.Drawing.Size(344, 153);
			this.lvDriverInfo.TabIndex = 5;
			this.lvDriverInfo.View = System.Windows.Forms.View.Details;
			this.lvDriverInfo.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
			// 
			// ColName
			// 
			this.ColName.Text = "Name";
			this.ColName.Width = 120;
			// 
			// ColVersion
			// 
			this.ColVersion.Text = "Version";
			this.ColVersion.Width = 220;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(10, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(344, 20);
			this.label1.Text = "The following PEAK API and device drivers are installed:";
			// 
			// lbDriverInfo
			// 
			this.lbDriverInfo.Location = new System.Drawing.Point(10, 208);
			this.lbDriverInfo.Name = "lbDriverInfo";
			this.lbDriverInfo.Size = new System.Drawing.Size(344, 85);
			this.lbDriverInfo.Text = "lbDriverInfo";
			// 
			// OkButton
			// 
			this.OkButton.Location = new System.Drawing.Point(279, 296);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(75, 23);
			this.OkButton.TabIndex = 8;
			this.OkButton.Text = "OK";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(10, 188);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(344, 20);
			this.label2.Text = "Driver Information:";
			// 
			// TDriverInfoDlg
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(365, 331);
			this.Controls.Add(this.lbDriverInfo);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lvDriverInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TDriverInfoDlg";
			this.Text = "Drivers and API Information";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Class constructor
		/// </summary>
		public TDriverInfoDlg()
		{
			// Required designer variable.
			//
			InitializeComponent();
			// get the driver information
			//
			GetDriverInfo();
			// we not have values here yet so it must be set explicitly
			//
			lbDriverInfo.Text = string.Empty;
		}

		private void OkButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		///  get the API installed information
		/// </summary>
		private string GetAPIInfoString()
		{
			StringBuilder binfoBuffer = new StringBuilder(255);

			try
			{			
				// The API version is queried against PCAN_NONEBUS rather than a channel handle; a
				// failing status or any exception yields "Not available".
				if(PCANBasic.GetValue(PCANBasic.PCAN_NONEBUS, TPCANParameter.PCAN_API_VERSION, binfoBuffer, 255) == TPCANStatus.PCAN_ERROR_OK)
					return binfoBuffer.ToString();
				else
					return "Not available";
			}
			catch
			{
				return "Not available";
			}
		}

		/// <summary>
		///  get the driver information
		/// </summary>
		/// <param name="bChannel">The channel to query</param>
		/// <param name="retValue">Receives the complete version text</param>
		/// <returns>The first line of the version text</returns>
		private string GetDriverInfoString(byte bChannel, ref StringBuilder retValue)
		{
			string strText;

			try
			{
				// retValue is passed by ref so the caller keeps the full version text; a null
				// buffer is replaced by a new one of capacity 255.
				if(retValue == null)
					retValue = new StringBuilder(255);

				if (PCANBasic.GetValue(bChannel, TPCANParameter.PCAN_CHANNEL_VERSION,
                                                                     retValue, 255) == TPCANStatus.PCAN_ERROR_OK)
				{
					// Only the first line is returned, e.g. "a\nb" gives "a", while retValue still
					// holds all lines.
					strText = retValue.ToString().Split('\n')[0];
				}
				else
					strText = "Not available";

				return strText;
			}
			catch
			{
				return "Not available";
			}
			
		}

		/// <summary>
		/// Gets and shows the driver Information
		/// </summary>
		public void GetDriverInfo()
		{
			StringBuilder binfoBuffer = new StringBuilder(255);
			try
			{
				byte byIndex;
				byte byFrom;
				byte byTo;
				uint ulTemp;
				string strName;
				string strDescription;
				bool bOk;
				TPCANStatus stsResult;

				// PCAN-Basic API version
				//
				stsResult = PCANBasic.GetValue(PCANBasic.PCAN_NONEBUS, TPCANParameter.PCAN_API_VERSION, binfoBuffer, 255);
				ListViewItem LvItem = new ListViewItem();
				LvItem.Text = "PCAN-Basic";
				if((stsResult == TPCANStatus.PCAN_ERROR_OK) && (binfoBuffer.Length > 0))
					LvItem.SubItems.Add(binfoBuffer.ToString());
				else
					LvItem.SubItems.Add("not available");

				// Tag 255 marks the API row; OnSelectedIndexChanged checks it together with index
				// 0 to tell this row from a channel row.
				LvItem.Tag = 255;
				lvDriverInfo.Items.Add( LvItem);			
			
				// driver values, starting with the ISA channels
				//
				byIndex = PCANBasic.PCAN_ISABUS1;
				byTo = PCANBasic.PCAN_ISABUS8;
				strName = "PCAN-ISA";
				do
				{
					// prepare the item
					byFrom = byIndex;
					bOk = false;
					strDescription = string.Empty;

					do 
					{
						// A channel is asked for its version only if its 4-byte condition value is
						// nonzero; the first one returning a nonempty version ends the inner scan
						// via break, leaving byIndex on that channel.
						if (PCANBasic.GetValue(byIndex, TPCANParameter.PCAN_CHANNEL_CONDITION,out ulTemp,4) == TPCANStatus.PCAN_ERROR_OK)
						{
							if (ulTemp != 0)
							{
								binfoBuffer = new StringBuilder(255);
								if (PCANBasic.GetValue(byIndex, TPCANParameter.PCAN_CHANNEL_VERSION,binfoBuffer, 255) == TPCANStatus.PCAN_ERROR_OK)
								{
									if (binfoBuffer.Length > 0)
									{
										strDescription = binfoBuffer.ToString();
										bOk = true;
										break;
									}
								}                 
							}
						}

						byIndex++;
					}
					while(byIndex <= byTo);
				
					LvItem = new ListViewItem();
					LvItem.Text = strName;

					if(bOk && strDescription.Length > 0)
					{
						LvItem.SubItems.Add(strDescription.Split('\n')[0]);
						LvItem.Tag = byIndex;
					}
					else
					{
						LvItem.SubItems.Add("Not available");
						LvItem.Tag = byFrom;
						// On failure the inner loop has left byIndex one past byTo; stepping back,
						// e.g. from ISABUS8 + 1 to ISABUS8, puts it inside the family range so the
						// checks below pick the next family.
						byIndex--;
					}

					lvDriverInfo.Items.Add( LvItem);
										
					// The family ranges chain ISA to PCI to USB; after the USB pass byIndex
					// becomes 0x52, and the outer loop runs again only while byIndex is not above
					// PCAN_USBBUS1.
					if((byIndex >= PCANBasic.PCAN_ISABUS1) && (byIndex <= PCANBasic.PCAN_ISABUS8))
					{
						byIndex = PCANBasic.PCAN_PCIBUS1;
						byTo = PCANBasic.PCAN_PCIBUS8;
						strName = "PCAN-PCI";
					}
					else if((byIndex >= PCANBasic.PCAN_PCIBUS1) && (byIndex <= PCANBasic.PCAN_PCIBUS8))
					{
						byIndex = PCANBasic.PCAN_USBBUS1;
						byTo = PCANBasic.PCAN_USBBUS8;
						strName = "PCAN-USB";
					}
					else
						byIndex = 0x52;						
				}
				while(byIndex <= PCANBasic.PCAN_USBBUS1);
			}
			catch(Exception ex)
			{
				// Any exception stops filling; rows added before it stay in the list.
				MessageBox.Show(string.Format("The following exception raised: {0}",ex.Message));
			}

		}
		/// <summary>
		/// Shows the information of the item selected in the list view of the dialog
		/// </summary>
		private void OnSelectedIndexChanged(object sender, System.EventArgs e)
		{
			ListViewItem ListItem = null;
			
			// We get the selection
			//
			try
			{
				if (lvDriverInfo.SelectedIndices.Count > 0)
				{
					ListItem = lvDriverInfo.Items[lvDriverInfo.SelectedIndices[0]];
				}
				else
                    ListItem = null;
			}
			catch
			{
				ListItem = null;
			}

			// if something is selected we show the information
			//
			if(ListItem != null && ListItem.Selected)
			{
				StringBuilder rptCString = new StringBuilder(255);
				byte byHWIndex = Convert.ToByte(ListItem.Tag);

				// Both the position and the 255 tag must match before the API text is shown; every
				// other row is treated as a channel number.
				if ((ListItem.Index == 0) && (byHWIndex == 255))
				{
					// API informations is got
					//
					lbDriverInfo.Text = "PCAN-Basic API Library " + GetAPIInfoString();
					return;
				}

				// Other information is got
				//
				string strTemp = GetDriverInfoString(byHWIndex,ref rptCString);

				// The full multi-line text in the buffer is preferred; strTemp, which is "Not
				// available" on failure, is shown only when the buffer stayed empty.
				if(rptCString.Length > 0)
				{
					lbDriverInfo.Text = rptCString.ToString();
					return;
				}
				else
				{
					lbDriverInfo.Text = strTemp;
					return;
				}

			}
			// Reached when the selection is cleared or unreadable, so the detail label empties.
			lbDriverInfo.Text = string.Empty;
			return;
		}
	}
}
