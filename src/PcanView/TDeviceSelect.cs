/*
 * A fixed dialog for choosing a CAN channel and bit rate through the PCANBasic API. The caller
 * presets MyBus, HwBaud and HwUserBaud, then shows the form. Load sets the OK and Cancel results,
 * loads a bitmap and calls InitForm, which lists each ISA, PCI and USB channel whose condition
 * query succeeds and reports free or locked. InitForm also lists nine fixed rates plus a User
 * entry and preselects the preset values. Choosing a rate copies it into HwBaud and the hex box at
 * once, and on OK the closing handler parses the boxes and stores the chosen channel for the
 * caller to read back.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Peak.Can.Basic;

namespace PcanView
{
	public class TDeviceSelect : Form
	{
		// select hardware properties
		private TPCANBaudrate m_wBaud;
		/// <summary>
		/// Rate kept for the User entry; it changes only when OK is pressed while that entry is
		/// selected.
		/// </summary>
		private TPCANBaudrate m_wUserBaud;
		/// <summary>
		/// On entry, the channel handle to preselect if it gets listed; after OK, the handle of the
		/// selected channel.
		/// </summary>
		private byte m_MyBus;
		/// <summary>
		/// Set only by a successful OK and null until then.
		/// </summary>
		private string m_sBusName;
		/// <summary>
		/// ISA address and IRQ are parsed from their boxes on OK; the boxes start at 300 and 10
		/// whatever these fields hold.
		/// </summary>
		private uint m_IOPort;
		private ushort m_Interrupt;

		/// <summary>
		/// Supplies the display text for each fixed rate in InitForm.
		/// </summary>
		private Mydekl m_MyDekl;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox BaudEdit;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox DeviceComboBox;
		private System.Windows.Forms.ComboBox BaudComboBox;
		private System.Windows.Forms.Button CancelButton;
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.PictureBox DriverSelPicBox;
		private System.Windows.Forms.TextBox ISAAddrBox;
		private System.Windows.Forms.TextBox ISAIrqBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Panel Panel1;

		public string BusName
		{
			get 
  		{
  			return m_sBusName;
  		}
		}

		public byte MyBus
		{
			get 
			{
				return m_MyBus;
			}
			set 
			{
				m_MyBus = value;
			}
		}

		public UInt32 MyIOPort
		{
			get 
			{
				return m_IOPort;
			}
			set 
			{
				m_IOPort = value;
			}
		}

		public UInt16 MyInterrupt
		{
			get 
			{
				return m_Interrupt;
			}
			set 
			{
				m_Interrupt = value;
			}
		}

		/// <summary>
		/// Preset rate to preselect; afterwards it holds the rate parsed from the hex box, or after
		/// Cancel the last rate chosen in the list.
		/// </summary>
		public TPCANBaudrate HwBaud
		{
			get 
			{
				return m_wBaud;
			}
			set 
			{
				m_wBaud = value;
			}
		}

		public TPCANBaudrate HwUserBaud
		{
			get {return m_wUserBaud;}
			set {m_wUserBaud=value;}
		}

	  /// <summary>
	  /// Draws a black line along the panel's bottom pixel row, at y = 7 for the designed 8 pixel
	  /// height, giving a separator above the buttons; any failure, such as a sender that is not a
	  /// Panel, is swallowed.
	  /// </summary>
	  public void OnPaint(Object sender, PaintEventArgs pe) {
			Graphics gr = pe.Graphics;
    	Pen p = new Pen(Color.Black);

    	try {
				int wx,wy;
    		wx = ((Panel)sender).Width;
    		wy = ((Panel)sender).Height;

    		p.Color = System.Drawing.Color.Black;
				
    		gr.DrawLine(p,0,wy-1,wx,wy-1);
  		}
    	catch {
    	}
    	p.Dispose();
		}	

		/// <summary>
		/// Only hooks the panel paint and creates m_MyDekl; the lists are built on Load, so preset
		/// properties must be set before the form is shown.
		/// </summary>
		public TDeviceSelect()
		{
  		InitializeComponent();
  		Panel1.Paint += new PaintEventHandler(OnPaint);
  		m_MyDekl = new Mydekl();
		}

		public TDeviceSelect(string AStrDevice)
		{
  		InitializeComponent();
  		Panel1.Paint += new PaintEventHandler(OnPaint);
  		m_MyDekl = new Mydekl();
  	}

		#region Dispose

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent() {
  		this.DeviceComboBox = new System.Windows.Forms.ComboBox();
  		this.label1 = new System.Windows.Forms.Label();
  		this.DriverSelPicBox = new System.Windows.Forms.PictureBox();
  		this.label2 = new System.Windows.Forms.Label();
  		this.BaudEdit = new System.Windows.Forms.TextBox();
  		this.label4 = new System.Windows.Forms.Label();
  		this.BaudComboBox = new System.Windows.Forms.ComboBox();
  		this.Panel1 = new System.Windows.Forms.Panel();
  		this.CancelButton = new System.Windows.Forms.Button();
  		this.OKButton = new System.Windows.Forms.Button();
  		this.ISAAddrBox = new System.Windows.Forms.TextBox();
  		this.ISAIrqBox = new System.Windows.Forms.TextBox();
  		this.label3 = new System.Windows.Forms.Label();
  		this.label5 = new System.Windows.Forms.Label();
  		this.SuspendLayout();
  		// 
  		// DeviceComboBox
  		// 
  		this.DeviceComboBox.Location = new System.Drawing.Point(100, 24);
  		this.DeviceComboBox.Name = "DeviceComboBox";
  		this.DeviceComboBox.Size = new System.Drawing.Size(164, 23);
  		this.DeviceComboBox.TabIndex = 0;
  		this.DeviceComboBox.SelectedIndexChanged += new System.EventHandler(this.DeviceCombo_SelectedIndexChanged);
  		// 
  		// label1
  		// 
  		this.label1.Location = new System.Drawing.Point(100, 8);
  		this.label1.Name = "label1";
  		this.label1.Size = new System.Drawing.Size(100, 16);
  		this.label1.Text = "&Device:";
  		// 
  		// DriverSelPicBox
  		// 
  		this.DriverSelPicBox.Location = new System.Drawing.Point(8, 8);
  		this.DriverSelPicBox.Name = "DriverSelPicBox";
  		this.DriverSelPicBox.Size = new System.Drawing.Size(88, 152);
  		// 
  		// label2
  		// 
  		this.label2.Location = new System.Drawing.Point(100, 55);
  		this.label2.Name = "label2";
  		this.label2.Size = new System.Drawing.Size(100, 16);
  		this.label2.Text = "&Baud rate:";
  		// 
  		// BaudEdit
  		// 
  		this.BaudEdit.Location = new System.Drawing.Point(292, 71);
  		this.BaudEdit.Name = "BaudEdit";
  		this.BaudEdit.Size = new System.Drawing.Size(49, 23);
  		this.BaudEdit.TabIndex = 2;
  		this.BaudEdit.Text = "0014";
  		// 
  		// label4
  		// 
  		this.label4.Location = new System.Drawing.Point(292, 55);
  		this.label4.Name = "label4";
  		this.label4.Size = new System.Drawing.Size(129, 13);
  		this.label4.Text = "BTR Value (Hex):";
  		// 
  		// BaudComboBox
  		// 
  		this.BaudComboBox.Location = new System.Drawing.Point(100, 71);
  		this.BaudComboBox.Name = "BaudComboBox";
  		this.BaudComboBox.Size = new System.Drawing.Size(164, 23);
  		this.BaudComboBox.TabIndex = 1;
  		this.BaudComboBox.SelectedIndexChanged += new System.EventHandler(this.BaudCombo_SelectedIndexChanged);
  		// 
  		// Panel1
  		// 
  		this.Panel1.Location = new System.Drawing.Point(100, 150);
  		this.Panel1.Name = "Panel1";
  		this.Panel1.Size = new System.Drawing.Size(336, 8);
  		// 
  		// CancelButton
  		// 
  		this.CancelButton.Location = new System.Drawing.Point(361, 170);
  		this.CancelButton.Name = "CancelButton";
  		this.CancelButton.Size = new System.Drawing.Size(75, 23);
  		this.CancelButton.TabIndex = 9;
  		this.CancelButton.Text = "Cancel";
  		// 
  		// OKButton
  		// 
  		this.OKButton.Location = new System.Drawing.Point(280, 170);
  		this.OKButton.Name = "OKButton";
  		this.OKButton.Size = new System.Drawing.Size(75, 23);
  		this.OKButton.TabIndex = 8;
  		this.OKButton.Text = "OK";
  		// 
  		// ISAAddrBox
  		// 
  		this.ISAAddrBox.Location = new System.Drawing.Point(292, 24);
  		this.ISAAddrBox.MaxLength = 3;
  		this.ISAAddrBox.Name = "ISAAddrBox";
  		this.ISAAddrBox.Size = new System.Drawing.Size(49, 23);
  		this.ISAAddrBox.TabIndex = 10;
  		this.ISAAddrBox.Text = "300";
  		// 
  		// ISAIrqBox
  		// 
  		this.ISAIrqBox.Location = new System.Drawing.Point(377, 24);
  		this.ISAIrqBox.MaxLength = 2;
  		this.ISAIrqBox.Name = "ISAIrqBox";
  		this.ISAIrqBox.Size = new System.Drawing.Size(49, 23);
  		this.ISAIrqBox.TabIndex = 11;
  		this.ISAIrqBox.Text = "10";
  		// 
  		// label3
  		// 
  		this.label3.Location = new System.Drawing.Point(292, 8);
  		this.label3.Name = "label3";
  		this.label3.Size = new System.Drawing.Size(89, 19);
  		this.label3.Text = "ISA-Addr:";
  		// 
  		// label5
  		// 
  		this.label5.Location = new System.Drawing.Point(377, 8);
  		this.label5.Name = "label5";
  		this.label5.Size = new System.Drawing.Size(59, 19);
  		this.label5.Text = "ISA-IRQ:";
  		// 
  		// TDeviceSelect
  		// 
  		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
  		this.ClientSize = new System.Drawing.Size(442, 199);
  		this.Controls.Add(this.ISAIrqBox);
  		this.Controls.Add(this.label5);
  		this.Controls.Add(this.label4);
  		this.Controls.Add(this.ISAAddrBox);
  		this.Controls.Add(this.label3);
  		this.Controls.Add(this.DeviceComboBox);
  		this.Controls.Add(this.BaudComboBox);
  		this.Controls.Add(this.BaudEdit);
  		this.Controls.Add(this.Panel1);
  		this.Controls.Add(this.label2);
  		this.Controls.Add(this.DriverSelPicBox);
  		this.Controls.Add(this.label1);
  		this.Controls.Add(this.OKButton);
  		this.Controls.Add(this.CancelButton);
  		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
  		this.MaximizeBox = false;
  		this.MinimizeBox = false;
  		this.Name = "TDeviceSelect";
  		this.Text = "Connect to CAN hardware";
  		this.Load += new System.EventHandler(this.TDeviceSelect_Load);
  		this.Closing += new System.ComponentModel.CancelEventHandler(this.TDeviceSelect_Closing);
  		this.ResumeLayout(false);
		}  
		#endregion

		#region Implementation

		public void InitForm()
		{
  		try {
    		byte wIndex;
    		int i;
				uint dwValue;
				TPCANStatus stsResult;
    		
    		ArrayList aHwBus = new ArrayList();
    		ArrayList aBaud = new ArrayList();

    		int MyBusIndex = -1;
    		int BaudIndex = -1;

 	  		
    		DeviceComboBox.Items.Clear();

    		// Each family is scanned over its eight handles, and the number in a channel's name is
    		// its handle minus 32 here, 64 for PCI and 80 for USB.
    		for (wIndex=PCANBasic.PCAN_ISABUS1; wIndex<=PCANBasic.PCAN_ISABUS8; wIndex++) {

					stsResult = PCANBasic.GetValue(wIndex,TPCANParameter.PCAN_CHANNEL_CONDITION,out dwValue,4);
					if (stsResult == TPCANStatus.PCAN_ERROR_OK) {
  					// Add returns the new item's index, so i stays -1 only when the condition was
  					// neither available nor occupied and nothing was added.
  					i=-1;
  					switch (dwValue) {
    					case PCANBasic.PCAN_CHANNEL_AVAILABLE:
     						i = aHwBus.Add(new HwBus("ISABUS"+(wIndex-32).ToString(),"ISABUS"+(wIndex-32).ToString()+": Hw free",wIndex));
     						break;
    					case PCANBasic.PCAN_CHANNEL_OCCUPIED:
     						i = aHwBus.Add(new HwBus("ISABUS"+(wIndex-32).ToString(),"ISABUS"+(wIndex-32).ToString()+": Hw locked",wIndex));
     						break;
  					}

  					// Records the list position of the caller's channel, which can only be found
  					// if that channel was listed.
  					if (wIndex == m_MyBus && i>-1 && MyBusIndex<0) {
     					MyBusIndex = i;
  					}
				}
			}

    		for (wIndex=PCANBasic.PCAN_PCIBUS1; wIndex<=PCANBasic.PCAN_PCIBUS8; wIndex++) {
					stsResult = PCANBasic.GetValue(wIndex,TPCANParameter.PCAN_CHANNEL_CONDITION,out dwValue,4);
					if (stsResult == TPCANStatus.PCAN_ERROR_OK) {
						i=-1;
						switch (dwValue) {
							case PCANBasic.PCAN_CHANNEL_AVAILABLE:
								i = aHwBus.Add(new HwBus("PCIBUS"+(wIndex-64).ToString(),"PCIBUS"+(wIndex-64).ToString()+": Hw free",wIndex));
								break;
							case PCANBasic.PCAN_CHANNEL_OCCUPIED:
								i = aHwBus.Add(new HwBus("PCIBUS"+(wIndex-64).ToString(),"PCIBUS"+(wIndex-64).ToString()+": Hw locked",wIndex));
								break;
						}

						if (wIndex == m_MyBus && i>-1 && MyBusIndex<0) {
							MyBusIndex = i;
						}
					}
				}

				for (wIndex=PCANBasic.PCAN_USBBUS1; wIndex<=PCANBasic.PCAN_USBBUS8; wIndex++) {

					stsResult = PCANBasic.GetValue(wIndex,TPCANParameter.PCAN_CHANNEL_CONDITION,out dwValue,4);
  				if (stsResult == TPCANStatus.PCAN_ERROR_OK) {

  					i=-1;
  					switch (dwValue) {
      					case PCANBasic.PCAN_CHANNEL_AVAILABLE:
       						i = aHwBus.Add(new HwBus("USBBUS"+(wIndex-80).ToString(),"USBBUS"+(wIndex-80).ToString()+": Hw free",wIndex));
       						break;
      					case PCANBasic.PCAN_CHANNEL_OCCUPIED:
       						i = aHwBus.Add(new HwBus("USBBUS"+(wIndex-80).ToString(),"USBBUS"+(wIndex-80).ToString()+": Hw locked",wIndex));
       						break;
  					}

   					if (wIndex == m_MyBus && i>-1 && MyBusIndex<0) {
      					MyBusIndex = i;
   					}
   				}
   			}
    		// With no channels found the device list stays empty and OK later throws inside the
    		// closing handler, which keeps the dialog open.
    		if (aHwBus.Count>0) {
         DeviceComboBox.DataSource = aHwBus;
         DeviceComboBox.DisplayMember = "HwStateName";
         DeviceComboBox.ValueMember = "hBus";
  			}


  			// Walks the fixed chain 1M, 500K, 250K, 125K, 100K, 50K, 20K, 10K, 5K, labels each
  			// rate with Btr2BaudText and records where the caller's rate first appears.
  			TPCANBaudrate wBaudrate=TPCANBaudrate.PCAN_BAUD_1M;
  			do {
   				i = aBaud.Add(new HwBaud(m_MyDekl.Btr2BaudText(wBaudrate),wBaudrate));
   				if (wBaudrate == m_wBaud && i>-1 && BaudIndex<0) {
      			BaudIndex = i;
   				}
   				switch (wBaudrate) {
      				case TPCANBaudrate.PCAN_BAUD_1M:
       					wBaudrate=TPCANBaudrate.PCAN_BAUD_500K;
       					break;
      				case TPCANBaudrate.PCAN_BAUD_500K:
       					wBaudrate=TPCANBaudrate.PCAN_BAUD_250K;
       					break;
      				case TPCANBaudrate.PCAN_BAUD_250K:
       					wBaudrate=TPCANBaudrate.PCAN_BAUD_125K;
       					break;
      				case TPCANBaudrate.PCAN_BAUD_125K:
       					wBaudrate=TPCANBaudrate.PCAN_BAUD_100K;
       					break;
      				case TPCANBaudrate.PCAN_BAUD_100K:
       					wBaudrate=TPCANBaudrate.PCAN_BAUD_50K;
       					break;
      				case TPCANBaudrate.PCAN_BAUD_50K:
       					wBaudrate=TPCANBaudrate.PCAN_BAUD_20K;
       					break;
      				case TPCANBaudrate.PCAN_BAUD_20K:
       					wBaudrate=TPCANBaudrate.PCAN_BAUD_10K;
       					break;
      				case TPCANBaudrate.PCAN_BAUD_10K:
       					wBaudrate=TPCANBaudrate.PCAN_BAUD_5K;
       					break;
      				case TPCANBaudrate.PCAN_BAUD_5K:
       					// Stepping one past 5K ends the loop; all nine rates are visited only if
       					// each of them compares at or below 5K.
       					wBaudrate=TPCANBaudrate.PCAN_BAUD_5K + 1;
       					break;
   				}
  			} while (wBaudrate <= TPCANBaudrate.PCAN_BAUD_5K);
				// The User entry always comes last and is preselected only when its rate is
				// nonzero, equals HwBaud and no fixed rate matched first.
				i = aBaud.Add(new HwBaud("User",m_wUserBaud));
  			if (m_wUserBaud>0 && m_wUserBaud==m_wBaud && i>-1 && BaudIndex<0) {
   				BaudIndex = i;
  			}

  	  	BaudComboBox.DataSource = aBaud;
  	  	BaudComboBox.DisplayMember = "HwBaudString";
  	  	BaudComboBox.ValueMember = "HwBaudValue";

  			// Any assignment that changes SelectedIndex raises BaudCombo_SelectedIndexChanged,
  			// which overwrites m_wBaud, so the caller's rate is carried by BaudIndex, which was
  			// computed earlier and is applied last.
  			if (m_wBaud>0) {
   				BaudComboBox.SelectedIndex = 0;
   				DeviceComboBox.Focus();
  			}
  			
  			// If nothing is selected yet, the first entry is chosen and its rate is copied into
  			// m_wBaud directly.
  			if (BaudComboBox.SelectedIndex==-1) {
   				BaudComboBox.SelectedIndex = 0;
   				m_wBaud = ((HwBaud)BaudComboBox.Items[0]).HwBaudValue;
  			}

  			// The caller's channel is selected only if it was listed; otherwise the list keeps its
  			// default selection.
  			if (DeviceComboBox.Items.Count>0 && MyBusIndex>-1) {
   				DeviceComboBox.SelectedIndex = MyBusIndex;
  			}

  			if (BaudComboBox.Items.Count>0 && BaudIndex>-1) {
   				BaudComboBox.SelectedIndex = BaudIndex;
  			}
 		}
 		catch {
  	}
		}
		#endregion

		#region Event handler

		private void DeviceCombo_SelectedIndexChanged(object sender, EventArgs e) {
		}

		/// <summary>
		/// The hex box is editable only when the entry's text is User; it always shows the selected
		/// rate cut to 16 bits as four hex digits, so a value of 20 shows as 0014.
		/// </summary>
		private void BaudCombo_SelectedIndexChanged(object sender, EventArgs e) {
  		BaudEdit.Enabled = (BaudComboBox.Text=="User");
		  m_wBaud = ((HwBaud)BaudComboBox.Items[BaudComboBox.SelectedIndex]).HwBaudValue;
   	  BaudEdit.Text = ((ushort)m_wBaud).ToString("X4");
		  if (BaudEdit.Enabled)
  			BaudEdit.Focus();
		}

		private void TDeviceSelect_Load(object sender, EventArgs e) {
  		// These results make a click on either button close the dialog with that result, which the
  		// closing handler checks.
  		OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
  		CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
  		
		  try {
    		System.IO.Stream picData;
    		System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
    		// Any exception while loading the embedded bitmap is swallowed, which leaves the
    		// picture box empty.
    		picData = a.GetManifestResourceStream("PcanView.HwSelect.bmp");
    		DriverSelPicBox.Image = new Bitmap(picData);
  		}
  		catch {
  		}

  			
  		// Runs when the form is first shown, after the caller has set the preset properties.
  		InitForm();
		}
   
		/// <summary>
		/// On OK the hex box, not the combo box, decides the rate, and a parse failure skips every
		/// remaining assignment and keeps the dialog open.
		/// </summary>
		private void TDeviceSelect_Closing(object sender, CancelEventArgs e) {
  		if (this.DialogResult == System.Windows.Forms.DialogResult.OK) {
    		try {
      		// Parsed as hex, so 0014 gives 20; text that is not hex or is above FFFF throws and
      		// cancels the close.
      		m_wBaud = (TPCANBaudrate)Convert.ToUInt16(BaudEdit.Text,16);
    			// The address is hex, so 300 gives 768, while the IRQ is decimal, so 10 gives 10.
    			m_IOPort = Convert.ToUInt32(ISAAddrBox.Text,16);
    			m_Interrupt = Convert.ToUInt16(ISAIrqBox.Text,10);
    			// The typed rate is stored as HwUserBaud only while the User entry is active.
    			if (BaudEdit.Enabled) {
     				m_wUserBaud = m_wBaud; 
    			}
    			m_MyBus = ((HwBus)DeviceComboBox.SelectedItem).hBus; 
    			m_sBusName = ((HwBus)DeviceComboBox.SelectedItem).HwBusName; 
    		}
    		catch {
    			// Fields assigned before the failing step keep their new values.
    			e.Cancel = true;
    		}
   		}
		}
		#endregion
	}
}
