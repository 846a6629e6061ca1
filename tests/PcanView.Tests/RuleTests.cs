/*
 * Checks the rules that the main form's jobs rest on. These are which edit-dialog inputs are
 * refused, how a frame ID is bounded by its format, and how the transmit and receive lists match,
 * order and count their entries. They also cover how error codes feed the counters and status
 * panels. Dialog answers are registered before the key that opens the dialog, and most tests start
 * from a connected form. The error test writes the overrun counter directly to reach the widths
 * and the limit of its display.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Peak.Can.Basic;
using PcanView;
using Xunit;

namespace PcanView.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: the edit dialog's checks, how the lists file their
    /// entries, and how errors are counted and shown.
    /// </summary>
    public class RuleTests : MainFormTest
    {
        /// <summary>
        /// Types bad text into one field, presses OK and tells whether the dialog stays open on it.
        /// </summary>
        private static bool Rejects(TEditMsgDlg d, string field, string text)
        {
            TextBox box = Get<TextBox>(d, field);
            box.Text = text;
            Press(d, "OkButton");
            // A refusal needs both signs: the dialog still shown and focus on the offending box. A
            // dialog that stays up with focus elsewhere does not count as a refusal.
            return d.Visible && d.ActiveControl == box;
        }

        [Fact]
        public void EditDialogKeepsBadFieldsOpen()
        {
            Connect();
            bool[] stays = null;
            Answer<TEditMsgDlg>(d =>
            {
                stays = new[]
                {
                    Rejects(d, "IdEdit", ""),
                    Rejects(d, "IdEdit", "XY"),
                    Rejects(d, "PeriodEdit", ""),
                    Rejects(d, "PeriodEdit", "12x"),
                    Rejects(d, "DataEdit2", ""),
                    Rejects(d, "DataEdit3", "G1"),
                };
                Press(d, "OkButton");
            });
            XmtKey(Keys.Insert);

            Assert.Equal(new[] { true, true, true, true, true, true }, stays);
            // The resulting entry has ID 000, eight zero bytes and 'Wait', so none of the refused
            // text reached it.
            Assert.Equal(new[] { "000h", "8", "00 00 00 00 00 00 00 00", "Wait" }, Row(XmtList, 0).Take(4));
        }

        [Fact]
        public void EditDialogKeepsIdsWithinTheirFrameFormat()
        {
            Connect();
            NewMsg("800", "0");          // above 7FF: an extended frame
            NewMsg("2ABCDEF0", "0");     // above 29 bits: cut to 1FFFFFFF
            // Ticking Extended on an empty ID and back shows that unticking needs no ID. Then ABC,
            // which is 2748 and above 7FF's 2047, is cut to 7FF when Extended is unticked.
            Answer<TEditMsgDlg>(d =>
            {
                CheckBox extended = Get<CheckBox>(d, "ExtendedBox");
                Get<TextBox>(d, "IdEdit").Text = "";
                Call(extended, "OnClick", EventArgs.Empty);
                Call(extended, "OnClick", EventArgs.Empty);  // to standard with no ID to cut
                Get<TextBox>(d, "IdEdit").Text = "ABC";
                Call(extended, "OnClick", EventArgs.Empty);  // back to standard
                Get<TextBox>(d, "PeriodEdit").Text = "0";
                Press(d, "OkButton");
            });
            XmtKey(Keys.Insert);

            // The edited entry, now 7FF, sorts ahead of the two extended ones. 2ABCDEF0 was cut to
            // 1FFFFFFF, the largest 29-bit ID.
            Assert.Equal(new[] { "7FFh", "00000800h", "1FFFFFFFh" }, XmtList.Items.Cast<ListViewItem>().Select(i => i.Text));
        }

        [Fact]
        public void RemoteRequestCarriesNoData()
        {
            Connect();
            Answer<TEditMsgDlg>(d =>
            {
                Get<TextBox>(d, "IdEdit").Text = "77";
                Get<NumericUpDown>(d, "LenUpDown").Value = 2;
                Get<TextBox>(d, "DataEdit0").Text = "11";
                Get<TextBox>(d, "DataEdit1").Text = "22";
                Get<CheckBox>(d, "RTRBox").Checked = true;
                Get<TextBox>(d, "PeriodEdit").Text = "0";
                Press(d, "OkButton");
            });
            XmtKey(Keys.Insert);
            Select(0);
            XmtKey(Keys.Space);

            // The RTR entry keeps length 2 but shows zero bytes in place of 11 22.
            Assert.Equal("00 00", Row(XmtList, 0)[2]);
            TPCANMsg m = Assert.Single(Received());
            Assert.Equal(TPCANMessageType.PCAN_MESSAGE_RTR, m.MSGTYPE);
            // The sent request also carries eight zero data bytes.
            Assert.Equal(new byte[8], m.DATA);
        }

        [Fact]
        public void TransmitListReusesEqualEntriesAndAddsDifferentData()
        {
            Connect();
            NewMsg("100", "0", "01");
            // The same ID and data with a new period reuse the entry, which takes the period 500.
            NewMsg("100", "500", "01");
            Assert.Equal(1, XmtList.Items.Count);
            Assert.Equal("500", Row(XmtList, 0)[3]);

            NewMsg("100", "0", "02");
            NewMsg("050", "0", "03");
            // Row 2 is the entry 100 with data 02: rows sort by ID, and the two ID 100 entries
            // keep 01 ahead of 02.
            Select(2);
            XmtKey(Keys.Space);
            Assert.Equal(new[] { "03", "01", "02" }, XmtList.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text));
            Assert.Equal("0", Row(XmtList, 0)[4]);
            // Only the entry that was sent counts; the entry 050 in row 0 stays at 0.
            Assert.Equal("1", Row(XmtList, 2)[4]);
        }

        [Fact]
        public void ReceiveListKeepsFrameTypesOfOneIdApartInIdOrder()
        {
            Connect();
            Send(0x123, TPCANMessageType.PCAN_MESSAGE_STANDARD, 1);
            Send(0x200, TPCANMessageType.PCAN_MESSAGE_STANDARD, 2);
            Send(0x123, TPCANMessageType.PCAN_MESSAGE_RTR);
            Send(0x123, TPCANMessageType.PCAN_MESSAGE_EXTENDED, 3);
            Tick();
            Send(0x123, TPCANMessageType.PCAN_MESSAGE_EXTENDED, 4);
            Send(0x123, TPCANMessageType.PCAN_MESSAGE_STANDARD, 5);
            Tick();

            // Each row is joined as ID, length, data and the columns after the period. The period
            // column is skipped because it depends on timing.
            string[] rows = Enumerable.Range(0, RcvList.Items.Count).Select(i => string.Join("|", Row(RcvList, i).Take(3).Concat(Row(RcvList, i).Skip(4)))).ToArray();
            // ID 123 yields three rows: standard data with count 2 and the latest byte 05, RTR
            // with length 0 and no data, and extended 00000123h with count 2. All three precede
            // 200h, so rows sort by ID and then by frame type.
            Assert.Equal(new[] { "123h|1|05|2|0|0", "123h|0||0|0|1", "00000123h|1|04|2|0|0", "200h|1|02|1|0|0" }, rows);
        }

        [Fact]
        public void ErrorCountersIgnoreAnEmptyQueueAndOverflow()
        {
            // An empty receive queue is not an error: nothing is counted and no bus status is
            // shown.
            Form.RegisterErrors(TPCANStatus.PCAN_ERROR_QRCVEMPTY);
            Form.DisplayErrors();
            Assert.Equal("Overruns: 0", Panel("SbPanelOverruns"));
            Assert.Equal("", Panel("SbPanelBusStatus"));

            // Combined codes are split apart: QXMTFULL adds to its counter, and BUSHEAVY names the
            // bus status.
            Form.RegisterErrors(TPCANStatus.PCAN_ERROR_QXMTFULL | TPCANStatus.PCAN_ERROR_BUSHEAVY);
            Form.DisplayErrors();
            Assert.Equal("QXmtFull: 1", Panel("SbPanelQXmtFull"));
            Assert.Equal("BUSHEAVY", Panel("SbPanelBusStatus"));

            int infoWidth = Get<Panel>(Form, "SbPanelInfo").Width;
            // From 99999, one more overrun gives 100000. That text is too wide for its panel,
            // which widens itself, while the info panel keeps its width.
            Set(Form, "m_nOverruns", 99999);
            Form.RegisterErrors(TPCANStatus.PCAN_ERROR_OVERRUN);
            Form.DisplayErrors();
            Get<Panel>(Form, "SbPanelOverruns").Refresh();  // a text too wide widens its own panel
            Assert.Equal(infoWidth, Get<Panel>(Form, "SbPanelInfo").Width);
            Assert.True(Get<Panel>(Form, "SbPanelOverruns").Width > 100);

            // From 999999, one more overrun reaches a million, and the panel shows OFLOW instead
            // of the number.
            Set(Form, "m_nOverruns", 999999);
            Form.RegisterErrors(TPCANStatus.PCAN_ERROR_OVERRUN);
            Form.DisplayErrors();
            Assert.Equal("Overruns: OFLOW", Panel("SbPanelOverruns"));
        }
    }
}
