/*
 * Drives the main form through each job a user can start: connecting, receiving, building,
 * sending, editing and pausing transmit entries, resetting, watching the bus status, splitting the
 * view and opening the information dialogs. After each job the tests check the lists, the status
 * panels and the driver's own channel state. Each dialog is answered by a callback registered with
 * Answer before the click that opens it, because the modal dialog blocks until that callback
 * closes it. Frames put on the bus with Send reach the receive list on a Tick. A bare Received()
 * discards the frames the form wrote earlier, so a later Received() holds only the frames written
 * since. Most tests begin with Connect, which leaves the form on USBBUS1 at 250 KBit/sec.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AdvancedControls;
using Peak.Can.Basic;
using PcanView;
using Xunit;

namespace PcanView.Tests
{
    /// <summary>
    /// One test for each job of the program, started where a user starts it.
    /// </summary>
    public class JobTests : MainFormTest
    {
        /// <summary>
        /// Needs no Connect: the '&lt;Empty&gt;' placeholder is a real item, so index 0 exists in
        /// both lists before any frame arrives.
        /// </summary>
        [Fact]
        public void Start()
        {
            Assert.True(Form.StandardBar.Visible);
            Assert.Equal("<Empty>", RcvList.Items[0].Text);
            Assert.Equal("<Empty>", XmtList.Items[0].Text);
            Assert.Equal("Not connected", Panel("SbPanelInfo"));
        }

        [Fact]
        public void ConnectListsChannelsAndInitializesTheChoice()
        {
            // The dialog's lists are copied inside the callback, because the dialog is gone once
            // the connect click returns.
            string[] listed = null, rates = null;
            Answer<TDeviceSelect>(d =>
            {
                ComboBox devices = Get<ComboBox>(d, "DeviceComboBox");
                listed = devices.Items.Cast<HwBus>().Select(b => b.HwStateName).ToArray();
                rates = Get<ComboBox>(d, "BaudComboBox").Items.Cast<HwBaud>().Select(b => b.HwBaudString).ToArray();
                Get<ComboBox>(d, "BaudComboBox").SelectedIndex = 2;
                // Index 16 is USBBUS1, as the assert on listed[16] shows, and baud index 2 is '250
                // KBit/sec' in the rates array. The 24 entries match eight channels in each of
                // three families.
                devices.SelectedIndex = 16;
                Press(d, "OKButton");
            });
            Click("ClientConnect_Click");

            Assert.Equal(24, listed.Length);
            Assert.Equal(new[] { "1 MBit/sec", "500 KBit/sec", "250 KBit/sec", "125 KBit/sec", "100 KBit/sec",
                "50 KBit/sec", "20 KBit/sec", "10 KBit/sec", "5 KBit/sec", "User" }, rates);
            Assert.Equal("USBBUS1: Hw free", listed[16]);
            Assert.Equal("USBBUS2: Hw locked", listed[17]);
            Assert.Equal("Connected to 'USBBUS1' (250 KBit/sec)", Panel("SbPanelInfo"));
            Assert.True(Form.ButtonReset.Enabled);
            Assert.True(Form.ButtonNew.Enabled);
            Assert.True(Get<Timer>(Form, "Timer1").Enabled);
            uint condition;
            // Checks the driver itself and not only the status text: the channel must now be
            // reported as occupied.
            PCANBasic.GetValue(PCANBasic.PCAN_USBBUS1, TPCANParameter.PCAN_CHANNEL_CONDITION, out condition, 4);
            Assert.Equal(PCANBasic.PCAN_CHANNEL_OCCUPIED, condition);
        }

        [Fact]
        public void ConnectKeepsAnUnparsableUserBtrAndFailsOnALockedChannel()
        {
            string message = null;
            bool staysOpen = false;
            Answer<TDeviceSelect>(d =>
            {
                Get<ComboBox>(d, "DeviceComboBox").SelectedIndex = 16;
                Get<ComboBox>(d, "BaudComboBox").SelectedIndex = 9;  // User
                Get<TextBox>(d, "BaudEdit").Text = "XYZ";
                Press(d, "OKButton");
                // This is read right after the press, because a refused OK leaves the dialog
                // visible. 'XYZ' is not a bit rate code, so the first OK must be refused.
                staysOpen = d.Visible;
                Get<ComboBox>(d, "BaudComboBox").SelectedIndex = 2;
                Get<ComboBox>(d, "DeviceComboBox").SelectedIndex = 17;  // USBBUS2, the other node's
                // Registered before the second press, because the error box is modal and opens
                // from within the device dialog's OK handler.
                Answer<Form>(box =>
                {
                    message = Get<string>(box, "msgbox_text");  // Mono's message box
                    box.Close();
                });
                Press(d, "OKButton");
            });
            Click("ClientConnect_Click");

            Assert.True(staysOpen);
            Assert.Contains("Could not connect to hardware USBBUS2", message);
            Assert.Equal("Not connected", Panel("SbPanelInfo"));
            Assert.False(Form.ButtonNew.Enabled);

            // A driver call that throws, here on a bus file that can't be opened.
            File.Delete(PCANBasic.BusFile);
            // The file is deleted first because CreateDirectory fails on an existing file. A
            // directory at the bus path makes the driver's FileStream open throw, so Connect meets
            // an exception instead of an error status. The finally block gives the path back to
            // later tests.
            Directory.CreateDirectory(PCANBasic.BusFile);
            try { Connect(); }
            finally { Directory.Delete(PCANBasic.BusFile); }
            Assert.Equal("Not connected", Panel("SbPanelInfo"));
            Assert.False(Get<Timer>(Form, "Timer1").Enabled);
        }

        [Fact]
        public void ConnectCancelChangesNothing()
        {
            // Cancel must leave the form exactly as it was: still not connected.
            Answer<TDeviceSelect>(d => Press(d, "CancelButton"));
            Click("ClientConnect_Click");
            Assert.Equal("Not connected", Panel("SbPanelInfo"));
        }

        [Fact]
        public void ReceiveListsEachFrameOnceWithPeriodAndCount()
        {
            Connect();
            Send(0x123, TPCANMessageType.PCAN_MESSAGE_STANDARD, 0x11, 0x22);
            // The pause makes the second frame's millisecond timestamp trail the first by about
            // 30, so the derived period is at least 20 even with a coarse tick count.
            System.Threading.Thread.Sleep(30);
            Send(0x123, TPCANMessageType.PCAN_MESSAGE_STANDARD, 0x11, 0x22);
            Tick();

            Assert.Equal(1, RcvList.Items.Count);
            string[] row = Row(RcvList, 0);
            // The columns are ID, length, data, period in ms and count. Both frames share ID and
            // type, so they fold into one row with a count of 2 instead of two rows.
            Assert.Equal(new[] { "123h", "2", "11 22" }, row.Take(3));
            Assert.True(int.Parse(row[3]) >= 20);
            Assert.Equal("2", row[4]);
        }

        [Fact]
        public void NewMessagesAreListedSortedById()
        {
            Connect();
            NewMsg("200", "0", "01");
            // The 050 entry is added after 200 yet lands in row 0, because the transmit list is
            // kept in ID order. With period 0 the period column reads 'Wait' and the count is 0
            // until the entry is sent by hand.
            NewMsg("050", "0", "02", "03");

            Assert.Equal(new[] { "050h", "2", "02 03", "Wait", "0" }, Row(XmtList, 0).Take(5));
            Assert.Equal("200h", XmtList.Items[1].Text);
        }

        [Fact]
        public void PeriodicMessagesAreSentOnTime()
        {
            Connect();
            NewMsg("1A0", "100", "AA");
            // Discards anything written earlier, so the assert below sees only what the tick sent.
            Received();
            Tick();

            // A count of 1 with the trigger 'Time' shows that the first tick already sent the 100
            // ms entry.
            Assert.Equal(new[] { "1", "Time" }, Row(XmtList, 0).Skip(4));
            TPCANMsg m = Assert.Single(Received());  // due now, the next one a period later
            Assert.Equal(0x1A0u, m.ID);
            Assert.Equal(0xAA, m.DATA[0]);
        }

        [Fact]
        public void SpaceSendsTheSelectedMessageOnce()
        {
            Connect();
            NewMsg("0B0", "0", "01", "02");
            Select(0);
            // Space sends the selected entry once and marks its trigger 'Manual'. Its period of 0
            // means no tick would have sent it.
            XmtKey(Keys.Space);

            Assert.Equal(new[] { "1", "Manual" }, Row(XmtList, 0).Skip(4));
            TPCANMsg m = Assert.Single(Received());
            Assert.Equal(0xB0u, m.ID);
            Assert.Equal(2, m.LEN);
        }

        [Fact]
        public void EditOpensFilledAndAppliesTheChanges()
        {
            Connect();
            NewMsg("120", "0", "01");
            Select(0);
            string shownId = null, shownData = null;
            Answer<TEditMsgDlg>(d =>
            {
                shownId = Get<TextBox>(d, "IdEdit").Text;
                shownData = Get<TextBox>(d, "DataEdit0").Text;
                // 1ABCDE is above 7FF, so the entry becomes an extended frame and is shown with
                // eight hex digits, 001ABCDEh.
                Get<TextBox>(d, "IdEdit").Text = "1ABCDE";
                Get<NumericUpDown>(d, "LenUpDown").Value = 2;
                Get<TextBox>(d, "DataEdit1").Text = "7F";
                Get<TextBox>(d, "PeriodEdit").Text = "250";
                Get<CheckBox>(d, "PausedBox").Checked = true;
                Press(d, "OkButton");
            });
            XmtKey(Keys.Return);

            Assert.Equal("120", shownId);
            Assert.Equal("01", shownData);
            Assert.Equal(new[] { "001ABCDEh", "2", "01 7F", "250" }, Row(XmtList, 0).Take(4));
            // The entry is paused with period 250, so this tick must send nothing.
            Tick();
            Assert.Empty(Received());

            Answer<TEditMsgDlg>(d =>
            {
                // Shrinking the length to 1 drops the second byte, 7F, from the data column.
                Get<NumericUpDown>(d, "LenUpDown").Value = 1;
                Press(d, "OkButton");
            });
            XmtKey(Keys.Return);
            Assert.Equal(new[] { "001ABCDEh", "1", "01" }, Row(XmtList, 0).Take(3));
            NewMsg("1ABCDE", "0", "01");  // the shortened frame is the same entry
            Assert.Equal(1, XmtList.Items.Count);
        }

        [Fact]
        public void DeleteRemovesTheSelectedMessageAndClearAllEmptiesTheList()
        {
            Connect();
            NewMsg("010", "0", "01");
            NewMsg("020", "0", "02");
            Select(0);
            XmtKey(Keys.Delete);
            // Deleting row 0, the 010 entry, leaves only 020.
            Assert.Equal(new[] { "020h" }, XmtList.Items.Cast<ListViewItem>().Select(i => i.Text));

            Click("XmtClearAll_Click");
            // Clearing all brings back the placeholder row, not an empty list.
            Assert.Equal(new[] { "<Empty>" }, XmtList.Items.Cast<ListViewItem>().Select(i => i.Text));
        }

        [Fact]
        public void PausedMessagesAreNotSentPeriodically()
        {
            Connect();
            NewMsg("030", "50", "03");
            Select(0);
            XmtKey(Keys.P);
            Received();
            // Three ticks would send a 50 ms entry that is not paused, yet its count stays 0.
            Tick(3);
            Assert.Empty(Received());
            Assert.Equal("0", Row(XmtList, 0)[4]);

            // The popup opens before its item is clicked, as with a real right-click. The item's
            // click then resumes the entry, and the next tick sends it.
            Click("XmtPopup_Popup");
            Click("XmtMsgPaused_Click");
            Tick();
            Assert.NotEmpty(Received());
        }

        [Fact]
        public void EscapeClearsTheTransmitCounters()
        {
            Connect();
            NewMsg("040", "0", "04");
            Select(0);
            XmtKey(Keys.Space);
            XmtKey(Keys.Space);
            Assert.Equal("2", Row(XmtList, 0)[4]);
            // Escape resets the count from 2 to 0 without removing the entry.
            XmtKey(Keys.Escape);
            Assert.Equal("0", Row(XmtList, 0)[4]);
        }

        [Fact]
        public void ResetClearsListsCountersAndErrors()
        {
            Connect();
            NewMsg("050", "0", "05");
            Select(0);
            XmtKey(Keys.Space);
            // Status frame data 00 00 00 10: bytes 2 and 3 give 0x0010, which is BUSOFF, and the
            // ticks show it.
            Send(0x0FF, TPCANMessageType.PCAN_MESSAGE_STATUS, 0, 0, 0, 0x10);
            Send(0x0AA, TPCANMessageType.PCAN_MESSAGE_STANDARD, 1);
            Tick(5);
            Assert.Equal("BUSOFF", Panel("SbPanelBusStatus"));

            Click("ClientReset_Click");
            Tick(5);

            Assert.Equal("<Empty>", RcvList.Items[0].Text);
            Assert.Equal("0", Row(XmtList, 0)[4]);
            Assert.Equal("", Panel("SbPanelBusStatus"));
            Assert.Equal("Connected to 'USBBUS1' (250 KBit/sec)", Panel("SbPanelInfo"));
            // The driver keeps a channel's status until the channel is uninitialized. So an OK
            // status here means Reset reopened the channel, and the info panel still names USBBUS1
            // at the same rate.
            Assert.Equal(TPCANStatus.PCAN_ERROR_OK, PCANBasic.GetStatus(PCANBasic.PCAN_USBBUS1));
        }

        [Fact]
        public void BusStatusIsPolledAndShown()
        {
            Connect();
            Send(0, TPCANMessageType.PCAN_MESSAGE_STATUS, 0, 0, 0, 0x40);  // QOVERRUN
            Tick(5);
            // Bytes 2 and 3 of the status frame give 0x0040, which is shown as the bus status. The
            // transmit-queue counter stays at 0.
            Assert.Equal("QOVERRUN", Panel("SbPanelBusStatus"));
            Assert.Equal("QXmtFull: 0", Panel("SbPanelQXmtFull"));
            string overruns = Panel("SbPanelOverruns");
            Assert.StartsWith("Overruns: ", overruns);
            Tick(5);  // the polled status keeps reporting it
            Assert.Equal("QOVERRUN", Panel("SbPanelBusStatus"));
            // The status is still set, so five more ticks raise the overrun count by exactly one;
            // for example 'Overruns: 3' becomes 'Overruns: 4'.
            Assert.Equal("Overruns: " + (int.Parse(overruns.Substring(10)) + 1), Panel("SbPanelOverruns"));
        }

        [Fact]
        public void RemoteRequestsAreAnsweredByMatchingDataEntries()
        {
            Connect();
            NewMsg("321", "0", "31", "32");
            NewMsg("322", "0", "01");
            Send(0x321, TPCANMessageType.PCAN_MESSAGE_RTR);
            // The RTR for 321 matches the data entry 321 and is answered with its bytes 31 32.
            // There is no entry for 555, so nothing answers it, and entry 322 stays at count 0.
            Send(0x555, TPCANMessageType.PCAN_MESSAGE_RTR);
            Tick();

            Assert.Equal(new[] { "1", "RTR" }, Row(XmtList, 0).Skip(4));
            Assert.Equal("0", Row(XmtList, 1)[4]);
            TPCANMsg answer = Assert.Single(Received());
            Assert.Equal(0x321u, answer.ID);
            Assert.Equal(new byte[] { 0x31, 0x32 }, answer.DATA.Take(answer.LEN));
        }

        [Fact]
        public void SplitViewMaximizesAListAndRestoresBoth()
        {
            object xmtBox = Get<object>(Form, "XmtPicBox1");
            // A left click on the transmit list's title box maximizes that list by hiding the
            // receive panel. The minus key then restores both panels.
            Call(xmtBox, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.False(Get<Panel>(Form, "RcvPanel").Visible);
            Assert.True(Get<Panel>(Form, "XmtPanel").Visible);

            XmtKey(Keys.Subtract);
            Assert.True(Get<Panel>(Form, "RcvPanel").Visible);

            // The plus key on the receive list maximizes it the other way, hiding the transmit
            // panel.
            Form.OnRcvLVKeyDown(RcvList, new KeyEventArgs(Keys.Add));
            Assert.False(Get<Panel>(Form, "XmtPanel").Visible);

            // Built on its own to check the layout of an embedded picture with a top title strip:
            // from a rectangle at y 30, the picture is expected 22 pixels lower, at 52.
            MyPictureBox box = new MyPictureBox(Get<Panel>(Form, "RcvPanel"), new Rectangle(10, 30, 22, 100), TButtonPosition.bpTop);
            Assert.Equal(new Point(10, 52), box.EmbeddedPicture.Location);  // under its own title strip
        }

        [Fact]
        public void DriverInformationListsApiAndChannelFamilies()
        {
            string[][] rows = null;
            string details = null;
            Answer<TDriverInfoDlg>(d =>
            {
                ListView lv = Get<ListView>(d, "lvDriverInfo");
                rows = Enumerable.Range(0, lv.Items.Count).Select(i => Row(lv, i)).ToArray();
                // Row 3 is the PCAN-USB family. Selecting it fills the details label with the full
                // multi-line version text, while the list row holds only the first line.
                lv.Items[3].Selected = true;
                details = Get<Label>(d, "lbDriverInfo").Text;
                Press(d, "OkButton");
            });
            Click("HelpDriverInfo_Click");

            Assert.Equal(new[] { "PCAN-Basic", "PCAN-ISA", "PCAN-PCI", "PCAN-USB" }, rows.Select(r => r[0]));
            StringBuilder version = new StringBuilder(255);
            PCANBasic.GetValue(PCANBasic.PCAN_USBBUS1, TPCANParameter.PCAN_CHANNEL_VERSION, version, 255);
            Assert.Equal(version.ToString().Split('\n')[0], rows[3][1]);
            Assert.Equal(version.ToString(), details);
        }

        [Fact]
        public void AboutShowsTheVersionAndTheChannel()
        {
            string[] texts = null;
            Answer<TAboutDlg>(d =>
            {
                texts = d.Controls.Cast<Control>().Select(c => c.Text).ToArray();
                Press(d, "OkButton");
            });
            Click("HelpAbout_Click");
            // Before Connect the channel label reads 'Not connected'.
            Assert.Contains("Version " + typeof(MainForm).Assembly.GetName().Version, texts);
            Assert.Contains("Not connected", texts);

            Connect();
            Answer<TAboutDlg>(d =>
            {
                texts = d.Controls.Cast<Control>().Select(c => c.Text).ToArray();
                Press(d, "OkButton");
            });
            // Opened from the toolbar button this time, so both ways of opening the dialog are
            // covered. The label now holds the first line of USBBUS1's version text.
            Toolbar("ButtonAbout");
            StringBuilder version = new StringBuilder(255);
            PCANBasic.GetValue(PCANBasic.PCAN_USBBUS1, TPCANParameter.PCAN_CHANNEL_VERSION, version, 255);
            Assert.Contains(version.ToString().Split('\n')[0], texts);
        }

        [Fact]
        public void ExitReleasesTheChannel()
        {
            Connect();
            Toolbar("ButtonExit");
            uint condition;
            PCANBasic.GetValue(PCANBasic.PCAN_USBBUS1, TPCANParameter.PCAN_CHANNEL_CONDITION, out condition, 4);
            // Available instead of occupied shows that Exit uninitialized the channel in the
            // driver.
            Assert.Equal(PCANBasic.PCAN_CHANNEL_AVAILABLE, condition);
        }

        [Fact]
        public void AddHwDlgShowsWithItsPicture()
        {
            using (AddHwDlg d = new AddHwDlg())
            {
                d.Show();
                // Showing the dialog must load its picture into pictureBox1.
                Assert.NotNull(Get<PictureBox>(d, "pictureBox1").Image);
            }
        }
    }
}
