/*
 * Runs a dialog that creates or edits one CAN transmit message, along with its send period in
 * milliseconds and its pause flag. The caller sets Msg, Period, Edit and Paused, shows the form,
 * then reads those properties back. EditMsg_Load fills m_DataEdit and, when editing, copies the
 * message into the controls. On an OK close, TEditMsgDlg_Closing parses the controls back into
 * m_Msg, m_dwPeriod and m_fPaused, and cancels the close at the first bad field. Meanwhile the
 * change handlers keep data fields at two hex digits, move focus onward, hide unused fields and
 * tick Extended for large IDs.
 */
namespace PcanView
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Peak.Can.Basic;

    /// <summary>
    /// Summary description for TEditMsgDlg.
    /// </summary>
    public class TEditMsgDlg : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button CancelButton;
        private System.Windows.Forms.TextBox IdEdit;
        private System.Windows.Forms.TextBox DataEdit0;
        private System.Windows.Forms.NumericUpDown LenUpDown;
        private System.Windows.Forms.TextBox DataEdit1;
        private System.Windows.Forms.TextBox DataEdit2;
        private System.Windows.Forms.TextBox DataEdit3;
        private System.Windows.Forms.TextBox DataEdit4;
        private System.Windows.Forms.TextBox DataEdit5;
        private System.Windows.Forms.TextBox DataEdit6;
        private System.Windows.Forms.TextBox DataEdit7;
        private System.Windows.Forms.TextBox PeriodEdit;
        private System.Windows.Forms.CheckBox ExtendedBox;
        private System.Windows.Forms.CheckBox RTRBox;
        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.Button HelpButton;
        // CAN message data to display		
        //
        private TCustomCANMsg m_Msg;
        
	    // interval to send a message
	    //
        private uint m_dwPeriod;

	    // flag whether this window was opened to edit an existing message
	    //
        private bool m_fEdit;

	    // flag whether to pause automatic transmitting of this message
	    //
        private bool m_fPaused;
	    

        /// <summary>
        /// Indexes the eight data text boxes by byte position. The slots stay null until
        /// EditMsg_Load fills them, so SetEditState, SetEditData and DataEditChange expect Load to
        /// have run.
        /// </summary>
        private System.Windows.Forms.TextBox[] m_DataEdit = new TextBox[8];
        private System.Windows.Forms.CheckBox PausedBox;
        /// <summary>
        /// Set while DataEditChange trims a field itself. The TextChanged raised by that trim then
        /// skips the focus advance, so only user input moves focus.
        /// </summary>
        private bool m_fAutomatic;


        /// <summary>
        /// fill the data edit controls with the bytes of a 64-bit value
        /// </summary>
        private void SetEditData(UInt64 ll, int nLen)
	    {
            // Writes bytes least significant first, so field i gets bits 8*i to 8*i+7. Example: ll
            // = 0x1234 with nLen 2 gives field 0 "34" and field 1 "12".
            for (int i=0; i < nLen; i++)
		    {
                Byte b = (Byte)(ll & 0xFF);
                ll >>= 8;
                m_DataEdit[i].Text = b.ToString("X2");
		    }
	    }

        /// <summary>
        /// enable and disable controls in this window as appropriate
        /// </summary>
        private void SetEditState(int DataLen)
	    {
		    //
		    // get wanted message length (value is either given or from controls - if there is one)
		    //
            int len;
		    // -1 means the length is read from the spin box. RTRBox_Click passes -1 because only
		    // the RTR state changed; the other callers pass an explicit length.
		    if (DataLen != -1)
		    {
			    len = DataLen;
		    }
		    else
		    {
			    len = (int)LenUpDown.Value;
		    }

		    //
		    // the data edit fields are enabled according to the length of the CAN message
		    // and according to the RTR bit state; there are no data fields for RTR messages
		    //
            bool enabled = (!RTRBox.Checked);            
            for (int i = 0; i < 8; i++)
            {
                // Fields at or beyond the length are always hidden, and fields within it are shown
                // only when RTR is off. Example: len 3 with RTR off shows fields 0 to 2 and hides
                // 3 to 7. Hidden fields keep their text.
                m_DataEdit[i].Visible = (i >= len) ? false : enabled;
            }
	    }

        /// <summary>
        /// Check wether the edit data is formally correct.
        /// </summary>
        private bool CheckEditLen(System.Object sender)
	    {
		    // Is it the ID edit field?
		    //
		    if (sender.GetType().ToString() == "System.Windows.Forms.TextBox")
		    {
                TextBox w = (TextBox)sender;
                // Only the ID field is checked. Any other sender, whether a TextBox or not, counts
                // as valid.
                if (w == IdEdit)
		        {	
			        //
			        // these functions detect a conversion error (either format or range);
			        // afterwards, just display a corrected value or mark the field
			        //
                    try
                    {
                        // The parsed value is discarded; the only question is whether the text
                        // parses as a 32-bit hex number without throwing.
                        Convert.ToUInt32(w.Text, 16);
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
		        }
            }

		    return true;
	    }


	    /// <summary>
	    /// Whether a message is newly created or an existing one is to be edited.
	    /// </summary>
        public bool Edit
	    {
            get
		    {
			    return m_fEdit;
		    }
            set
		    {
                m_fEdit = value;
		    }
	    }

        /// <summary>
        /// TCustomCANMsg is a struct, so the getter returns a copy. The caller must read Msg after
        /// the dialog closes to see what TEditMsgDlg_Closing wrote.
        /// </summary>
        public TCustomCANMsg Msg
	    {
            get
		    {
			    return m_Msg;
		    }
            set
		    {
                m_Msg = value;
		    }
	    }

        /// <summary>
        /// The period between automatic transmissions (0=no automatic transmission)
        /// </summary>
        public uint Period
	    {
            get
		    {
			    return m_dwPeriod;
		    }
            set
		    {
                m_dwPeriod = value;
		    }
	    }

        /// <summary>
        /// The pause-state for automatic transmission of this message. Note that the
        /// user does not have direct access to this property. He can only toggle it by
        /// means of the "Paused"-checkbox.
        /// </summary>
        public bool Paused
	    {
            get
		    {
			    return m_fPaused;
		    }
            set
		    {
                m_fPaused = value;
		    }
	    }
        public TEditMsgDlg()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The caller may overwrite Paused before showing the dialog, and EditMsg_Load copies
            // it into PausedBox.
            m_fAutomatic = false;
            m_fPaused = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.IdEdit = new System.Windows.Forms.TextBox();
            this.DataEdit0 = new System.Windows.Forms.TextBox();
            this.LenUpDown = new System.Windows.Forms.NumericUpDown();
            this.DataEdit1 = new System.Windows.Forms.TextBox();
            this.DataEdit2 = new System.Windows.Forms.TextBox();
            this.DataEdit3 = new System.Windows.Forms.TextBox();
            this.DataEdit4 = new System.Windows.Forms.TextBox();
            this.DataEdit5 = new System.Windows.Forms.TextBox();
            this.DataEdit6 = new System.Windows.Forms.TextBox();
            this.DataEdit7 = new System.Windows.Forms.TextBox();
            this.PeriodEdit = new System.Windows.Forms.TextBox();
            this.ExtendedBox = new System.Windows.Forms.CheckBox();
            this.RTRBox = new System.Windows.Forms.CheckBox();
            this.OkButton = new System.Windows.Forms.Button();
            this.CancelButton = new System.Windows.Forms.Button();
            this.HelpButton = new System.Windows.Forms.Button();
            this.PausedBox = new System.Windows.Forms.CheckBox();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 11);
            this.label1.Size = new System.Drawing.Size(65, 16);
            this.label1.Text = "&ID (Hex):";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(80, 11);
            this.label2.Size = new System.Drawing.Size(41, 16);
            this.label2.Text = "&Length:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(128, 11);
            this.label3.Size = new System.Drawing.Size(184, 16);
            this.label3.Text = "Data (0..7):";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 56);
            this.label4.Size = new System.Drawing.Size(65, 16);
            this.label4.Text = "&Period:";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(78, 77);
            this.label5.Size = new System.Drawing.Size(30, 16);
            this.label5.Text = "ms";
            // 
            // IdEdit
            // 
            this.IdEdit.Location = new System.Drawing.Point(8, 30);
            this.IdEdit.Size = new System.Drawing.Size(65, 20);
            this.IdEdit.Text = "000";
            this.IdEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TEditMsgDlg_KeyDown);
            this.IdEdit.GotFocus += new System.EventHandler(this.IdEdit_GotFocus);
            this.IdEdit.TextChanged += new System.EventHandler(this.IdEdit_TextChanged);
            // 
            // DataEdit0
            // 
            this.DataEdit0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.DataEdit0.Location = new System.Drawing.Point(128, 30);
            this.DataEdit0.Size = new System.Drawing.Size(20, 20);
            this.DataEdit0.Text = "00";
            this.DataEdit0.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TEditMsgDlg_KeyDown);
            this.DataEdit0.GotFocus += new System.EventHandler(this.IdEdit_GotFocus);
            this.DataEdit0.Validating += new System.ComponentModel.CancelEventHandler(this.DataEdit_Validating);
            this.DataEdit0.TextChanged += new System.EventHandler(this.DataEditChange);
            // 
            // LenUpDown
            // 
            this.LenUpDown.Location = new System.Drawing.Point(81, 30);
            this.LenUpDown.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.LenUpDown.Size = new System.Drawing.Size(41, 20);
            this.LenUpDown.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.LenUpDown.GotFocus += new System.EventHandler(this.LenUpDown_GotFocus);
            this.LenUpDown.TextChanged += new System.EventHandler(this.LenUpDown_TextChanged);
            this.LenUpDown.ValueChanged += new System.EventHandler(this.LenUpDown_ValueChanged);
            // 
            // DataEdit1
            // 
            this.DataEdit1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.DataEdit1.Location = new System.Drawing.Point(152, 30);
            this.DataEdit1.Size = new System.Drawing.Size(20, 20);
            this.DataEdit1.Text = "00";
            this.DataEdit1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TEditMsgDlg_KeyDown);
            this.DataEdit1.GotFocus += new System.EventHandler(this.IdEdit_GotFocus);
            this.DataEdit1.Validating += new System.ComponentModel.CancelEventHandler(this.DataEdit_Validating);
            this.DataEdit1.TextChanged += new System.EventHandler(this.DataEditChange);
            // 
            // DataEdit2
            // 
            this.DataEdit2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.DataEdit2.Location = new System.Drawing.Point(176, 30);
            this.DataEdit2.Size = new System.Drawing.Size(20, 20);
            this.DataEdit2.Text = "00";
            this.DataEdit2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TEditMsgDlg_KeyDown);
            this.DataEdit2.GotFocus += new System.EventHandler(this.IdEdit_GotFocus);
            this.DataEdit2.Validating += new System.ComponentModel.CancelEventHandler(this.DataEdit_Validating);
            this.DataEdit2.TextChanged += new System.EventHandler(this.DataEditChange);
            // 
            // DataEdit3
            // 
            this.DataEdit3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.DataEdit3.Location = new System.Drawing.Point(200, 30);
            this.DataEdit3.Size = new System.Drawing.Size(20, 20);
            this.DataEdit3.Text = "00";
            this.DataEdit3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TEditMsgDlg_KeyDown);
            this.DataEdit3.GotFocus += new System.EventHandler(this.IdEdit_GotFocus);
            this.DataEdit3.Validating += new System.ComponentModel.CancelEventHandler(this.DataEdit_Validating);
            this.DataEdit3.TextChanged += new System.EventHandler(this.DataEditChange);
            // 
            // DataEdit4
            // 
            this.DataEdit4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.DataEdit4.Location = new System.Drawing.Point(224, 30);
            this.DataEdit4.Size = new System.Drawing.Size(20, 20);
            this.DataEdit4.Text = "00";
            this.DataEdit4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TEditMsgDlg_KeyDown);
            this.DataEdit4.GotFocus += new System.EventHandler(this.IdEdit_GotFocus);
            this.DataEdit4.Validating += new System.ComponentModel.CancelEventHandler(this.DataEdit_Validating);
            this.DataEdit4.TextChanged += new System.EventHandler(this.DataEditChange);
            // 
            // DataEdit5
            // 
            this.DataEdit5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.DataEdit5.Location = new System.Drawing.Point(248, 30);
            this.DataEdit5.Size = new System.Drawing.Size(20, 20);
            this.DataEdit5.Text = "00";
            this.DataEdit5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TEditMsgDlg_KeyDown);
            this.DataEdit5.GotFocus += new System.EventHandler(this.IdEdit_GotFocus);
            this.DataEdit5.Validating += new System.ComponentModel.CancelEventHandler(this.DataEdit_Validating);
            this.DataEdit5.TextChanged += new System.EventHandler(this.DataEditChange);
            // 
            // DataEdit6
            // 
            this.DataEdit6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.DataEdit6.Location = new System.Drawing.Point(272, 30);
            this.DataEdit6.Size = new System.Drawing.Size(20, 20);
            this.DataEdit6.Text = "00";
            this.DataEdit6.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TEditMsgDlg_KeyDown);
            this.DataEdit6.GotFocus += new System.EventHandler(this.IdEdit_GotFocus);
            this.DataEdit6.Validating += new System.ComponentModel.CancelEventHandler(this.DataEdit_Validating);
            this.DataEdit6.TextChanged += new System.EventHandler(this.DataEditChange);
            // 
            // DataEdit7
            // 
            this.DataEdit7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.DataEdit7.Location = new System.Drawing.Point(296, 30);
            this.DataEdit7.Size = new System.Drawing.Size(20, 20);
            this.DataEdit7.Text = "00";
            this.DataEdit7.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TEditMsgDlg_KeyDown);
            this.DataEdit7.GotFocus += new System.EventHandler(this.IdEdit_GotFocus);
            this.DataEdit7.Validating += new System.ComponentModel.CancelEventHandler(this.DataEdit_Validating);
            this.DataEdit7.TextChanged += new System.EventHandler(this.DataEditChange);
            // 
            // PeriodEdit
            // 
            this.PeriodEdit.Location = new System.Drawing.Point(8, 74);
            this.PeriodEdit.Size = new System.Drawing.Size(65, 20);
            this.PeriodEdit.Text = "0";
            this.PeriodEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TEditMsgDlg_KeyDown);
            this.PeriodEdit.GotFocus += new System.EventHandler(this.IdEdit_GotFocus);
            // 
            // ExtendedBox
            // 
            this.ExtendedBox.Location = new System.Drawing.Point(112, 74);
            this.ExtendedBox.Size = new System.Drawing.Size(128, 20);
            this.ExtendedBox.Text = "&Extended Frame";
            this.ExtendedBox.Click += new System.EventHandler(this.ExtendedBox_Click);
            // 
            // RTRBox
            // 
            this.RTRBox.Location = new System.Drawing.Point(112, 96);
            this.RTRBox.Size = new System.Drawing.Size(130, 20);
            this.RTRBox.Text = "&Remote Request";
            this.RTRBox.Click += new System.EventHandler(this.RTRBox_Click);
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(84, 128);
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.Text = "OK";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // CancelButton
            // 
            this.CancelButton.Location = new System.Drawing.Point(166, 128);
            this.CancelButton.Size = new System.Drawing.Size(75, 23);
            this.CancelButton.Text = "Cancel";
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // HelpButton
            // 
            this.HelpButton.Location = new System.Drawing.Point(248, 128);
            this.HelpButton.Size = new System.Drawing.Size(75, 23);
            this.HelpButton.Text = "&Help";
            // 
            // PausedBox
            // 
            this.PausedBox.Location = new System.Drawing.Point(240, 74);
            this.PausedBox.Size = new System.Drawing.Size(80, 20);
            this.PausedBox.Text = "&Paused";
            // 
            // TEditMsgDlg
            // 
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.ClientSize = new System.Drawing.Size(328, 159);
            this.Controls.Add(this.IdEdit);
            this.Controls.Add(this.LenUpDown);
            this.Controls.Add(this.DataEdit0);
            this.Controls.Add(this.DataEdit1);
            this.Controls.Add(this.DataEdit2);
            this.Controls.Add(this.DataEdit3);
            this.Controls.Add(this.DataEdit4);
            this.Controls.Add(this.DataEdit5);
            this.Controls.Add(this.DataEdit6);
            this.Controls.Add(this.DataEdit7);
            this.Controls.Add(this.PeriodEdit);
            this.Controls.Add(this.ExtendedBox);
            this.Controls.Add(this.RTRBox);
            this.Controls.Add(this.PausedBox);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.HelpButton);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.MaximizeBox = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TEditMsgDlg_KeyDown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.TEditMsgDlg_Closing);
            this.Load += new System.EventHandler(this.EditMsg_Load);

        }
        #endregion

        /// <summary>
        /// Runs when the form is first shown. Until the array is filled here, none of the field
        /// helpers can run.
        /// </summary>
        private void EditMsg_Load(object sender, System.EventArgs e)
        {
            //
            // initialize an array with the 8 data controls
            //
            m_DataEdit[0] = DataEdit0;
            m_DataEdit[1] = DataEdit1;
            m_DataEdit[2] = DataEdit2;
            m_DataEdit[3] = DataEdit3;
            m_DataEdit[4] = DataEdit4;
            m_DataEdit[5] = DataEdit5;
            m_DataEdit[6] = DataEdit6;
            m_DataEdit[7] = DataEdit7;

            //
            // display existing data when editing an existing message
            //
            if (m_fEdit) 
            {
		        this.Text = "Edit transmit message";		
		        PeriodEdit.Text = Convert.ToString(m_dwPeriod, 10);

                // set and "push" the checkboxes
                //
                RTRBox.Checked = ((m_Msg.bMsgType & TPCANMessageType.PCAN_MESSAGE_RTR)!=0);                

                // The box is only set here, never cleared. Setting Checked in code raises no Click
                // event, so ExtendedBox_Click's ID trimming does not run.
                if ((m_Msg.bMsgType & TPCANMessageType.PCAN_MESSAGE_EXTENDED)!=0)
                {
                    ExtendedBox.Checked = true;
                }                

                if (ExtendedBox.Checked)
                {
                    // Extended IDs are shown as eight hex digits and standard ones as three.
                    // Example: 0x1A5 shows as "000001A5" or "1A5".
                    IdEdit.Text = m_Msg.dwID.ToString("X8");
                } 
                else 
                {
                    // Writing IdEdit.Text raises IdEdit_TextChanged, which ticks ExtendedBox
                    // itself if the ID exceeds CanApi2.MAX_STANDARD_ID.
                    IdEdit.Text = m_Msg.dwID.ToString("X3");
                }

			    // Setting Value raises LenUpDown_ValueChanged only when the value actually
			    // changes. The explicit SetEditState call that follows covers the unchanged case,
			    // and it runs after RTRBox is set so RTR frames hide every field.
			    LenUpDown.Value = m_Msg.bLen;
			    SetEditState(m_Msg.bLen);
			    IdEdit.Focus();
                // All eight fields are written, including those beyond bLen. Each write is two
                // characters, so any field whose text changes also goes through DataEditChange's
                // focus advance.
                SetEditData(m_Msg.Data64, 8); 
            } 
            else 
		    {
			    //
			    // when creating a new message, control states and data values retain
			    // the values they had when the window was displayed last time
			    //
			    this.Text = "New transmit message";
			    IdEdit.Focus();
            }
            // Runs in both modes, so PausedBox always starts from the Paused property.
            PausedBox.Checked = m_fPaused;                        
        }

        /// <summary>
        /// Checks run only when the dialog is closing with OK, in the order ID, type, length,
        /// period, data. On a bad field, that field is reset, selected and focused, and e.Cancel
        /// keeps the dialog open. Values already stored into m_Msg by earlier steps stay changed.
        /// </summary>
        private void TEditMsgDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

            //
            // check all the fields for consistency that can be corrupted by user input
            //
            if (DialogResult == DialogResult.OK)
		        {
                    //
                    // ID
                    //
                    if (IdEdit.TextLength > 0)
                    {
                        try
                        {
                            // Text that is not hex, or that overflows 32 bits, throws and lands in
                            // the catch below.
                            m_Msg.dwID = Convert.ToUInt32(IdEdit.Text, 16);
                        }
                        catch
                        {
                            // The bad text is replaced with "000" and selected, so typing
                            // overwrites it.
                            IdEdit.Text = "000";
                            IdEdit.SelectAll();
                            IdEdit.Focus();
                            e.Cancel = true;
                            return;
                        }
                    }
                    else
				    {
                        IdEdit.Text = "000";
                        IdEdit.SelectAll();
						IdEdit.Focus();
						e.Cancel = true;
						return;
				    }
				    // The type is assigned rather than or-ed, which drops any earlier RTR bit; it
				    // is re-added from RTRBox further down. An ID that is too large for the chosen
				    // frame type is clamped to that type's maximum, not rejected.
				    if (ExtendedBox.Checked)
				    {
					    m_Msg.bMsgType = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
					    if (m_Msg.dwID > CanApi2.MAX_EXTENDED_ID)
						    m_Msg.dwID = CanApi2.MAX_EXTENDED_ID;
				    } 
				    else 
				    {
				        m_Msg.bMsgType = TPCANMessageType.PCAN_MESSAGE_STANDARD;
					    if (m_Msg.dwID > CanApi2.MAX_STANDARD_ID) 
						    m_Msg.dwID = CanApi2.MAX_STANDARD_ID;
				    }

				    //
				    // Length
				    //
                    m_Msg.bLen =  (byte)LenUpDown.Value;

				    //
				    // Period
				    //
			        if (PeriodEdit.TextLength > 0)
					    {
						    try
                            {
                                // The period is parsed as decimal milliseconds. Empty text is
                                // rejected like bad text rather than taken as 0.
                                m_dwPeriod = Convert.ToUInt32(PeriodEdit.Text, 10);
                            }
						    catch
						    {
                                PeriodEdit.Text = "0";
								PeriodEdit.SelectAll();
								PeriodEdit.Focus();
								e.Cancel = true;
								return;
						    }
					    }
			        else
					    {
							PeriodEdit.Text = "0";
							PeriodEdit.SelectAll();
							PeriodEdit.Focus();
							e.Cancel = true;
							return;
					    }

				    //
				    // Bit Array for CAN Message type flags
				    //
				    if (RTRBox.Checked)
				    {
					    // RTR frames carry no data, so Data64 is zeroed and none of the data
					    // fields are read.
					    m_Msg.bMsgType |= TPCANMessageType.PCAN_MESSAGE_RTR;
					    m_Msg.Data64 = 0;
				    } 
				    else 
				    {
					    // 
					    // Data
					    //
					    m_Msg.Data64 = 0;
					    // Only the boxes within the length are read.
					    for (int i = 0; i < m_Msg.bLen; i++)
					    {
                            // Only fields below bLen are read. Hidden fields with stale or invalid
                            // text cannot block closing.
                            if (m_DataEdit[i].TextLength > 0)
						    {
                                UInt64 l;
							    try
							    {
								    l = Convert.ToUInt64(m_DataEdit[i].Text, 16);
							    }
							    catch
							    {
                                    m_DataEdit[i].Text = "00";
								    m_DataEdit[i].SelectAll();
								    m_DataEdit[i].Focus();
								    e.Cancel = true;
								    return;
							    }
							    // Field i supplies byte i, the inverse of SetEditData. Example:
							    // "12" in field 1 ors in 0x1200.
							    m_Msg.Data64 |= (l << i*8);
						    }
						    else 
						    {
                                m_DataEdit[i].Text = "00";
							    m_DataEdit[i].SelectAll();
							    m_DataEdit[i].Focus();
							    e.Cancel = true;
							    return;
						    }
					    }
				    }
				    // Stored only on a successful OK close; a cancelled close leaves Paused
				    // unchanged.
				    m_fPaused = PausedBox.Checked;                 
		        }            
        }
     

        /// <summary>
        /// Whenever the value in the CAN message length control is changed, the data edits need to be enabled or disabled accordingly
        /// </summary>
        private void LenUpDown_ValueChanged(object sender, EventArgs e)
        {
            SetEditState((int)LenUpDown.Value);
        }

        /// <summary>
        /// if the user has typed an invalid message length into the length spin box, then don't enable any of the data edits
        /// </summary>
        private void LenUpDown_TextChanged(object sender, System.EventArgs e)
        {
            // Reads the committed Value, not the typed text. A length above 8 is treated as 0,
            // which hides every data field.
            int i = (int)LenUpDown.Value;
            if (i > 8)
                i = 0;
            SetEditState(i);
        }

        /// <summary>
        /// if one of the data controls has been modified, esp. by pasting or typing, by checking for a 2-letter input,
        /// transfer focus to next control
        /// </summary>
        private void DataEditChange(object sender, System.EventArgs e)
        {
            // Exactly two characters means a byte is complete, so focus moves to the next visible
            // data field. After field 7, or when the next field is hidden, focus goes to
            // PeriodEdit instead. Example: with length 3, completing field 2 finds field 3 hidden
            // and focuses PeriodEdit.
            TextBox w = (TextBox)sender;
	        if (w.TextLength == 2)
	        {
		        if (!m_fAutomatic)
		        {
			        int i;
                    int focus = 0;
			        for (i = 0; i < 8; i++) {
                        if (m_DataEdit[i] == w) 
                        {
					        focus = i;
					        break;
				        }
			        }
			        focus++;
			        if (focus > 7) 
			        {
                        PeriodEdit.Focus();
				        return;
			        } 
			
			        //
			        // only dis- or enable controls whose state is to be changed !!!
			        //
			        if (m_DataEdit[focus].Visible) 
			        {
				        m_DataEdit[focus].Focus();
			        } 
			        else 
			        {
                        PeriodEdit.Focus();
			        }
		        }
	        }
	        else if (w.TextLength > 2)
	        {
                // Guards the nested TextChanged raised by the Text assignments below. That event
                // sees two characters and would otherwise move focus.
                m_fAutomatic = true;
		        // A third character was typed. The character just before the caret, which is the
		        // one just typed, is removed, restoring the previous two. Example: "AB" with the
		        // caret at the end becomes "ABC" with SelectionStart 3, and Remove(2,1) gives "AB"
		        // again. Assigning Text moves the caret to 0, so it is put back. Other caret
		        // positions, such as after pasting several characters, leave the text as it is.
		        switch (w.SelectionStart)
		        {
		        case 1:
			        w.Text = w.Text.Remove(0,1);
			        break;
		        case 2:
                    w.Text = w.Text.Remove(1,1);
			        w.SelectionStart = 1;
			        break;
		        case 3:
			        w.Text = w.Text.Remove(2,1);
			        w.SelectionStart = 2;
			        break;
		        }
		        m_fAutomatic = false;
	        }
        }


        private void TEditMsgDlg_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Enter and Escape close the dialog from any field, because setting DialogResult
                // on a modal form closes it. An OK close still goes through the checks in
                // TEditMsgDlg_Closing.
                case Keys.Return:
			        DialogResult = DialogResult.OK;
			        break;
		        case Keys.Escape:
			        DialogResult = DialogResult.Cancel;
			        break;
            }            
        }
   

        private void RTRBox_Click(object sender, System.EventArgs e)
        {
            SetEditState(-1);
        }

        private void ExtendedBox_Click(object sender, System.EventArgs e)
        {
            // Only the switch to standard frames needs work. A too-large ID is cut to the standard
            // maximum and shown with three digits. The new value is within the standard range, so
            // the IdEdit_TextChanged it triggers does not tick ExtendedBox again.
            if (!ExtendedBox.Checked) // switch from Extended to Standard ?
	        {
		        UInt32 dwID;
		        try
		        {
		            dwID = Convert.ToUInt32(IdEdit.Text, 16);
		        }
		        catch
		        {
		            // An empty or unparsable ID has nothing to cut; the check on OK rejects it.
		            return;
		        }
		        if (dwID > CanApi2.MAX_STANDARD_ID)
		        {
			        dwID = CanApi2.MAX_STANDARD_ID;
                    IdEdit.Text = dwID.ToString("X3");
		        }
	        }
        }

        private void OkButton_Click(object sender, System.EventArgs e)
        {
            // TEditMsgDlg_Closing then validates the fields, and a failed check cancels the close.
            DialogResult = DialogResult.OK;           
        }
      
        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void IdEdit_TextChanged(object sender, System.EventArgs e)
        {
            //
            // delete extraneous characters (characters from clipboard) when pasting
            //
            TextBox w = (TextBox)sender;
	        // Empty text is left for the OK check to reject. A parsed ID above the standard
	        // maximum ticks ExtendedBox automatically. A failed parse removes the character before
	        // the caret, as the newest input. Example: "1G" with the caret at 2 becomes "1". That
	        // removal raises this handler again on the shortened text.
	        if (w.TextLength > 0)
		    {
                try
                {
                    UInt32 l = Convert.ToUInt32(IdEdit.Text, 16);

                    if (l > CanApi2.MAX_STANDARD_ID && !ExtendedBox.Checked)
                    {
                        ExtendedBox.Checked = true;
                    }
                }
                catch
                {
                    int pos = IdEdit.SelectionStart;
                    // With the caret at 0 nothing precedes it, so unparseable text stays until the
                    // OK check resets it to "000".
                    if (pos > 0)
                    {
                        IdEdit.Text = IdEdit.Text.Remove(pos-1,1);
                        if (IdEdit.TextLength > 0)
                        {
                            // Assigning Text moves the caret to the start, so it is put back where
                            // the removed character was.
                            IdEdit.SelectionStart = pos-1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects the whole text on entry so that typing replaces it. The ID, data and period
        /// fields all share this handler.
        /// </summary>
        private void IdEdit_GotFocus(object sender, System.EventArgs e)
        {
            ((TextBox)sender).SelectionStart = 0;
		    ((TextBox)sender).SelectionLength = ((TextBox)sender).TextLength;
        }

        private void LenUpDown_GotFocus(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Refills an emptied data field with "00" when it loses focus. That assignment raises
        /// DataEditChange, which then moves focus as it does for any two-character entry.
        /// </summary>
        private void DataEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //
            // the controls have a fixed appearance - 
            // they don't disappear as soon as the user erases their entire contents
            //
            if (((TextBox)sender).TextLength == 0)
            {
                ((TextBox)sender).Text = "00";
            }
        }
    }
}
