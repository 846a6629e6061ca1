/*
 * Base fixture for UI tests: each test opens channel Node at Baud, then builds and shows a
 * MainForm and drives it by invoking its handlers by name through reflection, while Node writes
 * frames for the form and reads what it sends. A dialog that a handler opens modally is answered
 * through Answer, which must be queued before the click that opens it, because that click blocks
 * until the dialog closes. Dispose undoes the constructor in reverse order. The assembly attribute
 * runs tests one at a time, since each fixture opens the same Node channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Peak.Can.Basic;
using PcanView;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PcanView.Tests
{
    /// <summary>
    /// A MainForm shown on the stand-in bus, with a second channel that plays the other node. The
    /// program's private handlers are reached by reflection, as its menus, buttons and timer
    /// reach them.
    /// </summary>
    public class MainFormTest : IDisposable
    {
        protected const byte Node = PCANBasic.PCAN_USBBUS1 + 1;  // USBBUS2
        protected const TPCANBaudrate Baud = TPCANBaudrate.PCAN_BAUD_250K;
        protected readonly MainForm Form;

        public MainFormTest()
        {
            // The test fails here, before any window exists, if Node cannot be opened at Baud.
            Assert.Equal(TPCANStatus.PCAN_ERROR_OK, PCANBasic.Initialize(Node, Baud));
            Form = new MainForm();
            Form.Show();
        }

        public virtual void Dispose()
        {
            // The program ends with its window; here the next test goes on, so its timer stops.
            Get<Timer>(Form, "Timer1").Dispose();
            // A test may already have closed the form, so Close runs only while it is alive;
            // Uninitialize comes last to free Node for the next test.
            if (!Form.IsDisposed) Form.Close();
            Form.Dispose();
            PCANBasic.Uninitialize(Node);
        }

        public static T Get<T>(object o, string name)
        {
            // Walks up the base types because GetField with these flags does not return private
            // fields declared in a base class; the first match, from the most derived type, wins.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        public static void Set(object o, string name, object value)
        {
            // Looks only on the runtime type and only at non-public fields; if no field is found,
            // GetField returns null and SetValue throws.
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
        }

        public static void Call(object o, string name, params object[] args)
        {
            // Invoke wraps any exception thrown by the handler in TargetInvocationException.
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        protected void Click(string handler)
        {
            Call(Form, handler, null, EventArgs.Empty);
        }

        protected void Toolbar(string button)
        {
            // The single toolbar handler receives the named ToolBarButton field inside its event
            // args.
            Call(Form, "StandardBar_ButtonClick", null, new ToolBarButtonClickEventArgs(Get<ToolBarButton>(Form, button)));
        }

        /// <summary>
        /// Queues an answer to the next modal dialog of type T; it runs inside the dialog's loop.
        /// </summary>
        public static void Answer<T>(Action<T> answer) where T : Form
        {
            // A WinForms Timer ticks through the UI thread's message loop, so it still fires while
            // ShowDialog runs its modal loop.
            Timer t = new Timer();
            t.Interval = 20;
            t.Tick += (s, e) =>
            {
                // Until a visible modal T appears, each 20 ms tick returns and tries again.
                T f = Application.OpenForms.OfType<T>().LastOrDefault(x => x.Visible && x.Modal);
                if (f == null) return;
                // The timer is stopped before answer runs, so a later tick cannot answer the same
                // dialog twice while answer's button press pumps messages.
                t.Stop();
                t.Dispose();
                answer(f);
            };
            t.Start();
        }

        public static void Press(Form f, string button)
        {
            Get<Button>(f, button).PerformClick();
        }

        protected void Connect(int baudIndex = 2)
        {
            // The answer is queued before the click, because ClientConnect_Click waits until
            // TDeviceSelect closes.
            Answer<TDeviceSelect>(d =>
            {
                Get<ComboBox>(d, "DeviceComboBox").SelectedIndex = 16;  // USBBUS1
                // baudIndex is an item index into BaudComboBox, not a rate.
                Get<ComboBox>(d, "BaudComboBox").SelectedIndex = baudIndex;
                Press(d, "OKButton");
            });
            Click("ClientConnect_Click");
        }

        protected void XmtKey(Keys key)
        {
            Form.OnXmtLVKeyDown(XmtList, new KeyEventArgs(key));
        }

        /// <summary>
        /// Adds a transmit message through the Insert key and TEditMsgDlg.
        /// </summary>
        protected void NewMsg(string id, string period, params string[] data)
        {
            Answer<TEditMsgDlg>(d =>
            {
                Get<TextBox>(d, "IdEdit").Text = id;
                Get<NumericUpDown>(d, "LenUpDown").Value = data.Length;
                for (int i = 0; i < data.Length; i++)
                    Get<TextBox>(d, "DataEdit" + i).Text = data[i];
                Get<TextBox>(d, "PeriodEdit").Text = period;
                Press(d, "OkButton");
            });
            XmtKey(Keys.Insert);
        }

        protected void Select(int row)
        {
            // Exactly one row ends up selected; an out-of-range row leaves none selected.
            foreach (ListViewItem item in XmtList.Items) item.Selected = item.Index == row;
        }

        protected void Tick(int n = 1)
        {
            // Each call runs one tick synchronously, so the test decides how many ticks pass.
            for (int i = 0; i < n; i++) Click("Timer1_Tick");
        }

        protected static void Send(uint id, TPCANMessageType type, params byte[] data)
        {
            TPCANMsg m = new TPCANMsg();
            m.ID = id;
            m.MSGTYPE = type;
            m.LEN = (byte)data.Length;
            // With Send(0x100, type, 1, 2), LEN is 2 and DATA is {1,2,0,0,0,0,0,0}; more than 8
            // bytes makes CopyTo throw.
            m.DATA = new byte[8];
            data.CopyTo(m.DATA, 0);
            Assert.Equal(TPCANStatus.PCAN_ERROR_OK, PCANBasic.Write(Node, ref m));
        }

        protected static List<TPCANMsg> Received()
        {
            List<TPCANMsg> l = new List<TPCANMsg>();
            TPCANMsg m;
            TPCANTimestamp ts;
            while (PCANBasic.Read(Node, out m, out ts) == TPCANStatus.PCAN_ERROR_OK) l.Add(m);
            return l;
        }

        protected ListView RcvList { get { return Get<ListView>(Form, "RcvListView1"); } }
        protected ListView XmtList { get { return Get<ListView>(Form, "XmtListView1"); } }

        protected static string[] Row(ListView lv, int i)
        {
            // Cells come in column order, and the first cell is the item's own text.
            return lv.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
        }

        protected string Panel(string name)
        {
            return Get<Panel>(Form, name).Text;
        }
    }
}
