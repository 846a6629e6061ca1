/*
 * Shows a CAN bus monitor window that opens one PCAN channel through PCANBasic, lists received
 * frames and sends user-defined frames. A device dialog picks the channel and bit rate, and a
 * nonzero m_MyBus is then the form's single sign of being connected: it enables the 50 ms timer,
 * the commands and the status text. On each tick the timer reads the receive queue into
 * TRcvMsgList, sends due periodic frames from TXmtMsgList, and polls the bus status every fifth
 * tick. Status codes from all three paths pass through RegisterErrors into shared counters and
 * flags, and DisplayErrors turns them into text on four owner-painted status panels. The receive
 * and transmit panels are laid out by AssignedControls according to a split state set by keys and
 * strip buttons.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Peak.Can.Basic;
using AdvancedControls;

namespace PcanView
{
    /// <summary>
    /// Main window and owner of all connection state; the timer handlers, dialogs and painting read
    /// and write the same fields on the UI thread.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
	{
		#region  Definitions

		/// <summary>
		/// Indexed by Constants.INFO, OVERRUNS, QXMTFULL and BUSSTATUS; loops elsewhere run over
		/// exactly four entries, and OnPanelPaint lays them out left to right in index order.
		/// </summary>
		private Panel[] sbPanels = new Panel[4];

		/// <summary>
		/// PCAN channel handle; 0 means not connected, and every check of connection state in this
		/// form tests it against 0.
		/// </summary>
		private byte m_MyBus;
		/// <summary>
		/// Used together with m_Interrupt only when the channel lies in the ISA range, where
		/// Initialize needs the port and interrupt explicitly.
		/// </summary>
		private uint m_IOPort;
		private ushort m_Interrupt; 
		private string m_sBusName;
		/// <summary>
		/// Status bits gathered by RegisterErrors since the last DisplayErrors; DisplayErrors masks
		/// them, shows them and resets them to OK.
		/// </summary>
		private TPCANStatus m_nControllerErrors;				// error status from CAN-Controller
		/// <summary>
		/// Last bus status shown, so the status panel text changes only when the masked bits
		/// change.
		/// </summary>
		private TPCANStatus m_nOldControllerErrors;
		IntPtr m_hDevHandle;					// driver handle 
		private byte m_hClient;					// our client ID, registered at DLL
		private byte m_hHw;						// hardware handle 
		/// <summary>
		/// Both values go into the device dialog and are read back from it on OK, so the dialog
		/// reopens with the last choice.
		/// </summary>
		private TPCANBaudrate m_wBaud, m_wUserBaud;				// baudrate code to initialize the hardware 
		private int m_nOverruns;				// count driver overruns
		/// <summary>
		/// Starts at 100 so the first DisplayErrors sees 0 != 100 and writes "Overruns: 0" rather
		/// than leaving the panel blank.
		/// </summary>
		private int m_nOldOverruns;				// count the new overruns
		private int m_nQXmtFulls;				// count driver transmit queue full
		/// <summary>
		/// Same role as m_nOldOverruns for the transmit-queue-full counter.
		/// </summary>
		private int m_nOldQXmtFulls;				// count the new transmit queue full
		private string m_strNetName;				// name of the CAN-Net
		private string m_strBaudName;				// baudrate as text
		private bool m_fNetConnect;				// network usable 
		private bool m_fConnect;				// wir sind connectet
		/// <summary>
		/// Cast to int and used as an index into ConnectedImages when painting, so its numeric
		/// values must match the order in which the connect bitmaps are added in MainForm_Load.
		/// </summary>
		private THwType m_HwType;				// hardware type (ISA/PCI/USB..)
		private TPCANMsg m_msg1, m_msg2;			// test messages
		/// <summary>
		/// Counted by AppIdle; the bus status is polled when it reaches 5, which at the 50 ms timer
		/// interval is every 250 ms.
		/// </summary>
		private int m_nIdleTicks;				// to count the idle ticks

		// utility objects:
		private Mydekl m_MyDekl;				// our class for constants and declarations  
		/// <summary>
		/// Created in MainForm_Load rather than in the constructor, so anything that touches these
		/// lists must run after Load.
		/// </summary>
		private TRcvMsgList m_RcvMsgList;			// buffered receive messages
		private TXmtMsgList m_XmtMsgList;			// list of transmit messages 
		/// <summary>
		/// Read by AssignedControls to pick between receive maximized, transmit maximized and the
		/// even split; changed by the +/- keys and by the strip buttons.
		/// </summary>
		private TSplitState m_SplitState;			// defines the sizes of the lists
		private PlatformID m_bPlatformID;			// operating system ID (Win95/NT)
		private Version m_Version;				// operating system version

		// advanced controls:
		private MyListView RcvListView1;
		/// <summary>
		/// These list views are the visible ones; the designer list views of similar name are
		/// created hidden.
		/// </summary>
		private MyListView XmtListView1;
		private MyPictureBox RcvPicBox1;
		/// <summary>
		/// Narrow strips at the left edge of each panel that carry the maximize/normalize button.
		/// </summary>
		private MyPictureBox XmtPicBox1;

		// designer controls:
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.MenuItem ClientConnect;
		private System.Windows.Forms.MenuItem ClientExit;
		private System.Windows.Forms.ListView RcvListView;
		private System.Windows.Forms.MainMenu MainMenu;
		private System.Windows.Forms.MenuItem ClientReset;
		private System.Windows.Forms.Timer Timer1;
		private System.Windows.Forms.ListView XmtListView;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		private System.Windows.Forms.ContextMenu XmtPopup;
		private System.Windows.Forms.MenuItem XmtNew;
		private System.Windows.Forms.MenuItem XmtEdit;
		private System.Windows.Forms.MenuItem XmtDelete;
		private System.Windows.Forms.MenuItem XmtClearAll;
		private System.Windows.Forms.MenuItem Transmit;
		private System.Windows.Forms.MenuItem TransmitNew;
		private System.Windows.Forms.MenuItem TransmitEdit;
		private System.Windows.Forms.MenuItem TransmitDelete;
		private System.Windows.Forms.MenuItem TransmitClearAll;
		public System.Windows.Forms.ToolBar StandardBar;
		private System.Windows.Forms.ToolBarButton Separator2;
		private System.Windows.Forms.ImageList ConnectedImages;
		public System.Windows.Forms.ToolBarButton ButtonConnect;
		public System.Windows.Forms.ToolBarButton ButtonReset;
		public System.Windows.Forms.ToolBarButton ButtonNew;
		private System.Windows.Forms.MenuItem Client;
		private System.Windows.Forms.MenuItem Help;
		private System.Windows.Forms.MenuItem HelpAbout;
		private System.Windows.Forms.ToolBarButton ButtonExit;
		private System.Windows.Forms.ImageList CommandImages;
		private System.Windows.Forms.MenuItem ClientSplit1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.Panel SbPanelInfo;
		private System.Windows.Forms.Panel SbPanelOverruns;
		private System.Windows.Forms.Panel SbPanelQXmtFull;
		private System.Windows.Forms.Panel SbPanelBusStatus;
		private System.Windows.Forms.PictureBox XmtPicBox;
		private System.Windows.Forms.Panel XmtPanel;
		private System.Windows.Forms.Panel RcvPanel;
		private System.Windows.Forms.Label ReferenceLabel;
		private System.Windows.Forms.PictureBox RcvPicBox;
		private System.Windows.Forms.MenuItem XmtMsgPaused;
		private System.Windows.Forms.MenuItem HelpDriverInfo;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.ToolBarButton ButtonAbout;

		#endregion

		#region Standard Form-Code

		/// <summary>
		/// Order matters: InitializeComponent creates the panels the later steps parent to, and
		/// CreateListViews must run before CreatePictureBoxes because the strips take their height
		/// from RcvListView1.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
			m_MyBus = 0;
			m_hDevHandle = IntPtr.Zero;
			m_nOverruns = 0;
			m_nQXmtFulls = 0;
			// See m_nOldOverruns: a starting value that differs from the zero counters forces the
			// first display.
			m_nOldOverruns = 100;
			m_nOldQXmtFulls = 100;
			m_nControllerErrors = TPCANStatus.PCAN_ERROR_OK;
			m_nOldControllerErrors = TPCANStatus.PCAN_ERROR_OK;

			m_fNetConnect = false;
			m_strNetName = "";
			m_strBaudName = "";
			m_HwType = THwType.htNone;	// no hardware found yet

			// define the two test messages:
			m_msg1.ID = 0;				// Lowest Standard Identifier
			// m_msg1 takes the lowest standard identifier and m_msg2 the highest one defined by
			// CanApi2.
			m_msg2.ID = CanApi2.MAX_STANDARD_ID;			// Highest Standard Identifier

			// platform and version
			OperatingSystem os = System.Environment.OSVersion;
			m_bPlatformID = os.Platform;
			m_Version = os.Version;


			// create our DeclarationsModule:
			m_MyDekl = new Mydekl();
			// create both Listview-objects
			CreateListViews();
			// create the PictureBoxes to handle the maximization and normalization
			CreatePictureBoxes();

			// application window has to be shown normal and full-sized:
			WindowState = FormWindowState.Normal;
			// Maximize-button is set visible:
			MaximizeBox = true;
			// window title:
			m_MyDekl.m_strClient = "PCANView";
			// The client name is stored in m_MyDekl as well as used for the window title.
			this.Text = m_MyDekl.m_strClient;

			// assign all panels
			sbPanels[Constants.INFO] = SbPanelInfo;
			// The array lets the paint handler and the update loops treat the four panels alike,
			// and the handler is attached to every entry right after.
			sbPanels[Constants.OVERRUNS] = SbPanelOverruns;
			sbPanels[Constants.QXMTFULL] = SbPanelQXmtFull;
			sbPanels[Constants.BUSSTATUS] = SbPanelBusStatus;

			// we add one eventhandler to all panels
			for(int i=0; i<4; i++) sbPanels[i].Paint += new System.Windows.Forms.PaintEventHandler(this.OnPanelPaint);
		}


		// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}

		
		/// <summary>
		/// Builds the static layout. The designer list views and picture boxes stay hidden, and
		/// ReferenceLabel exists only to supply a line height. Both the Transmit menu and the
		/// list's context menu call XmtPopup_Popup when they open, so their enabled states are
		/// refreshed first. Timer1 ticks every 50 ms but stays off until UpdateConnectionInfo sees
		/// a channel. Button order on StandardBar matters, because MainForm_Load indexes
		/// Buttons[0..5], with index 4 being the separator.
		/// </summary>
		private void InitializeComponent()
		{
            ComponentResourceManager componentResources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.RcvListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.MainMenu = new System.Windows.Forms.MainMenu();
            this.Client = new System.Windows.Forms.MenuItem();
            this.ClientConnect = new System.Windows.Forms.MenuItem();
            this.ClientReset = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.ClientExit = new System.Windows.Forms.MenuItem();
            this.Transmit = new System.Windows.Forms.MenuItem();
            this.TransmitNew = new System.Windows.Forms.MenuItem();
            this.TransmitEdit = new System.Windows.Forms.MenuItem();
            this.TransmitDelete = new System.Windows.Forms.MenuItem();
            this.TransmitClearAll = new System.Windows.Forms.MenuItem();
            this.Help = new System.Windows.Forms.MenuItem();
            this.HelpDriverInfo = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.HelpAbout = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.ClientSplit1 = new System.Windows.Forms.MenuItem();
            this.XmtPopup = new System.Windows.Forms.ContextMenu();
            this.XmtNew = new System.Windows.Forms.MenuItem();
            this.XmtEdit = new System.Windows.Forms.MenuItem();
            this.XmtDelete = new System.Windows.Forms.MenuItem();
            this.XmtClearAll = new System.Windows.Forms.MenuItem();
            this.XmtMsgPaused = new System.Windows.Forms.MenuItem();
            this.XmtListView = new System.Windows.Forms.ListView();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.Timer1 = new System.Windows.Forms.Timer();
            this.SbPanelInfo = new System.Windows.Forms.Panel();
            this.SbPanelOverruns = new System.Windows.Forms.Panel();
            this.SbPanelQXmtFull = new System.Windows.Forms.Panel();
            this.SbPanelBusStatus = new System.Windows.Forms.Panel();
            this.ConnectedImages = new System.Windows.Forms.ImageList();
            this.CommandImages = new System.Windows.Forms.ImageList();
            this.StandardBar = new System.Windows.Forms.ToolBar();
            this.ButtonExit = new System.Windows.Forms.ToolBarButton();
            this.ButtonConnect = new System.Windows.Forms.ToolBarButton();
            this.ButtonReset = new System.Windows.Forms.ToolBarButton();
            this.ButtonNew = new System.Windows.Forms.ToolBarButton();
            this.Separator2 = new System.Windows.Forms.ToolBarButton();
            this.ButtonAbout = new System.Windows.Forms.ToolBarButton();
            this.XmtPanel = new System.Windows.Forms.Panel();
            this.XmtPicBox = new System.Windows.Forms.PictureBox();
            this.RcvPanel = new System.Windows.Forms.Panel();
            this.RcvPicBox = new System.Windows.Forms.PictureBox();
            this.ReferenceLabel = new System.Windows.Forms.Label();
            this.XmtPanel.SuspendLayout();
            this.RcvPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // RcvListView
            //
            this.RcvListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					      this.columnHeader1,
																					      this.columnHeader2,
																					      this.columnHeader3,
																					      this.columnHeader4,
																					      this.columnHeader5,
																					      this.columnHeader6,
																					      this.columnHeader7});
            this.RcvListView.FullRowSelect = true;
            this.RcvListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.RcvListView.Location = new System.Drawing.Point(448, 372);
            this.RcvListView.Name = "RcvListView";
            this.RcvListView.Size = new System.Drawing.Size(50, 56);
            this.RcvListView.TabIndex = 7;
            this.RcvListView.View = System.Windows.Forms.View.Details;
            this.RcvListView.Visible = false;
            //
            // columnHeader1
            //
            this.columnHeader1.Text = "Message";
            this.columnHeader1.Width = 80;
            //
            // columnHeader2
            //
            this.columnHeader2.Text = "Length";
            this.columnHeader2.Width = 60;
            //
            // columnHeader3
            //
            this.columnHeader3.Text = "Data";
            this.columnHeader3.Width = 150;
            //
            // columnHeader4
            //
            this.columnHeader4.Text = "Period";
            this.columnHeader4.Width = 50;
            //
            // columnHeader5
            //
            this.columnHeader5.Text = "Count";
            this.columnHeader5.Width = 60;
            //
            // columnHeader6
            //
            this.columnHeader6.Text = "RTR-Per.";
            this.columnHeader6.Width = 60;
            //
            // columnHeader7
            //
            this.columnHeader7.Text = "RTR-Cnt.";
            this.columnHeader7.Width = 80;
            //
            // MainMenu
            //
            this.MainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.Client,
																					 this.Transmit,
																					 this.Help});
            //
            // Client
            //
            this.Client.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.ClientConnect,
																				   this.ClientReset,
																				   this.menuItem2,
																				   this.ClientExit});
            this.Client.Text = "&Client";
            //
            // ClientConnect
            //
            this.ClientConnect.Text = "&Connect...";
            this.ClientConnect.Click += new System.EventHandler(this.ClientConnect_Click);
            //
            // ClientReset
            //
            this.ClientReset.Text = "&Reset";
            this.ClientReset.Click += new System.EventHandler(this.ClientReset_Click);
            //
            // menuItem2
            //
            this.menuItem2.Text = "-";
            //
            // ClientExit
            //
            this.ClientExit.Text = "E&xit";
            this.ClientExit.Click += new System.EventHandler(this.ClientExit_Click);
            //
            // Transmit
            //
            this.Transmit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.TransmitNew,
																					 this.TransmitEdit,
																					 this.TransmitDelete,
																					 this.TransmitClearAll});
            this.Transmit.Text = "&Transmit";
            this.Transmit.Popup += new System.EventHandler(this.XmtPopup_Popup);
            //
            // TransmitNew
            //
            this.TransmitNew.Text = "&New...";
            this.TransmitNew.Click += new System.EventHandler(this.XmtNew_Click);
            //
            // TransmitEdit
            //
            this.TransmitEdit.Text = "&Edit...";
            this.TransmitEdit.Click += new System.EventHandler(this.XmtEdit_Click);
            //
            // TransmitDelete
            //
            this.TransmitDelete.Text = "&Delete";
            this.TransmitDelete.Click += new System.EventHandler(this.XmtDelete_Click);
            //
            // TransmitClearAll
            //
            this.TransmitClearAll.Text = "&Clear all";
            this.TransmitClearAll.Click += new System.EventHandler(this.XmtClearAll_Click);
            //
            // Help
            //
            this.Help.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                 this.HelpDriverInfo,
                                                                                 this.menuItem3,
                                                                                 this.HelpAbout});
            this.Help.Text = "&Help";
            //
            // HelpAbout
            //
            this.HelpAbout.Text = "&About";
            this.HelpAbout.Click += new System.EventHandler(this.HelpAbout_Click);
            //
            // menuItem1
            //
            this.menuItem1.Text = "";
            //
            // ClientSplit1
            //
            this.ClientSplit1.Text = "";
            //
            // XmtPopup
            //
            this.XmtPopup.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.XmtNew,
																					 this.XmtEdit,
																					 this.XmtDelete,
																					 this.XmtClearAll,
																					 this.XmtMsgPaused});
            this.XmtPopup.Popup += new System.EventHandler(this.XmtPopup_Popup);
            //
            // XmtNew
            //
            this.XmtNew.Text = "&New...";
            this.XmtNew.Click += new System.EventHandler(this.XmtNew_Click);
            //
            // XmtEdit
            //
            this.XmtEdit.Text = "&Edit...";
            this.XmtEdit.Click += new System.EventHandler(this.XmtEdit_Click);
            //
            // XmtDelete
            //
            this.XmtDelete.Text = "&Delete";
            this.XmtDelete.Click += new System.EventHandler(this.XmtDelete_Click);
            //
            // XmtClearAll
            //
            this.XmtClearAll.Text = "&Clear all";
            this.XmtClearAll.Click += new System.EventHandler(this.XmtClearAll_Click);
            //
            // XmtMsgPaused
            //
            this.XmtMsgPaused.Enabled = false;
            this.XmtMsgPaused.Text = "&Paused";
            this.XmtMsgPaused.Click += new System.EventHandler(this.XmtMsgPaused_Click);
            //
            // XmtListView
            //
            this.XmtListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.columnHeader8,
																						   this.columnHeader9,
																						   this.columnHeader10,
																						   this.columnHeader11,
																						   this.columnHeader12,
																						   this.columnHeader13});
            this.XmtListView.ContextMenu = this.XmtPopup;
            this.XmtListView.FullRowSelect = true;
            this.XmtListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.XmtListView.Location = new System.Drawing.Point(504, 372);
            this.XmtListView.Name = "XmtListView";
            this.XmtListView.Size = new System.Drawing.Size(56, 56);
            this.XmtListView.TabIndex = 6;
            this.XmtListView.View = System.Windows.Forms.View.Details;
            this.XmtListView.Visible = false;
            //
            // columnHeader8
            //
            this.columnHeader8.Text = "Message";
            this.columnHeader8.Width = 80;
            //
            // columnHeader9
            //
            this.columnHeader9.Text = "Length";
            this.columnHeader9.Width = 60;
            //
            // columnHeader10
            //
            this.columnHeader10.Text = "Data";
            this.columnHeader10.Width = 150;
            //
            // columnHeader11
            //
            this.columnHeader11.Text = "Period";
            this.columnHeader11.Width = 50;
            //
            // columnHeader12
            //
            this.columnHeader12.Text = "Count";
            this.columnHeader12.Width = 60;
            //
            // columnHeader13
            //
            this.columnHeader13.Text = "Trigger";
            this.columnHeader13.Width = 140;
            //
            // Timer1
            //
            this.Timer1.Interval = 50;
            this.Timer1.Tick += new System.EventHandler(this.Timer1_Tick);
            //
            // SbPanelInfo
            //
            this.SbPanelInfo.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.SbPanelInfo.Location = new System.Drawing.Point(1, 407);
            this.SbPanelInfo.Name = "SbPanelInfo";
            this.SbPanelInfo.Size = new System.Drawing.Size(30, 20);
            //
            // SbPanelOverruns
            //
            this.SbPanelOverruns.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.SbPanelOverruns.Location = new System.Drawing.Point(34, 407);
            this.SbPanelOverruns.Name = "SbPanelOverruns";
            this.SbPanelOverruns.Size = new System.Drawing.Size(100, 20);
            //
            // SbPanelQXmtFull
            //
            this.SbPanelQXmtFull.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.SbPanelQXmtFull.Location = new System.Drawing.Point(137, 407);
            this.SbPanelQXmtFull.Name = "SbPanelQXmtFull";
            this.SbPanelQXmtFull.Size = new System.Drawing.Size(100, 20);
            //
            // SbPanelBusStatus
            //
            this.SbPanelBusStatus.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.SbPanelBusStatus.Location = new System.Drawing.Point(240, 407);
            this.SbPanelBusStatus.Name = "SbPanelBusStatus";
            this.SbPanelBusStatus.Size = new System.Drawing.Size(100, 20);
            //
            // ConnectedImages
            //
            this.ConnectedImages.ImageSize = new System.Drawing.Size(16, 16);
            //
            // CommandImages
            //
            this.CommandImages.ImageSize = new System.Drawing.Size(16, 16);
            //
            // StandardBar
            //
            this.StandardBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						   this.ButtonExit,
																						   this.ButtonConnect,
																						   this.ButtonReset,
																						   this.ButtonNew,
																						   this.Separator2,
																						   this.ButtonAbout});
            this.StandardBar.ImageList = this.CommandImages;
            this.StandardBar.Name = "StandardBar";
            this.StandardBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.StandardBar_ButtonClick);
            //
            // ButtonExit
            //
            this.ButtonExit.ImageIndex = 0;
            //
            // ButtonConnect
            //
            this.ButtonConnect.ImageIndex = 2;
            //
            // ButtonReset
            //
            this.ButtonReset.Enabled = false;
            this.ButtonReset.ImageIndex = 1;
            //
            // ButtonNew
            //
            this.ButtonNew.Enabled = false;
            this.ButtonNew.ImageIndex = 3;
            //
            // Separator2
            //
            this.Separator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            //
            // ButtonAbout
            //
            this.ButtonAbout.ImageIndex = 7;
            //
            // XmtPanel
            //
            this.XmtPanel.Controls.Add(this.XmtPicBox);
            this.XmtPanel.Location = new System.Drawing.Point(0, 206);
            this.XmtPanel.Name = "XmtPanel";
            this.XmtPanel.Size = new System.Drawing.Size(606, 198);
            //
            // XmtPicBox
            //
            this.XmtPicBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)| System.Windows.Forms.AnchorStyles.Left);
            this.XmtPicBox.Location = new System.Drawing.Point(0, 0);
            this.XmtPicBox.Name = "XmtPicBox";
            this.XmtPicBox.Size = new System.Drawing.Size(22, 198);
            this.XmtPicBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.XmtPicBox.Visible = false;
            //
            // RcvPanel
            //
            this.RcvPanel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)| System.Windows.Forms.AnchorStyles.Right);
            this.RcvPanel.Controls.Add(this.RcvPicBox);
            this.RcvPanel.Controls.Add(this.ReferenceLabel);
            this.RcvPanel.Location = new System.Drawing.Point(0, 24);
            this.RcvPanel.Name = "RcvPanel";
            this.RcvPanel.Size = new System.Drawing.Size(606, 179);
            //
            // RcvPicBox
            //
            this.RcvPicBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)| System.Windows.Forms.AnchorStyles.Left);
            this.RcvPicBox.Location = new System.Drawing.Point(0, 0);
            this.RcvPicBox.Name = "RcvPicBox";
            this.RcvPicBox.Size = new System.Drawing.Size(22, 179);
            this.RcvPicBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.RcvPicBox.Visible = false;
            //
            // ReferenceLabel
            //
            this.ReferenceLabel.Location = new System.Drawing.Point(221, 34);
            this.ReferenceLabel.Name = "ReferenceLabel";
            this.ReferenceLabel.Size = new System.Drawing.Size(112, 13);
            this.ReferenceLabel.Text = "ReferenceLabel";
            this.ReferenceLabel.Visible = false;
            //
            // Help driver info
            //
            this.HelpDriverInfo.Text = "&Driver Information";
            this.HelpDriverInfo.Click += new System.EventHandler(this.HelpDriverInfo_Click);
            // 
            // divider
            // 
            this.menuItem3.Text = "-";
            //
            // MainForm
            //
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(607, 428);
            this.Controls.Add(this.RcvPanel);
            this.Controls.Add(this.XmtPanel);
            this.Controls.Add(this.SbPanelBusStatus);
            this.Controls.Add(this.SbPanelQXmtFull);
            this.Controls.Add(this.SbPanelOverruns);
            this.Controls.Add(this.SbPanelInfo);
            this.Controls.Add(this.XmtListView);
            this.Controls.Add(this.RcvListView);
            this.Controls.Add(this.StandardBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Icon = ((System.Drawing.Icon)(componentResources.GetObject("$this.Icon")));
            this.Menu = this.MainMenu;
            this.Name = "MainForm";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.XmtPanel.ResumeLayout(false);
            this.RcvPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

		// The main entry point for the application
		[STAThread]
		static void Main() 
		{
			// STAThread is needed for Windows Forms, whose controls and common dialogs use
			// single-threaded COM.
			Application.Run(new MainForm());
		}

		#endregion

		#region Utility

		// Utility function to create the ListView-Controls
		private void CreateListViews()
		{
			// Placed at Left 22 so the 22-pixel strip from CreatePictureBoxes sits to its left
			// inside the same panel.
			RcvListView1 = new MyListView();
			RcvListView1.Parent = RcvPanel;
			RcvListView1.KeyDownAdvanced += new AdvancedControls.MyKeyEventHandler(this.OnRcvLVKeyDown);
			RcvListView1.View = System.Windows.Forms.View.Details;
			RcvListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			// A fixed-width font keeps the hex data columns lined up from row to row.
			RcvListView1.Font = new System.Drawing.Font("Courier New",9, this.Font.Style);
			RcvListView1.Top = 0;
			RcvListView1.Left = 22;
			RcvListView1.Width = 554;
			RcvListView1.Height = 200;
			RcvListView1.FullRowSelect = true;

			// Seven columns: the two RTR columns count remote requests separately from data
			// frames.
			RcvListView1.Columns.Add("Message", 80, System.Windows.Forms.HorizontalAlignment.Left);
			RcvListView1.Columns.Add("Length",  60, System.Windows.Forms.HorizontalAlignment.Left);
			RcvListView1.Columns.Add("Data",   180, System.Windows.Forms.HorizontalAlignment.Left);
			RcvListView1.Columns.Add("Period",  60, System.Windows.Forms.HorizontalAlignment.Left);
			RcvListView1.Columns.Add("Count",   60, System.Windows.Forms.HorizontalAlignment.Left);
			RcvListView1.Columns.Add("RTR-Per.",68, System.Windows.Forms.HorizontalAlignment.Left);
			RcvListView1.Columns.Add("RTR-Cnt.",70, System.Windows.Forms.HorizontalAlignment.Left);

			// Built like the receive view, but with a Trigger column instead of the RTR columns,
			// and with the shared XmtPopup as its context menu.
			XmtListView1 = new MyListView();
			XmtListView1.Parent = XmtPanel;
			XmtListView1.KeyDownAdvanced += new AdvancedControls.MyKeyEventHandler(this.OnXmtLVKeyDown);
			XmtListView1.View = System.Windows.Forms.View.Details;
			XmtListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			XmtListView1.Font = new System.Drawing.Font("Courier New",9, this.Font.Style);
			XmtListView1.Top = 0;
			XmtListView1.Left = 22;
			XmtListView1.Width = 554;
			XmtListView1.Height = 200;
			XmtListView1.FullRowSelect = true;
			XmtListView1.ContextMenu = XmtPopup;

			XmtListView1.Columns.Add("Message", 80, System.Windows.Forms.HorizontalAlignment.Left);
			XmtListView1.Columns.Add("Length",  60, System.Windows.Forms.HorizontalAlignment.Left);
			XmtListView1.Columns.Add("Data",   180, System.Windows.Forms.HorizontalAlignment.Left);
			XmtListView1.Columns.Add("Period",  60, System.Windows.Forms.HorizontalAlignment.Left);
			XmtListView1.Columns.Add("Count",   60, System.Windows.Forms.HorizontalAlignment.Left);
			XmtListView1.Columns.Add("Trigger",100, System.Windows.Forms.HorizontalAlignment.Left);
		}

		// Utility function to create the PictureBoxes to maximize and normalize the Rcv- and XmtListViews
		private void CreatePictureBoxes()
		{
			// Both strips share OnButtonClick, which tells them apart by comparing sender with
			// RcvPicBox1 and XmtPicBox1.
			RcvPicBox1 = new MyPictureBox(RcvPanel, new Rectangle(0, 0, 22, RcvListView1.Height), AdvancedControls.TButtonPosition.bpTop);
			RcvPicBox1.ButtonClick += new AdvancedControls.MyButtonClickEventHandler(OnButtonClick);
			try
			{
				System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
				// If the embedded bitmap is missing, the exception is swallowed and the strip
				// works without an image.
				System.IO.Stream picData = a.GetManifestResourceStream("PcanView.RcvActivate.bmp");
				RcvPicBox1.EmbeddedPicture.Image = new Bitmap(picData);	
				RcvPicBox1.EmbeddedPicture.BringToFront();
			}
			catch{}

			// Both list views are still 200 pixels high here, so taking RcvListView1.Height gives
			// both strips the same height.
			XmtPicBox1 = new MyPictureBox(XmtPanel, new Rectangle(0, 0, 22, RcvListView1.Height), AdvancedControls.TButtonPosition.bpTop);
			XmtPicBox1.ButtonClick += new AdvancedControls.MyButtonClickEventHandler(OnButtonClick);
			try
			{
				System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
				System.IO.Stream picData = a.GetManifestResourceStream("PcanView.XmtActive.bmp");
				XmtPicBox1.EmbeddedPicture.Image = new Bitmap(picData);	
				XmtPicBox1.EmbeddedPicture.BringToFront();
			}
			catch{}

			// The constructor already starts with a button height of 16; this sets it again.
			RcvPicBox1.ButtonHeight = 16;
			XmtPicBox1.ButtonHeight = 16;
		}

		// This function may only be call after the RcvListView has been resized!
		private void AssignedControls()
		{
			// Splits the client height between the toolbar and the status panels. Example: client
			// height 428, status panel 20 and a 28-pixel toolbar give nBeforeTop = (428-20-28-4)/2
			// = 188.
			int nTop = 0;	// y-coordinates
			int nXmtTop = 0;

			// compute top coordinates
			nTop = StandardBar.Height;
			int nBeforeTop = (this.ClientSize.Height-SbPanelInfo.Height-StandardBar.Height-4)/2;
			nXmtTop = nTop;

			// In that example a maximized panel gets top 28 and height 376 while the other is
			// hidden; otherwise receive gets top 28, height 188 and transmit top 216, height 188.
			// Integer division drops an odd pixel.
			if (m_SplitState == TSplitState.ssRcvMaximized) 
			{
				XmtPanel.Visible = false;
				RcvPanel.Visible = true;
				RcvPanel.Top = nTop;
				RcvPanel.Height = nBeforeTop*2;
				RcvPicBox1.Height = nBeforeTop*2;
				RcvListView1.Height = nBeforeTop*2;
			} 
			else if (m_SplitState == TSplitState.ssXmtMaximized) 
			{
				RcvPanel.Visible = false;
				XmtPanel.Visible = true;
				XmtPanel.Top = nXmtTop;
				XmtPanel.Height = nBeforeTop*2;
				XmtPicBox1.Height = nBeforeTop*2;
				XmtListView1.Height = nBeforeTop*2;

			} else 
			{
				nXmtTop = nTop + nBeforeTop;
				RcvPanel.Visible = true;
				XmtPanel.Visible = true;
				RcvPanel.Top = nTop;
				RcvPanel.Height = nBeforeTop;
				RcvPicBox1.Height = nBeforeTop;
				RcvListView1.Height = nBeforeTop;
				XmtPanel.Top = nTop + nBeforeTop;
				XmtPanel.Height = nBeforeTop;
				XmtPicBox1.Height = nBeforeTop;
				XmtListView1.Height = nBeforeTop;
			}

			// Widths follow the outer form width; each list view leaves room for its strip plus 10
			// pixels.
			RcvPanel.Width = this.Width;
			RcvListView1.Width = this.Width-RcvPicBox.Width-10;
			XmtPanel.Width = this.Width;
			XmtListView1.Width = this.Width-XmtPicBox.Width-10;

			// Only the info panel is placed by the designer, bottom-anchored; the other three
			// follow its top after a resize.
			SbPanelOverruns.Top = SbPanelInfo.Top;
			SbPanelQXmtFull.Top = SbPanelInfo.Top;
			SbPanelBusStatus.Top = SbPanelInfo.Top;
		}


		// call this function when terminating the application 
		// and when changing the CAN bit-rate
		private void FinalCAN()
		{
			// disconnect from previous channel (if anyone)
			try
			{
				// Runs on close; exceptions are swallowed so that closing still goes on if the
				// driver call fails.
				if (m_MyBus!=0)	// if actually connected
				{
					PCANBasic.Uninitialize(m_MyBus);
					m_MyBus = 0;
				}
			}
			catch{ }
		}


		// Utility function to select a PCAN-Device 
		private void ConnectCAN ()
		{
			// The dialog is disposed in finally whether it returns OK, Cancel or throws.
			TDeviceSelect d = new TDeviceSelect();  

			try
			{
				d.HwBaud = m_wBaud;
				d.HwUserBaud = m_wUserBaud;
				d.MyBus = m_MyBus;
				if( d.ShowDialog() == DialogResult.OK ) 
				{
					//Create CAN connection
					try 
					{
						// disconnect from previous channel (if anyone)
						if (m_MyBus != 0 )
						{
							// The old channel is released before the new settings overwrite
							// m_MyBus; otherwise the handle to release would be lost.
							PCANBasic.Uninitialize(m_MyBus);
						}
						m_MyBus = d.MyBus;
						m_wBaud = d.HwBaud;
						m_wUserBaud = d.HwUserBaud;
						m_IOPort = d.MyIOPort;
						m_Interrupt = d.MyInterrupt;
						m_sBusName = d.BusName;
						m_strBaudName = m_MyDekl.Btr2BaudText(m_wBaud);

						// connect to the new CAN channel and initialize the hardware:
						TPCANStatus res;
						// ISA channels must be given the controller type, I/O port and interrupt;
						// the other channel types take only the bit rate.
						if (m_MyBus >= PCANBasic.PCAN_ISABUS1 && m_MyBus <= PCANBasic.PCAN_ISABUS8)
						{
							res = PCANBasic.Initialize(m_MyBus, m_wBaud, TPCANType.PCAN_TYPE_ISA_SJA, m_IOPort, m_Interrupt);
						}
						else
						{
							res = PCANBasic.Initialize(m_MyBus, m_wBaud);
						}

						// A failed Initialize resets m_MyBus to 0, so the timer, commands and
						// panels all treat the form as not connected.
						if (res!=0)
						{
							m_MyBus=0;
							MessageBox.Show("Could not connect to hardware " + m_sBusName, "Information", MessageBoxButtons.OK, 
								MessageBoxIcon.Exclamation,  MessageBoxDefaultButton.Button1);
						}
						if (res==0)
						{
							// The lists read from and send on this handle, so they get it only
							// after a successful Initialize.
							m_RcvMsgList.NetHandle = m_MyBus;
							m_XmtMsgList.NetHandle = m_MyBus;
						}

					}
					catch{ m_MyBus=0; }	// a driver call that throws leaves the channel unopened
				}
			}
			finally
			{
				d.Dispose();    
			}	
			// Also runs after Cancel or a failure, which simply redraws the current state.
			UpdateConnectionInfo();
		}

		// Utility function to show the about-window 
		private void ShowInfo()
		{
			// The dialog receives the channel handle, which may be 0 when not connected.
			TAboutDlg aboutDlg = new TAboutDlg(m_MyBus);

			
			try
			{
				aboutDlg.ShowDialog();
			}
			finally
			{
				aboutDlg.Dispose();    
			}	 
		}

		// Utility function to show the driver info dialog
		private void ShowDriverInfo()
		{
			TDriverInfoDlg driverInfoDlg = new TDriverInfoDlg();
			try
			{
				driverInfoDlg.ShowDialog();
			}
			finally
			{
				driverInfoDlg.Dispose();
			}
		}


		// Call this function when the connection state changes (by ConnectCAN)
		private void UpdateConnectionInfo()
		{
			//** check if status should be polled:
			Timer1.Enabled = (m_MyBus!=0);											// only if actually connected

			// update connect window 
			UpdatePanels();
			// update buttons and menu
			UpdateCommands();
		}


		// Utility function to update info-Panels
		private void UpdatePanels()
		{
			// UpdateHwType runs before the Invalidate loop so the repaint picks the logo for the
			// current channel.
			if (m_MyBus != 0) 
			{
				sbPanels[Constants.INFO].Text = String.Format("Connected to '{0}' ({1})", m_sBusName, m_strBaudName);
			} else 
			{
				sbPanels[Constants.INFO].Text = "Not connected";
			}
			UpdateHwType();

			for(int i = 0; i < 4; i ++) sbPanels[i].Invalidate();
		}

		// Utility function to update commands
		private void UpdateCommands()
		{
			bool fConnected;
			bool fXmtMsgSelected;
			bool fXmtMenuEnabled;
			bool fXmtClearEnabled;

			// Read once so the pause item below checks and casts the same message.
			TMsg msg = m_XmtMsgList.SelectedMsg;
			// something selected?
			fConnected = (m_MyBus!=0);
			fXmtMsgSelected = (m_XmtMsgList.SelectedMsg!=null);
			// Delete needs the list view to have focus as well as a selection; Edit needs only a
			// selection.
			fXmtMenuEnabled = ((XmtListView1.Focused==true)&&(msg!=null));
			fXmtClearEnabled = (m_XmtMsgList.IsEmpty==false);

			// Indexes 0 to 3 follow the order of XmtNew, XmtEdit, XmtDelete and XmtClearAll in the
			// popup.
			XmtPopup.MenuItems[0].Enabled = fConnected;
			XmtPopup.MenuItems[1].Enabled = fXmtMsgSelected;
			XmtPopup.MenuItems[2].Enabled = fXmtMenuEnabled;
			XmtPopup.MenuItems[3].Enabled = fXmtClearEnabled;
			XmtMsgPaused.Enabled = (msg==null)?false:true;
			// The selected message is cast to TXmtMsg to read its pause flag.
			XmtMsgPaused.Checked = ((msg!=null)&&(((TXmtMsg)msg).m_fSendPaused==true));

			ClientReset.Enabled = fConnected;
			TransmitNew.Enabled = fConnected;
			TransmitEdit.Enabled = fXmtMsgSelected;
			TransmitDelete.Enabled = fXmtMenuEnabled;
			TransmitClearAll.Enabled = fXmtClearEnabled;
			ButtonNew.Enabled = fConnected;
			ButtonReset.Enabled = fConnected;
		}

		// Utility function to get the hardware type (depending on the Device-Number)
		private void UpdateHwType()
		{
			// ISA and PCI channels both map to the plug-in card logo; a nonzero handle outside all
			// three ranges leaves the previous type unchanged.
			if (m_MyBus!=0)
			{
				if ((m_MyBus>=PCANBasic.PCAN_ISABUS1)&&(m_MyBus<=PCANBasic.PCAN_ISABUS8))
				{
					m_HwType = THwType.htPluginCard;
				} else if ((m_MyBus>=PCANBasic.PCAN_PCIBUS1)&&(m_MyBus<=PCANBasic.PCAN_PCIBUS8))
				{
					m_HwType = THwType.htPluginCard;
				} else if ((m_MyBus>=PCANBasic.PCAN_USBBUS1)&&(m_MyBus<=PCANBasic.PCAN_USBBUS8))
				{
					m_HwType = THwType.htUSB;
				}
			} else 
			{
				m_HwType = THwType.htNone;
			}
		}

		// Let's do some independent processing
		private void AppIdle()
		{
			// Runs last in each tick; status is polled only while connected, and the tick count
			// keeps running only then.
			TPCANStatus res;
			if (m_MyBus != 0)
			{
				// Idle means: one visible ListView Timer-Tick expired
				m_nIdleTicks++;
				// pool and display the current status of the bus
				if (m_nIdleTicks>=5)
				{
					m_nIdleTicks = 0;
					// GetStatus goes through RegisterErrors like every other status, so
					// DisplayErrors sees a single combined set of bits.
					res = PCANBasic.GetStatus(m_MyBus);
					RegisterErrors(res);
					DisplayErrors();
				}
			}
		}

		// Check for incoming messages and put them into the ListView
		private void RcvCheck()
		{
			// Drains the receive queue once per tick, reading up to 1000 frames, and refreshes the
			// list view once at the end.
			TPCANStatus res;
			//** read messages from the queue without stopping +++
			TCustomCANMsg msgInfo= new TCustomCANMsg();
			
			try 
			{
				TPCANMsg msgCurrent;
				TPCANTimestamp tsCurrent;
				int cnt = 1000;	// maximum loop cnt (size of the FIFO)
				while (cnt > 0)
				{
					res = PCANBasic.Read(m_MyBus, out msgCurrent, out tsCurrent);
					// The empty-queue flag is tested as a bit because Read may return it combined
					// with other status bits.
					if ((res & TPCANStatus.PCAN_ERROR_QRCVEMPTY)!=0)	break;

					// buffer the CAN-messages (unbuffered Write for the Busoff message)
					if ((msgCurrent.MSGTYPE & TPCANMessageType.PCAN_MESSAGE_STATUS)!=0)
					{
						// MSGTYPE_STATUS is only set by internal hardware errors (busoff, overrun)
						TPCANStatus nControllerErrors = (TPCANStatus)((msgCurrent.DATA[2] << 8) | msgCurrent.DATA[3]);
						RegisterErrors(nControllerErrors);
						break;
					}
					// Only ordinary frames count toward the 1000 limit.
					cnt--;
					msgInfo.dwID    = msgCurrent.ID;
					msgInfo.bMsgType= msgCurrent.MSGTYPE;
					msgInfo.bLen    = msgCurrent.LEN;
					if ((msgInfo.bMsgType & TPCANMessageType.PCAN_MESSAGE_STATUS)==0)
					{
						// A remote request carries no data, so Data64 is cleared; the transmit
						// list answers it with the same ID, length and extended flag, and the
						// result of that send is registered as status.
						if ((msgInfo.bMsgType & TPCANMessageType.PCAN_MESSAGE_RTR)!=0)
						{
							msgInfo.Data64 = 0;
							RegisterErrors(m_XmtMsgList.AnswerRTR(msgInfo.dwID, msgInfo.bLen, (msgInfo.bMsgType & TPCANMessageType.PCAN_MESSAGE_EXTENDED) != 0));
						}
						else
						{
							// The eight data bytes are read as one ulong and masked with the entry
							// for the frame length, so bytes past LEN do not show in the data
							// column.
							msgInfo.Data64 = BitConverter.ToUInt64(msgCurrent.DATA, 0);
							msgInfo.Data64 &= m_MyDekl.DataMasks[msgInfo.bLen];
						}
						// Merges the frame into the receive list by ID and timestamp; the list
						// view is changed only by UpdateLines after the loop.
						m_RcvMsgList.UpdateMsg(ref msgInfo, m_MyBus, tsCurrent);
					}
				}
				// update the list by inserting and/or deleting single lines 
				// (this is much faster than calling UpdateList())
				m_RcvMsgList.UpdateLines();
				
			}
			catch{}
		}

		// send a message of the XMT-List if the time for the message has been expired
		private void SendCheck()
		{
			// Sends every periodic message that is due, one per pass, and always picks the earliest
			// next send time; a period of 0 or a paused message is skipped.
			try 
			{
				// Each pass of the loop sends at most one message; it repeats until no message is
				// due, so several due messages all go out in the same tick.
				int i;
				uint dwNow, dwWaitTime;
				bool fMsgSent;
				// Read once, so every comparison in this call uses the same time in milliseconds.
				dwNow = (uint)System.Environment.TickCount;
				do 
				{
					fMsgSent = false;

					// The largest uint starts the search for the earliest next send time; a
					// message with period 0 or paused is passed over.
					dwWaitTime=uint.MaxValue;			// compute min. wait time for all messages:
					// if m_bSendPeriod==0, the message is not time controlled for 
					// periodic transmission - is only sent on TxRq or updt-message 
					TXmtMsg msg = null;
					TXmtMsg nearestMsg = null;
					for (i=0; i<m_XmtMsgList.m_Row2Msg.Count; i++) 
					{
						msg = (TXmtMsg)m_XmtMsgList.m_Row2Msg[i];
						if ((msg != null) && ((msg.m_dwSendPeriod>0) && (msg.m_dwNextSendTime<dwWaitTime)&&(!msg.m_fSendPaused))) 
						{
							dwWaitTime = msg.m_dwNextSendTime;
							nearestMsg = msg;
						}
					}
					// A message whose time is still in the future is not sent, and the loop ends
					// with fMsgSent false.
					if ((nearestMsg != null) && (dwWaitTime <= dwNow))	// send when the message is due
					{
						nearestMsg.Send(TSendReason.srTime);
						// After sending, a message whose next time is still more than 1000 ms in
						// the past is moved to now plus its period. Example: next time 5100, now
						// 7000, period 100 gives 6100 < 7000, so it becomes 7100 and the backlog
						// is not sent in a burst.
						fMsgSent = true;		// recompute wait time in the next cycle
						// must be corrected when lifetime>m_dwSendPeriod (100000)
						if ((nearestMsg.m_dwNextSendTime + 1000)<dwNow)
							nearestMsg.m_dwNextSendTime = (dwNow+nearestMsg.m_dwSendPeriod);
						// Refreshes the list row for the message just sent.
						m_XmtMsgList.UpdateXmtMsg(ref nearestMsg.m_CanMsg, nearestMsg);
					}
				} while (fMsgSent==true);
			}
			catch{}
		}

		// Call this function to reset all Message Counters and ListViews
		private void DoReset(bool fHwReset)
		{
			// first: reset the PCAN-Error-Counters
			// reset the ListViews 
			m_RcvMsgList.Clear();
			// ClearCounters keeps the transmit messages and zeroes only their counts; the receive
			// list is emptied.
			m_XmtMsgList.ClearCounters();
			// always clear Bus and Circuit error counters
			m_nControllerErrors = TPCANStatus.PCAN_ERROR_OK;
			m_nOldControllerErrors = TPCANStatus.PCAN_ERROR_OK;
			m_nOverruns = 0;
			m_nQXmtFulls = 0;
			// second: Optional! We could reset the hardware. Therefor we only have 
			// to reinitialize the PCAN-Device with the actual baudrate.
			if (m_MyBus!=0)			// if actually connected
			{
				// The timer is stopped so no tick reads from or sends on the channel between
				// Uninitialize and Initialize.
				bool fOldEnable = Timer1.Enabled;
				Timer1.Enabled = false;
				// shutdown the circuit
				TPCANStatus res = PCANBasic.Uninitialize(m_MyBus);
				// initialize the circuit with the actual baudrate
				if (m_MyBus>=PCANBasic.PCAN_ISABUS1 && m_MyBus<=PCANBasic.PCAN_ISABUS8)
				{
					res = PCANBasic.Initialize(m_MyBus, m_wBaud, TPCANType.PCAN_TYPE_ISA_SJA, this.m_IOPort, m_Interrupt);
				} 
				else
				{
					res = PCANBasic.Initialize(m_MyBus, m_wBaud);
				}
				// an error during reconnection leaves the program not connected
				if (res!=0)
				{
					// After a failed re-init the form is disconnected, and UpdateConnectionInfo
					// turns the timer off; the early return keeps it off.
					m_MyBus=0;
					UpdateConnectionInfo();
					return;
				} 
				// On success the timer goes back to whatever state it had before the reset.
				Timer1.Enabled = fOldEnable;
			}
		}

		public void RegisterErrors(TPCANStatus res)
		{
			// The empty-queue bit only means nothing was read, so it is removed. A status that is
			// zero after that changes nothing.
			res = res & ~TPCANStatus.PCAN_ERROR_QRCVEMPTY;
			if(res == 0) return;
			
			// Each counter rises at most once per call: a status that holds both OVERRUN and
			// QOVERRUN adds one overrun, while OVERRUN|QXMTFULL adds one to each counter.
			if ((res & (TPCANStatus.PCAN_ERROR_OVERRUN|TPCANStatus.PCAN_ERROR_QOVERRUN)) != 0)
				m_nOverruns++;
			if (((res & TPCANStatus.PCAN_ERROR_QXMTFULL) != 0))
				m_nQXmtFulls++;
			// All the remaining bits are kept until DisplayErrors, which masks them down to the
			// bus states.
			m_nControllerErrors |= res;
		}

		// Update the error-indicator in the small StatusBar
		public void DisplayErrors()
		{
			bool fDisp;
			// Set only when a new bus error is written, so the clear at the end of the check below
			// does not remove it.
			fDisp = false;		// display last error only one time
			// display Bus- and Sendqueue errors  
			m_nControllerErrors &= TPCANStatus.PCAN_ERROR_BUSLIGHT|TPCANStatus.PCAN_ERROR_BUSHEAVY|TPCANStatus.PCAN_ERROR_BUSOFF|TPCANStatus.PCAN_ERROR_QOVERRUN;
			if (m_nControllerErrors!=m_nOldControllerErrors)
			{
				m_nOldControllerErrors = m_nControllerErrors;
				if (m_nControllerErrors != 0) 
				{
					// QXMTFULL and OVERRUN are in other counters
					if ((m_nControllerErrors & TPCANStatus.PCAN_ERROR_BUSOFF)!=0)
					{
						sbPanels[Constants.BUSSTATUS].Text = "BUSOFF";
						fDisp = true;
					} 
					else if ((m_nControllerErrors & TPCANStatus.PCAN_ERROR_BUSHEAVY)!=0)
					{
						sbPanels[Constants.BUSSTATUS].Text = "BUSHEAVY";
						fDisp = true;
					}
					else if ((m_nControllerErrors & TPCANStatus.PCAN_ERROR_BUSLIGHT)!=0)
					{
						sbPanels[Constants.BUSSTATUS].Text = "BUSLIGHT";
						fDisp = true;
					}
					else if ((m_nControllerErrors & TPCANStatus.PCAN_ERROR_QOVERRUN)!=0)
					{
						sbPanels[Constants.BUSSTATUS].Text = "QOVERRUN";
						fDisp = true;
					}
				} else 
				{
					sbPanels[Constants.BUSSTATUS].Text = "";
				}
			}
			if ((!fDisp) && (m_nControllerErrors==TPCANStatus.PCAN_ERROR_OK))
			{
				// clear last error display
				sbPanels[Constants.BUSSTATUS].Text = "";
			}
			// Cleared after each display, so a bus error stays shown only while later polls keep
			// reporting it; when none is reported, the change check blanks the text.
			m_nControllerErrors = TPCANStatus.PCAN_ERROR_OK;
			// display HW overruns
			if (m_nOverruns != m_nOldOverruns)
			{
				// Above 999999 the text switches to OFLOW once, on crossing the limit. Example:
				// old 999999, new 1000000 writes OFLOW; later, old 1000000, new 1000001 leaves the
				// text as it is.
				if (m_nOverruns>999999) 
				{
					if (m_nOldOverruns<1000000) 
					{
						sbPanels[Constants.OVERRUNS].Text = "Overruns: OFLOW";
					}
				} else
				{
					sbPanels[Constants.OVERRUNS].Text = String.Format("Overruns: {0}", m_nOverruns);
				}
				m_nOldOverruns = m_nOverruns;
			}
			// display transmit queue full counter
			if (m_nQXmtFulls != m_nOldQXmtFulls)
			{
				if (m_nQXmtFulls>999999) 
				{
					if (m_nOldQXmtFulls<1000000) 
					{
						sbPanels[Constants.QXMTFULL].Text = "QXmtFull: OFLOW";
					}
				} else
				{
					sbPanels[Constants.QXMTFULL].Text = String.Format("QXmtFull: {0}", m_nQXmtFulls);
				}
				m_nOldQXmtFulls = m_nQXmtFulls;
			}
			// Only the three counter and status panels are repainted; the info panel changes only
			// through UpdatePanels.
			sbPanels[Constants.OVERRUNS].Invalidate();
			sbPanels[Constants.QXMTFULL].Invalidate();
			sbPanels[Constants.BUSSTATUS].Invalidate();
		}

		#endregion

		#region Event handler
		
		#region Form Event-Handlers
		
		private void ClientExit_Click(object sender, System.EventArgs e)
		{
			// Exiting this way does not go through Close, unlike the toolbar's Exit button.
			Application.Exit();
		}

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// Create List that stores CAN messages
			m_RcvMsgList = new TRcvMsgList(m_hClient, RcvListView1);
			m_XmtMsgList = new TXmtMsgList(m_hClient, XmtListView1);

			m_XmtMsgList.IgnoreRTRLength = true;

			// Row height is taken from the hidden ReferenceLabel.
			m_RcvMsgList.LineHeight = ReferenceLabel.Height;
			m_XmtMsgList.LineHeight = ReferenceLabel.Height;

			m_RcvMsgList.Clear();
			m_XmtMsgList.Clear();

			SbPanelInfo.Text = "Not connected";
			this.Invalidate();

			UpdateConnectionInfo();

			// load all bitmaps
			try
			{
				System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
				// The command bitmaps are added in a fixed order, and the Constants.IMG_ indexes
				// used below must match it.
				System.IO.Stream picData = a.GetManifestResourceStream("PcanView.CommandExit.bmp");
				CommandImages.Images.Add(new Bitmap(picData));
				picData = a.GetManifestResourceStream("PcanView.CommandReset.bmp");
				CommandImages.Images.Add(new Bitmap(picData));
				picData = a.GetManifestResourceStream("PcanView.CommandConnect.bmp");
				CommandImages.Images.Add(new Bitmap(picData));
				picData = a.GetManifestResourceStream("PcanView.CommandHelp.bmp");
				CommandImages.Images.Add(new Bitmap(picData));
				picData = a.GetManifestResourceStream("PcanView.CommandAbout.bmp");
				CommandImages.Images.Add(new Bitmap(picData));
				picData = a.GetManifestResourceStream("PcanView.CommandNew.bmp");
				CommandImages.Images.Add(new Bitmap(picData));
				picData = a.GetManifestResourceStream("PcanView.CommandEdit.bmp");
				CommandImages.Images.Add(new Bitmap(picData));
				picData = a.GetManifestResourceStream("PcanView.CommandDelete.bmp");
				CommandImages.Images.Add(new Bitmap(picData));

				StandardBar.Buttons[0].ImageIndex = Constants.IMG_CommandExit;			// Exit-Button
				StandardBar.Buttons[1].ImageIndex = Constants.IMG_CommandConnect;			// Connect-Button
				StandardBar.Buttons[2].ImageIndex = Constants.IMG_CommandReset;			// Reset-Button
				StandardBar.Buttons[3].ImageIndex = Constants.IMG_CommandNew;			// New-Message-Button
				// Index 5 because Buttons[4] is the separator.
				StandardBar.Buttons[5].ImageIndex = Constants.IMG_CommandAbout;			// Info-Button

				// Added in the order no hardware, dongle, PCI, USB, which the m_HwType cast must
				// match when painting the info panel.
				picData = a.GetManifestResourceStream("PcanView.ConnectNot.bmp");
				ConnectedImages.Images.Add(new Bitmap(picData));
				picData = a.GetManifestResourceStream("PcanView.ConnectDongle.bmp");
				ConnectedImages.Images.Add(new Bitmap(picData));
				picData = a.GetManifestResourceStream("PcanView.ConnectPCI.bmp");
				ConnectedImages.Images.Add(new Bitmap(picData));
				picData = a.GetManifestResourceStream("PcanView.ConnectUSB.bmp");
				ConnectedImages.Images.Add(new Bitmap(picData));

			}
			catch
			{
				// If any bitmap fails to load, the toolbar and its buttons are hidden instead of
				// showing missing images.
				StandardBar.Visible = false;
				StandardBar.Buttons[0].Visible = false;
				StandardBar.Buttons[1].Visible = false;
				StandardBar.Buttons[2].Visible = false;
				StandardBar.Buttons[3].Visible = false;
				StandardBar.Buttons[5].Visible = false;
				MessageBox.Show("Exception MainForm_Load", "Information", MessageBoxButtons.OK, 
					MessageBoxIcon.Exclamation,  MessageBoxDefaultButton.Button1);
			}

			// Run last because it reads StandardBar.Height, which depends on whether the toolbar
			// is shown.
			AssignedControls();	// Assign Split to Controls
		}


		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Releases the open channel before the window goes away; the Exit toolbar button also
			// leads here through Close.
			FinalCAN();
		}


		private void MainForm_Closed(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		private void ClientConnect_Click(object sender, System.EventArgs e)
		{
			ConnectCAN();
		}


		private void ClientReset_Click(object sender, System.EventArgs e)
		{
			DoReset(true);
		}


		private void MainForm_Resize(object sender, System.EventArgs e)
		{
			// Also runs during the first layout, so everything it touches must already exist.
			AssignedControls();
		}


		/// <summary>
		/// Order per tick: drain received frames, which may trigger RTR answers, then send due
		/// periodic messages, then poll bus status.
		/// </summary>
		private void Timer1_Tick(object sender, System.EventArgs e)
		{
			RcvCheck();
			SendCheck();
			AppIdle(); 
		}
		#endregion

		#region XmtListView/Popup Membuild Functions
		
		private void XmtPopup_Popup(object sender, System.EventArgs e)
		{
			// Brings the enabled and checked states up to date with the current selection and
			// connection just before the menu opens.
			UpdateCommands();
		}


		private void XmtNew_Click(object sender, System.EventArgs e)
		{
			m_XmtMsgList.NewMsgDialog(m_MyBus);
		}


		private void XmtEdit_Click(object sender, System.EventArgs e)
		{
			m_XmtMsgList.EditSelectedMsg();
		}


		private void XmtDelete_Click(object sender, System.EventArgs e)
		{
			m_XmtMsgList.DeleteSelectedMsg();
		}


		private void XmtClearAll_Click(object sender, System.EventArgs e)
		{
			m_XmtMsgList.Clear();
		}


		private void XmtMsgPaused_Click(object sender, System.EventArgs e)
		{
			// Flips the menu check and copies it into the message, so both stay in step.
			TMsg msg = m_XmtMsgList.SelectedMsg;
			if (msg!=null) 
			{
				XmtMsgPaused.Checked = !XmtMsgPaused.Checked;
				((TXmtMsg)msg).m_fSendPaused = XmtMsgPaused.Checked;
			}
		}

		#endregion

		#region Transmit memberunit

		/// <summary>
		/// The + key maximizes the receive list and the - key restores the even split; other keys
		/// do nothing here.
		/// </summary>
		public void OnRcvLVKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
				{
				case Keys.Add :		//VK_ADD
					m_SplitState = TSplitState.ssRcvMaximized;
					AssignedControls();
					break;
				case Keys.Subtract:		//VK_SUBTRACT
					m_SplitState = TSplitState.ssUndefined;
					AssignedControls();
					break;
				case Keys.Separator :		//VK_SEPARATOR
					break;
				default:
					break;
				
				}

		}
		/// <summary>
		/// Keyboard shortcuts for the transmit list: Return edits, Space sends the selected
		/// message, Escape clears counters, Insert/Delete add and remove, P toggles pause, and +/-
		/// change the split.
		/// </summary>
		public void OnXmtLVKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
				{
				case Keys.Return :		//VK_RETURN
					m_XmtMsgList.EditSelectedMsg();
					break;
				case Keys.Space:		//VK_SPACE
					m_XmtMsgList.SendSelected();
					break;
				case Keys.Escape :		//VK_ESCAPE
					m_XmtMsgList.ClearCounters();
					break;
				case Keys.Add :
					m_SplitState = TSplitState.ssXmtMaximized;
					AssignedControls();
					break;
				case Keys.Subtract :
					m_SplitState = TSplitState.ssUndefined;
					AssignedControls();
					break;
				case Keys.Insert :		//VK_INSERT
					m_XmtMsgList.NewMsgDialog(m_MyBus);
					break;
				case Keys.Delete :		//VK_DELETE
					m_XmtMsgList.DeleteSelectedMsg();
					break;
				case Keys.P :			//VK_P
					m_XmtMsgList.ToggleSelectedMsgPaused();
					break;
				case Keys.Separator :	//VK_SEPARATOR
					break;
				default:
					break;
				
				}

		}

		#endregion

		#region Panels and PictureBoxes member

		/// <summary>
		/// Owner-draws each status panel: its text, a frame, and on the info panel a connection
		/// colour and a hardware logo.
		/// </summary>
		private void OnPanelPaint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			Pen p = new Pen(Color.Black);

			Rectangle rect;
			RectangleF textRec;
			SolidBrush b = new SolidBrush(Color.Black);
			SolidBrush SbRed = new SolidBrush(Color.Transparent);
			ImageAttributes imgAtr = new ImageAttributes();
			Image bmpConnected;
			int i;


			int x, y, cx, cy;
			x = ((Panel)sender).Width;
			y = ((Panel)sender).Height;

			// set alignment of text inside of panel

			System.Drawing.SizeF s = g.MeasureString(((Panel)sender).Text, this.Font);
			cx = Convert.ToInt32(s.Width);
			cy = Convert.ToInt32(g.MeasureString(((Panel)sender).Text, this.Font).Height);

			// When text is wider than its panel, the painting panel is widened and the others are
			// moved right.
			if (cx > x)
			{
				// Widens the panel to the text width plus 18 pixels, which leaves room for the
				// 16-pixel logo. Example: 150-pixel text in a 100-pixel panel gives 168, and
				// panels 1 to 3 are then placed at the previous panel's left plus width plus 2.
				x = cx + 18;
				((Panel)sender).Width = x;
				for (i = 1; i < 4; i ++)
				{
					sbPanels[i].Left = sbPanels[i-1].Left + sbPanels[i-1].Width + 2;
				}
			}

			// Centres the text vertically; for example, a 20-pixel panel and 13-pixel text give a
			// top of 3.
			cy = (((Panel)sender).Height - cy ) / 2;
			textRec = new RectangleF(2, cy, x-3, y-4);


			if (sender == SbPanelInfo)
			{
				// When disconnected, the info panel draws white text on red; when connected, black
				// text on a transparent background.
				if (m_MyBus != 0)
				{
					b.Color = Color.Black;
					SbRed.Color = Color.Transparent;
				}
				else
				{
					b.Color = Color.White;
					SbRed.Color = Color.Red;
				}
				// draw a transparent-red rectangle
				rect = new Rectangle(0,0,x-1,y-2);			// make room for 2 Pixel of border
				g.FillRectangle(SbRed,rect);

				// first text
				if (((Panel)sender).Text != "")	g.DrawString(((Panel)sender).Text, this.Font, b, textRec);
				p.Color = Color.Black;

				// draw logo for hardware
				try
				{
					if (ConnectedImages.Images.Count > 0)
					{
						// Blue is made transparent so the logo's background does not show; a
						// failed lookup is swallowed and only the logo is skipped.
						bmpConnected = ConnectedImages.Images[(int)m_HwType];
						imgAtr.SetColorKey(Color.Blue, Color.Blue);
						Rectangle rectImg = new Rectangle(x-18, y/2-8, bmpConnected.Width, bmpConnected.Height);

						g.DrawImage(bmpConnected, rectImg, 0, 0, bmpConnected.Width, bmpConnected.Height, GraphicsUnit.Pixel, imgAtr);
					}
				}
				catch {}
				g.DrawRectangle(p, rect);
			}
			else
			{
				// draw a transparent-red rectangle
				SbRed.Color = Color.Transparent;
				rect = new Rectangle(0,0,x-1,y-2);			// make room for 2 Pixel of border
				g.FillRectangle(SbRed,rect);

				if (sender == SbPanelBusStatus)
				{
					b.Color = Color.Red;
				}
				else
				{
					b.Color = Color.Black;
				}
				// Bus status text is centred horizontally; the other panels keep it left-aligned
				// at x = 2.
				if (sender == SbPanelBusStatus)	textRec.X = (x-cx) / 2;
				if (((Panel)sender).Text != "")	g.DrawString(((Panel)sender).Text, this.Font, b, textRec);
				// black border around the panel
				p.Color = Color.Black;
				rect = new Rectangle(0,0,x-1,y-2);			// make room for 2 Pixel of border
				g.DrawRectangle(p,rect);
			}
			p.Dispose(); b.Dispose(); SbRed.Dispose(); imgAtr.Dispose();

		}


		private void OnButtonPaint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
		}

		private void OnButtonClick(object sender, AdvancedControls.ClickEventArgs e)
		{
			// A maximize click selects the panel that holds the strip; any other button state goes
			// back to the even split.
			if (e.ButtonState == AdvancedControls.TButtonState.bsMaximized)
			{	// maximized
				if (sender == RcvPicBox1)
				{
					m_SplitState = TSplitState.ssRcvMaximized;
				}
				else if (sender == XmtPicBox1)
				{
					m_SplitState = TSplitState.ssXmtMaximized;
				}
			}
			else
			{	// normalized
				m_SplitState = TSplitState.ssUndefined;
			}
			AssignedControls();
		}

		#endregion

		#region Toolbar band functions

		private void HelpAbout_Click(object sender, System.EventArgs e)
		{
			ShowInfo();
		}

		private void StandardBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Close fires MainForm_Closing, so the channel is released through FinalCAN.
			if (e.Button == this.ButtonExit)
			{
				Close();
			}
			if(e.Button == this.ButtonConnect)
			{
				ConnectCAN();
				return;
			}
			if(e.Button == this.ButtonReset)
			{
				DoReset(true);
				return;
			}
			if(e.Button == this.ButtonNew)
			{
				m_XmtMsgList.NewMsgDialog(m_MyBus);
				return;
			}
			if(e.Button == this.ButtonAbout)
			{
				ShowInfo();
				return;
			}

		}
		#endregion

		#region Driver info member

		/// <summary>
		/// Opens the driver information dialog, which is disposed once it closes.
		/// </summary>
		private void HelpDriverInfo_Click(object sender, EventArgs e)
		{
			ShowDriverInfo();
		}
		#endregion

		private void ApplicationEx_ThreadExit(object sender, EventArgs e)
		{

		}
		#endregion
	}
}
