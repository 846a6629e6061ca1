#region Using Directives
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Peak.Can.Basic;
using AdvancedControls;
#endregion

namespace PcanView
{
    /// <summary>
    /// Implements a container of <see cref="PcanView.TMsg">TMsg</see> objects 
    /// visualized in a <see cref="AdvancedControls.MyListView">ListView</see>
    /// </summary>
    internal class TMsgList
    {
        protected byte m_hClient;
        protected bool m_fEmpty;
        protected bool m_fRowsChanged;
        /// <summary>
        /// A reference to the <see cref="AdvancedControls.MyListView">ListView</see> UI
        /// </summary>
        public MyListView m_View;
        /// <summary>
        /// A <see cref="System.Collections.ArrayList">ArrayList</see> container of 
        /// the messages displayed in the list
        /// </summary>
        public ArrayList m_Row2Msg;

        /// <summary>
        /// Sets the line height in pixels
        /// </summary>
        /// <param name="Value">
        /// Height of the line expressed in pixels</param>
        private void SetLineHeight(int Value)
        {
            // Entry i holds the pixel height of i lines, for i from 1 to 100, and entry 0 stays 0.
            // With a line height of 17, entry 3 is 51.
            for (int i = 1; i < 101; ++i)
            {
                m_Lines2Pixels[i] = Value * i;
            }
        }

        /// <summary>
        /// Gets the selected <see cref="PcanView.TMsg">message</see>
        /// </summary>
        /// <returns>
        /// The selected message instance, a null object if no message is selected</returns>
        private TMsg GetSelectedMsg()
        {
            int i;
            bool fSelected = false;
            // While the list is empty, the only row is the "<Empty>" placeholder, which has no
            // message behind it.
            if (m_fEmpty) return null;

            // Scanning every row first guards SelectedIndices[0], which would throw when nothing
            // is selected.
            for (i = 0; i < m_View.Items.Count; i++)
                fSelected |= m_View.Items[i].Selected;
            if (!fSelected) return null;

            // View row indices are used directly as indices into m_Row2Msg, which relies on the
            // view order matching the list order.
            int Index = m_View.SelectedIndices[0];
            if (Index >= 0)
                return (TMsg)m_Row2Msg[Index];
            else
                return null;
        }

        /// <summary>
        /// Gets the number of messages in the ListView
        /// </summary>
        /// <returns>
        /// An integer value representing the number of messages stored</returns>
        private int GetCount()
        {
            return m_Row2Msg.Count;
        }

        /// <summary>
        /// Sets a new hardware Handler for the messages in the list
        /// </summary>
        /// <param name="hNet">
        /// The new Hardware Handle</param>
        private void SetNetHandle(byte hNet)
        {
            for (int i = 0; i < m_Row2Msg.Count; i++)
            {
                ((TMsg)m_Row2Msg[i]).m_MyBus = hNet;
            }
        }

        /// <summary>
        /// Implements necessary operations after Adding a message to the container
        /// </summary>
        /// <param name="Msg">
        /// The <see cref="PcanView.TMsg">message</see> just Added</param>
        protected virtual void OnAdd(TMsg Msg) { }

        /// <summary>
        /// Implements necessary operations after Removing a message from the container
        /// </summary>
        /// <param name="Msg">
        /// The <see cref="PcanView.TMsg">message</see> just Removed</param>
        protected virtual void OnDelete(TMsg Msg) { }

        protected int[] m_Lines2Pixels = new int[101];

        public TMsgList(byte hClient, MyListView vw)
        {
            m_hClient = hClient;
            m_View = vw;
            // The handler is bound through a virtual method, so the override in a derived list is
            // the one that runs.
            m_View.MouseDown += new MouseEventHandler(this.OnMouseDown);
            m_Row2Msg = new ArrayList();
            m_fEmpty = true;
        }

        /// <summary>
        /// Reset the internal indexes of the messages 
        /// </summary>
        public virtual void Clear()
        {
            // The view is emptied before UpdateLines, so UpdateListView finds no rows and adds the
            // "<Empty>" placeholder.
            m_fEmpty = true;
            m_View.Items.Clear();
            m_Row2Msg.Clear();
            m_fRowsChanged = true;
            UpdateLines();
        }

        /// <summary>
        /// Deletes the selected message
        /// </summary>
        public void DeleteSelectedMsg()
        {
            TMsg Msg;

            Msg = GetSelectedMsg();
            if (Msg == null) return;

            // The order matters. The hash entry is found through the message id, and the view row
            // is removed by m_nRow before RemoveViewLine renumbers the rows.
            OnDelete(Msg);
            m_View.Items.RemoveAt(Msg.m_nRow);
            RemoveViewLine(Msg);
        }

        /// <summary>
        /// Updates Lines
        /// </summary>
        public void UpdateLines()
        {
            if (!m_fRowsChanged) return;

            // Row numbers are rebuilt from list position, so after any insert or removal m_nRow
            // equals the index in m_Row2Msg before the view is refreshed.
            if (!m_fEmpty)
            {
                for (int i = 0; i < m_Row2Msg.Count; i++)
                {
                    TMsg Msg = (TMsg)m_Row2Msg[i];
                    Msg.m_nRow = i;
                };
            }
            UpdateListView();
            m_fRowsChanged = false;
        }

        /// <summary>
        /// Adds a message to the container and updates right its position
        /// </summary>
        /// <param name="msg">
        /// The message to add</param>
        public void InsertViewLine(TMsg msg)
        {
            // Keeps m_Row2Msg sorted by ascending id. A new message goes in front of the first
            // entry with a larger id, so a message whose id already exists lands after those
            // entries.
            for (int i = 0; i < m_Row2Msg.Count; i++)
            {
                TMsg SMsg = (TMsg)m_Row2Msg[i];
                if (SMsg.m_CanMsg.dwID > msg.m_CanMsg.dwID)
                {
                    m_Row2Msg.Insert(i, msg);
                    m_fEmpty = false;
                    m_fRowsChanged = true;
                    UpdateLines();
                    return;
                }
            }
            m_Row2Msg.Add(msg);
            m_fEmpty = false;
            m_fRowsChanged = true;
            UpdateLines();
        }

        /// <summary>
        /// Remove a message from the container and updates positions
        /// </summary>
        /// <param name="msg">
        /// The message to remove</param>
        public void RemoveViewLine(TMsg msg)
        {
            m_Row2Msg.Remove(msg);
            // m_fEmpty follows the list count. Removing a message that is not in the list leaves
            // the list unchanged but still renumbers the rows and refreshes the view.
            m_fEmpty = m_Row2Msg.Count == 0;
            m_fRowsChanged = true;
            UpdateLines();
        }

        /// <summary>
        /// Provides a convenient mechanism for updating an message in the container
        /// without having to remove and insert the same
        /// </summary>
        /// <param name="OldMsgId">
        /// Old Id of the message</param>
        /// <param name="NewMsgId">
        /// New Id of the message</param>
        public void UpdateViewLine(uint OldMsgId, uint NewMsgId)
        {
            // Changes the id in place without re-sorting the list, and only for the first entry
            // with OldMsgId. If none matches, nothing happens.
            for (int i = 0; i < m_Row2Msg.Count; i++)
            {
                TMsg SMsg = (TMsg)m_Row2Msg[i];
                if (SMsg.m_CanMsg.dwID == OldMsgId)
                {
                    SMsg.m_CanMsg.dwID = NewMsgId;
                    m_fRowsChanged = true;
                    UpdateLines();
                    return;
                }
            }
        }

        /// <summary>
        /// Provides a modulus function
        /// </summary>
        /// <param name="X">
        /// X value</param>
        /// <param name="Y">
        /// Y value</param>
        /// <returns>
        /// Modulus between X and Y</returns>
        public uint MOD(uint X, uint Y)
        {
            // Integer division truncates, so this equals X % Y. For example, MOD(5000, 2047) =
            // 5000 - 2 * 2047 = 906. A Y of zero throws DivideByZeroException.
            return X - ((X / Y) * Y);
        }

        /// <summary>
        /// Virtual handler function of mouse down event. Performs selection of the appropriate
        /// message when clicking on the ListView.
        /// </summary>
        /// <param name="sender">
        /// Sender of the event</param>
        /// <param name="e">
        /// <see cref="System.Windows.Forms.MouseEventArgs">MouseEventArgs</see> describing
        /// the parameters of the event (mouse buttons, position)</param>
        public virtual void OnMouseDown(object sender, MouseEventArgs e) { }

        /// <summary>
        /// Update a ListView after messages status has been changed
        /// </summary>
        public virtual void UpdateListView() { }

        /// <summary>
        /// Sets a new hardware Handler for the messages in the list
        /// </summary>
        public byte NetHandle
        {
            set { this.SetNetHandle(value); }
        }

        /// <summary>
        /// Gets the number of messages in the ListView
        /// </summary>
        public int Count
        {
            get { return this.GetCount(); }
        }

        /// <summary>
        /// Gets a boolean value telling if the ListView is empty
        /// </summary>
        public bool IsEmpty
        {
            get { return m_fEmpty; }
        }

        /// <summary>
        /// Sets a new line height in pixels
        /// </summary>
        public int LineHeight
        {
            set { this.SetLineHeight(value); }
        }

        /// <summary>
        /// Gets the selected <see cref="PcanView.TMsg">message</see>
        /// </summary>
        /// <returns>The selected message instance, a null object if no message is selected</returns>
        public TMsg SelectedMsg
        {
            get { return this.GetSelectedMsg(); }
        }

    }


    /// <summary>
    /// Implements a list of all received messages by ID identified by hexadecimal message ID
    /// </summary>
    internal class TRcvMsgList : TMsgList
    {
        /// <summary>
        /// Only the hash entry is dropped here; DeleteSelectedMsg removes the view row and the list
        /// entry afterwards.
        /// </summary>
        protected override void OnDelete(TMsg Msg)
        {
            this.RemoveHashedHexMsg((TRcvMsg)Msg);
        }

        private ArrayList[] m_HashedHexMsgs = new ArrayList[Constants.HASH_TABLE_SIZE];

        public TRcvMsgList(byte hClient, MyListView vw)
            : base(hClient, vw)
        {
            for (int i = 0; i < Constants.HASH_TABLE_SIZE; i++)
                m_HashedHexMsgs[i] = null;
        }

        /// <summary>
        /// Remove all array entries of all messages sorted by hashing identifiers.
        /// </summary>
        public void RemoveHashedMsgs()
        {
            // The buckets are emptied and reset to null, while m_Row2Msg and the view are left as
            // they are.
            for (int i = 0; i < Constants.HASH_TABLE_SIZE; i++)
                if (m_HashedHexMsgs[i] != null)
                {
                    m_HashedHexMsgs[i].Clear();
                    m_HashedHexMsgs[i] = null;
                };
        }

        /// <summary>
        /// Returns the first message of this CAN-ID if this exists
        /// </summary>
        /// <param name="id">
        /// The ID of the CAN-Message</param>
        /// <returns>
        /// The instance of the first message with this ID, nil if not exist.</returns>
        public TRcvMsg GetHashedHexMsg(uint id, TPCANMessageType type)
        {
            // Buckets are chosen by id modulo 2047, so different ids can share a bucket. For
            // example, id 5000 lands in bucket 906 (5000 - 2 * 2047). A hit needs both the exact
            // id and the same message type, so standard, extended and remote frames with one
            // numeric id are kept as separate entries.
            uint ID = MOD(id, Constants.HASH_TABLE_SIZE);

            if (m_HashedHexMsgs[ID] == null) return null;

            ArrayList HashList = m_HashedHexMsgs[ID];
            for (int i = 0; i < HashList.Count; i++)
            {
                TRcvMsg Msg = (TRcvMsg)HashList[i];
                if ((Msg.m_CanMsg.dwID == id) && (Msg.m_CanMsg.bMsgType == type))
                    return Msg;
            };

            return null;
        }

        /// <summary>
        /// Add a received message
        /// to the list of all received messages
        /// identified by hexadecimal message ID
        /// </summary>
        /// <param name="msg">
        /// Message to add to the list of received messages</param>
        public void AddHashedHexMsg(TRcvMsg msg)
        {
            uint i = MOD(msg.m_CanMsg.dwID, Constants.HASH_TABLE_SIZE);

            // Buckets are created on first use and stay null until then. Each bucket holds TRcvMsg
            // entries directly.
            if (m_HashedHexMsgs[i] == null) m_HashedHexMsgs[i] = new ArrayList();
            m_HashedHexMsgs[i].Add(msg);
        }

        /// <summary>
        /// Removes a received message
        /// from the list of all received messages
        /// identified by hexadecimal message ID
        /// </summary>
        /// <param name="msg">
        /// Received message to remove from the list
        /// </param>
        public void RemoveHashedHexMsg(TRcvMsg msg)
        {
            uint i = MOD(msg.m_CanMsg.dwID, Constants.HASH_TABLE_SIZE);
            // The message must have been added before, because a bucket that was never created is
            // null here.
            m_HashedHexMsgs[i].Remove(msg);
        }

        /// <summary>
        /// Update the appropriate message when a fresh incoming message has been received
        /// or Add a new message if it is not yet received
        /// </summary>
        /// <param name="msg">
        /// Source of information, last received message</param>
        /// <param name="time">
        /// Internal time of the Hardware when the message was received</param>
        /// <returns>
        /// The message instance updated.</returns>
        public TRcvMsg UpdateMsg(ref TCustomCANMsg Msg, byte hBus, TPCANTimestamp time)
        {
            UInt32 msgId = Msg.dwID;

            // Status messages never become list entries; null is returned instead.
            if ((Msg.bMsgType & TPCANMessageType.PCAN_MESSAGE_STATUS) != 0) return null;

            bool fNewLen = false;

            TRcvMsg rcvMsg = GetHashedHexMsg(msgId, Msg.bMsgType);
            if (rcvMsg == null)
            {
                rcvMsg = new TRcvMsg(Msg, hBus);
                AddHashedHexMsg(rcvMsg);
                InsertViewLine(rcvMsg);
            }
            else
            {
                // Change is measured against the previous frame of this entry: either the data
                // differs or the remote bit flipped. A length change is tracked separately because
                // it also needs the length column redrawn.
                rcvMsg.m_fChanged = ((Msg.Data64 != rcvMsg.m_CanMsg.Data64) ||
                    ((Msg.bMsgType & TPCANMessageType.PCAN_MESSAGE_RTR) !=
                    (rcvMsg.m_CanMsg.bMsgType & TPCANMessageType.PCAN_MESSAGE_RTR)));
                fNewLen = (Msg.bLen != rcvMsg.m_CanMsg.bLen);
                // Complete data array is overwritten, message received may have a different length
                rcvMsg.m_CanMsg = Msg;

            }

            if (rcvMsg != null)
            {
                // Data frames and remote requests keep separate counters and periods, which are
                // shown in columns 3-4 and 5-6.
                if ((Msg.bMsgType & TPCANMessageType.PCAN_MESSAGE_RTR) == 0)
                {
                    rcvMsg.m_dwEventCount += 1;
                    // A last time of 0 means there was no earlier frame, so the first reception
                    // sets no period. For example, with the last frame at 1000 ms and this one at
                    // 1250 ms, the period is 250. A timestamp of exactly 0 is also read as never
                    // seen.
                    if (rcvMsg.m_dwLastEvent != 0)
                        rcvMsg.m_dwEventPeriod = time.millis - rcvMsg.m_dwLastEvent;
                    rcvMsg.m_dwLastEvent = time.millis;
                }
                else
                {
                    rcvMsg.m_dwRTREventCount += 1;
                    if (rcvMsg.m_dwRTRLastEvent != 0)
                        rcvMsg.m_dwRTRPeriod = time.millis - rcvMsg.m_dwRTRLastEvent;
                    rcvMsg.m_dwRTRLastEvent = time.millis;
                };

                if (rcvMsg.m_fChanged || fNewLen)
                {
                    // The start column picks how much of the row is redrawn: 1 redraws from the
                    // length on, 2 from the data on, and 3 only the period and counts.
                    if (fNewLen)
                        UpdateListViewItem(1, rcvMsg.m_nRow);
                    else
                        UpdateListViewItem(2, rcvMsg.m_nRow);
                }
                else
                {
                    UpdateListViewItem(3, rcvMsg.m_nRow);
                };
            }
            return rcvMsg;
        }

        /// <summary>
        /// Reset the indices and entries of all received messages.
        /// </summary>
        public override void Clear()
        {
            // The hash buckets are emptied before the base clear, which empties the view and puts
            // back the "<Empty>" placeholder.
            for (int i = 0; i < Constants.HASH_TABLE_SIZE; i++)
            {
                ArrayList Hashlist = m_HashedHexMsgs[i];
                if (Hashlist != null)
                {
                    Hashlist.Clear();
                    m_HashedHexMsgs[i] = null;
                };
            };
            base.Clear();
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            // A click moves keyboard focus to the list.
            m_View.Focus();
        }

        /// <summary>
        /// Update a single line of the given message
        /// </summary>
        /// <param name="AColFrom">
        /// Column from which the Update starts</param>
        /// <param name="ALineNo">
        /// Index of the line</param>
        public void UpdateListViewItem(int AColFrom, int ALineNo)
        {
            int i;
            TRcvMsg SMsg;
            string s;

            SMsg = null;
            // The row is found through m_nRow rather than by list index. If no message claims the
            // row, nothing is redrawn.
            for (i = 0; i < m_Row2Msg.Count; i++)
                if (((TRcvMsg)m_Row2Msg[i]).m_nRow == ALineNo)
                {
                    SMsg = (TRcvMsg)m_Row2Msg[i];
                    break;
                }

            if (SMsg == null)
                return;

            for (i = AColFrom; i < m_View.Columns.Count; i++)
            {
                // Only subitems the row already has are written; rows built in UpdateListView hold
                // every column, the remote-request ones included.
                if (i < m_View.Items[ALineNo].SubItems.Count)
                {
                    s = m_View.Items[ALineNo].SubItems[i].Text;
                    switch (i)
                    {
                        case 1:
                            s = SMsg.m_CanMsg.bLen.ToString();
                            break;
                        case 2:
                            SMsg.DataToHex(out s);
                            break;
                        case 3:
                            s = SMsg.m_dwEventPeriod.ToString();
                            break;
                        case 4:
                            s = SMsg.m_dwEventCount.ToString();
                            break;
                        case 5:
                            s = SMsg.m_dwRTRPeriod.ToString();
                            break;
                        case 6:
                            s = SMsg.m_dwRTREventCount.ToString();
                            break;
                    };

                    m_View.Items[ALineNo].SubItems[i].Text = s;
                }
            }
        }

        /// <summary>
        /// Update a listview after messages have been received
        /// </summary>
        public override void UpdateListView()
        {
            int i, j;
            string s;
            TRcvMsg Msg;
            ListViewItem lstViewItem;

            if (m_fEmpty)
            {
                // The placeholder is added only to an empty view, so repeated calls while empty do
                // not stack "<Empty>" rows.
                if (m_View.Items.Count > 0) return;

                lstViewItem = new ListViewItem();
                lstViewItem.Text = "<Empty>";
                lstViewItem = m_View.Items.Add(lstViewItem);
                return;
            }

            for (i = 0; i < m_Row2Msg.Count; i++)
            {
                Msg = (TRcvMsg)m_Row2Msg[i];
                bool fNew = false;
                if (i < m_View.Items.Count)
                {
                    for (j = 0; j < m_View.Items.Count; j++)
                    {
                        if (m_View.Items[j].Text == "<Empty>")
                        {
                            m_View.Items.RemoveAt(j);
                        }
                        else
                        {
                            // Rows are matched by the message they were made for, so frames of one
                            // id but another type keep their own rows. When a message's row differs
                            // from its list position, the row found in the view wins.
                            fNew = (m_View.Items[j].Tag == Msg);
                            if (fNew)
                            {
                                if (j != i)
                                    Msg.m_nRow = j;
                                UpdateListViewItem(1, j);
                                break;
                            }
                        }
                    }
                }
                if (!fNew)
                {
                    lstViewItem = new ListViewItem();

                    // Standard ids fit in three hex digits (at most 7FFh), while extended ids are
                    // padded to eight, for example 18FEF100h.
                    if ((Msg.m_CanMsg.bMsgType & TPCANMessageType.PCAN_MESSAGE_EXTENDED)!=0)
                        lstViewItem.Text = String.Format("{0}h", Msg.m_CanMsg.dwID.ToString("X8"));
                    else
                        lstViewItem.Text = String.Format("{0}h", Msg.m_CanMsg.dwID.ToString("X3"));
                    lstViewItem.Tag = Msg;
                    lstViewItem.SubItems.Add(Msg.m_CanMsg.bLen.ToString());
                    Msg.DataToHex(out s);
                    lstViewItem.SubItems.Add(s);

                    lstViewItem.SubItems.Add(Msg.m_dwEventPeriod.ToString());
                    lstViewItem.SubItems.Add(Msg.m_dwEventCount.ToString());
                    lstViewItem.SubItems.Add(Msg.m_dwRTRPeriod.ToString());
                    lstViewItem.SubItems.Add(Msg.m_dwRTREventCount.ToString());

                    // A missing row is inserted at the list position, as in the transmit list.
                    if (i < m_View.Items.Count)
                        lstViewItem = m_View.Items.Insert(i, lstViewItem);
                    else
                        lstViewItem = m_View.Items.Add(lstViewItem);
                    Msg.m_nRow = lstViewItem.Index;
                }
            }
        }
    }

    /// <summary>
    /// Implements a list of of all Hashes from transmitted messages
    /// sorted by hexadecimal message ID (Standard or Extended)
    /// </summary>
    class TIdMsgList : ArrayList
    {
        /// <summary>
        /// Groups all transmit messages that share one exact id. A bucket of TXmtMsgList holds one
        /// such group for each distinct id that falls into it.
        /// </summary>
        private uint m_dwID;

        public TIdMsgList(uint id)
        {
            m_dwID = id;
        }

        /// <summary>
        /// Clear all event-Counters for all messages in the list
        /// </summary>
        public void ResetEventCounters()
        {
            for (int i = 0; i < this.Count; i++)
                ((TXmtMsg)this[i]).m_dwEventCount = 0;
        }

        public uint ID
        {
            get { return m_dwID; }
        }
    }

    /// <summary>
    /// Implements a list of all transmit messages to be transmited or done
    /// </summary>
    class TXmtMsgList : TMsgList
    {
        /// <summary>
        /// Each bucket holds TIdMsgList groups rather than messages, so several transmit entries
        /// with the same id can coexist, differing in length, type or data.
        /// </summary>
        private ArrayList[] m_HashedMsgs = new ArrayList[Constants.HASH_TABLE_SIZE];
        private bool m_fIgnoreRTRLength;

        public TXmtMsgList(byte hClient, MyListView vw)
            : base(hClient, vw)
        {
            m_fIgnoreRTRLength = false;

            for (int i = 0; i < Constants.HASH_TABLE_SIZE; i++)
                m_HashedMsgs[i] = null;

            m_View.ItemCheckAdvanced += new MyItemEventHandler(this.OnItemCheck);
        }

        protected override void OnDelete(TMsg Msg)
        {
            this.RemoveHashedMsg((TXmtMsg)Msg);
        }

        protected void OnItemCheck(object sender,
            ItemCheckEventArgs e)
        {
        }

        /// <summary>
        /// Returns he first of all messages with the same ID if they exist
        /// </summary>
        /// <param name="id">
        /// The ID of the CAN-Message</param>
        /// <returns>
        /// The instance of the first message with this ID, null if not exist.</returns>
        public TIdMsgList GetHashedMsgs(uint id)
        {
            uint i = MOD(id, Constants.HASH_TABLE_SIZE);

            if (m_HashedMsgs[i] != null)
            {
                ArrayList HashList = m_HashedMsgs[i];
                for (int j = 0; j < HashList.Count; j++)
                {
                    if (((TIdMsgList)HashList[j]).ID == id)
                        return (TIdMsgList)HashList[j];
                }
            };
            return null;
        }

        /// <summary>
        /// Add a message
        /// to the list of all transmit messages
        /// identified by the probability of having the same ID</summary>
        /// <param name="msg">
        /// Message to add to the list of transmit messages</param>
        public void AddHashedMsg(TXmtMsg msg)
        {
            uint msgId = msg.m_CanMsg.dwID;
            uint i = MOD(msgId, Constants.HASH_TABLE_SIZE);
            ArrayList HashList = m_HashedMsgs[i];
            if (HashList == null)
            {
                HashList = new ArrayList();
                m_HashedMsgs[i] = HashList;
            }
            else
                for (int j = 0; j < HashList.Count; j++)
                {
                    if (((TIdMsgList)HashList[j]).ID == msgId)
                    {
                        ((TIdMsgList)HashList[j]).Add(msg);
                        return;
                    }
                };

            TIdMsgList IdList = new TIdMsgList(msgId);
            IdList.Add(msg);
            HashList.Add(IdList);
        }

        /// <summary>
        /// Removes a transmit message
        /// from the list of all transmit messages
        /// identified by hexadecimal message ID
        /// </summary>
        /// <param name="msg">
        /// Transmit message to remove from the list
        /// </param>
        public void RemoveHashedMsg(TXmtMsg msg)
        {
            uint i = MOD(msg.m_CanMsg.dwID, Constants.HASH_TABLE_SIZE);

            ArrayList HashList = m_HashedMsgs[i];
            // A missing bucket means there is nothing to remove. The id group is kept even when it
            // becomes empty, so GetHashedMsgs can return a group with no entries.
            if (HashList == null) return;
            for (int j = 0; j < HashList.Count; j++)
            {
                if (((TIdMsgList)HashList[j]).ID == msg.m_CanMsg.dwID)
                {
                    ((TIdMsgList)HashList[j]).Remove(msg);
                }
            }
        }

        /// <summary>
        /// Updates a transmit message or adds it if it does not exist yet
        /// </summary>
        /// <param name="Msg">
        /// The CAN message to update or add</param>
        /// <param name="hXmtBus">
        /// Client Handle where this CAN message will be sent</param>
        /// <param name="dwSendPeriod">
        /// The Period that uses the Client software to send Repeteadly 
        /// this message, it is ommitted if just require to activate an entry</param>
        /// <returns>
        /// The transmit message instance updated.</returns>
        public TXmtMsg UpdateMsg(ref TCustomCANMsg Msg,
            byte hXmtBus, uint dwSendPeriod)
        {
            UInt32 msgId = Msg.dwID;

            // Status messages never become transmit entries; null is returned instead.
            if ((Msg.bMsgType & TPCANMessageType.PCAN_MESSAGE_STATUS) != 0) return null;

            TXmtMsg xmtMsg = null;
            TIdMsgList IdList = GetHashedMsgs(msgId);
            if (IdList != null)
            {
                for (int i = 0; i < IdList.Count; i++)
                {
                    TXmtMsg SMsg = (TXmtMsg)IdList[i];
                    // An entry is reused only if its length and type match. For remote frames the
                    // data is ignored; for data frames the data must match too, otherwise a new
                    // entry with the same id is created.
                    if ((SMsg.m_CanMsg.bLen == Msg.bLen) &&
                        (SMsg.m_bXmtMsgType == Msg.bMsgType))
                        if ((Msg.bMsgType & TPCANMessageType.PCAN_MESSAGE_RTR) != 0)
                        {
                            xmtMsg = SMsg;
                            break;
                        }
                        else
                            if (SMsg.m_CanMsg.Data64 == Msg.Data64)
                            {
                                xmtMsg = SMsg;
                                break;
                            }
                };
            };

            if (xmtMsg == null)
            {
                // The bus handle, type and data are set before the entry is hashed and inserted,
                // because both steps use its id and type and the insert redraws the row.
                xmtMsg = new TXmtMsg(hXmtBus);
                xmtMsg.SetXmtData(0, Msg.bMsgType);
                xmtMsg.m_CanMsg = Msg;
                xmtMsg.m_dwSendPeriod = dwSendPeriod;
                AddHashedMsg(xmtMsg);
                InsertViewLine(xmtMsg);
            }
            else
            {
                xmtMsg.m_fChanged = ((Msg.Data64 != xmtMsg.m_CanMsg.Data64) ||
                        (Msg.bLen != xmtMsg.m_CanMsg.bLen));
                xmtMsg.m_CanMsg = Msg;
                xmtMsg.m_dwSendPeriod = dwSendPeriod;
            };

            // A period of 0 means the entry is sent only by hand or on request, and the period
            // column shows "Wait".
            if (xmtMsg.m_dwSendPeriod == 0)
                xmtMsg.m_SendReason = TSendReason.srManual;
            if (xmtMsg.m_fChanged)
                UpdateListViewItem(2, xmtMsg.m_nRow);
            else
                UpdateListViewItem(3, xmtMsg.m_nRow);

            return xmtMsg;
        }


        /// <summary>
        /// Updates a single transmit message of this client or adds it, is overloaded
        /// </summary>
        /// <param name="Msg">
        /// The CAN message to update or add</param>
        /// <param name="dwSendPeriod">
        /// The Period that uses the Client software to send Repeteadly 
        /// this message, it is ommitted if just require to activate an entry</param>
        /// <returns>
        /// The transmit message instance updated.</returns>
        public TXmtMsg UpdateMsg(ref TCustomCANMsg Msg, uint dwSendPeriod)
        {
            UInt32 msgId = Msg.dwID;

            // Status messages never become transmit entries; null is returned instead.
            if ((Msg.bMsgType & TPCANMessageType.PCAN_MESSAGE_STATUS) != 0) return null;

            TXmtMsg xmtMsg = null;
            TIdMsgList IdList = GetHashedMsgs(msgId);
            if (IdList != null)
            {
                for (int i = 0; i < IdList.Count; i++)
                {
                    TXmtMsg SMsg = (TXmtMsg)IdList[i];
                    if ((SMsg.m_CanMsg.bLen == Msg.bLen) &&
                        (SMsg.m_bXmtMsgType == Msg.bMsgType))
                        if ((Msg.bMsgType & (TPCANMessageType.PCAN_MESSAGE_RTR)) != 0)
                        {
                            xmtMsg = SMsg;
                            break;
                        }
                        else
                            if (SMsg.m_CanMsg.Data64 == Msg.Data64)
                            {
                                xmtMsg = SMsg;
                                break;
                            }
                };
            };

            if (xmtMsg == null)
            {
                // Same as the overload above, except that the entry goes to this list's own client
                // handle.
                xmtMsg = new TXmtMsg(this.m_hClient);
                xmtMsg.SetXmtData(0, Msg.bMsgType);
                xmtMsg.m_CanMsg = Msg;
                xmtMsg.m_dwSendPeriod = dwSendPeriod;
                AddHashedMsg(xmtMsg);
                InsertViewLine(xmtMsg);
            }
            else
            {
                xmtMsg.m_fChanged = ((Msg.Data64 != xmtMsg.m_CanMsg.Data64) ||
                        (Msg.bLen != xmtMsg.m_CanMsg.bLen));
                xmtMsg.m_CanMsg = Msg;
                xmtMsg.m_dwSendPeriod = dwSendPeriod;
            };

            if (xmtMsg.m_dwSendPeriod == 0)
                xmtMsg.m_SendReason = TSendReason.srManual;
            if (xmtMsg.m_fChanged)
                UpdateListViewItem(2, xmtMsg.m_nRow);
            else
                UpdateListViewItem(3, xmtMsg.m_nRow);

            return xmtMsg;
        }

        /// <summary>
        /// Updates the frame of an entry already in the list without touching the hash, so a caller
        /// that changes the id must re-file the entry, as EditMsg does.
        /// </summary>
        public void UpdateXmtMsg(ref TCustomCANMsg Msg, TXmtMsg XmtMsg)
        {
            XmtMsg.m_fChanged = ((Msg.Data64 != XmtMsg.m_CanMsg.Data64) ||
                        (Msg.bLen != XmtMsg.m_CanMsg.bLen));
            XmtMsg.m_CanMsg = Msg;
            if (XmtMsg.m_fChanged)
                UpdateListViewItem(1, XmtMsg.m_nRow);
            else
                UpdateListViewItem(3, XmtMsg.m_nRow);
        }

        /// <summary>
        /// Only sets the flag on every entry; nothing is redrawn here.
        /// </summary>
        public void UpdateXmtDataTexts()
        {
            for (int i = 0; i < this.m_Row2Msg.Count; i++)
            {
                ((TXmtMsg)this.m_Row2Msg[i]).m_fXmtChanged = true;
            }
        }

        /// <summary>
        /// Add or Update a new message through a dialog box
        /// </summary>
        /// <param name="hXmtBus">
        /// Client Handle where this CAN messages will be sent</param>
        public void NewMsgDialog(byte hXmtBus)
        {
            TCustomCANMsg Msg; TXmtMsg m;

            // These are the defaults shown for a new entry: id 0, 8 data bytes, a standard frame,
            // and all data zero.
            Msg.dwID = 0;
            Msg.bLen = 8;
            Msg.bMsgType = TPCANMessageType.PCAN_MESSAGE_STANDARD;
            Msg.Data64 = 0;

            using(TEditMsgDlg frm = new TEditMsgDlg())
            {
                frm.Msg = Msg;
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    Msg = frm.Msg;
                    // UpdateMsg can return an existing entry with the same id, length, type and
                    // data, in which case the pause flag is applied to that entry. UpdateLines
                    // renumbers the rows before m_nRow is used for selection.
                    m = UpdateMsg(ref Msg, hXmtBus, frm.Period);
                    m.m_fSendPaused = frm.Paused;
                    UpdateLines();
                    m_View.Items[m.m_nRow].Focused = true;
                    m_View.Items[m.m_nRow].Selected = true;
                };
            }
            // Focus is only requested while the view is shown.
            if (m_View.Visible)
                m_View.Focus();
        }

        /// <summary>
        /// Edit the SelectedMsg through a dialog box
        /// </summary>
        public void EditSelectedMsg()
        {
            TXmtMsg m;
            m = (TXmtMsg)SelectedMsg;
            if (m != null)
                EditMsg(m);
        }

        /// <summary>
        /// Edit a CAN message through a dialog box
        /// </summary>
        /// <param name="XmtMsg">
        /// the Transmit Message to edit</param>
        public void EditMsg(TXmtMsg XmtMsg)
        {
            TCustomCANMsg Msg;

            using(TEditMsgDlg frm = new TEditMsgDlg())
            {
                Msg = XmtMsg.m_CanMsg;
                frm.Edit = true;
                frm.Msg = Msg;
                frm.Period = XmtMsg.m_dwSendPeriod;
                frm.Paused = XmtMsg.m_fSendPaused;
                uint oldId = Msg.dwID;
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // The type comparison must be taken before Msg is overwritten with the dialog
                    // result.
                    bool fNewType = (Msg.bMsgType != frm.Msg.bMsgType);
                    Msg = frm.Msg;
                    XmtMsg.m_dwSendPeriod = frm.Period;
                    XmtMsg.m_fSendPaused = frm.Paused;
                    if (XmtMsg.m_dwSendPeriod == 0)
                        XmtMsg.m_SendReason = TSendReason.srManual;

                    if ((Msg.dwID != oldId) || fNewType)
                    {
                        // The next send is delayed by 500 ms from now. The tick count is cast to
                        // uint, so the sum wraps around modulo 2^32.
                        UInt32 now = (uint)Environment.TickCount;
                        XmtMsg.m_dwNextSendTime = now + Constants.SENDE_VORLAUF;
                        // Removal must happen while m_CanMsg still holds the old id, because
                        // RemoveHashedMsg finds the bucket through it. UpdateXmtMsg then writes
                        // the new id, and AddHashedMsg files the entry under that id.
                        this.RemoveHashedMsg(XmtMsg);
                        XmtMsg.SetXmtData(Msg.Data64, Msg.bMsgType);
                        UpdateXmtMsg(ref Msg, XmtMsg);
                        this.AddHashedMsg(XmtMsg);
                        // Starting at column 0 also rewrites the id text, since the id or its
                        // standard/extended format may have changed.
                        this.UpdateListViewItem(0, XmtMsg.m_nRow);
                        m_View.Items[XmtMsg.m_nRow].Selected = true;
                    }
                    else
                    {
                        XmtMsg.SetXmtData(Msg.Data64, Msg.bMsgType);
                        UpdateXmtMsg(ref Msg, XmtMsg);
                        // Column 5 shows the send reason, which becomes Manual when the period was
                        // set to 0.
                        this.UpdateListViewItem(5, XmtMsg.m_nRow);
                    }
                }
            }
            m_View.Focus();
        }

        /// <summary>
        /// Ensures that the the full list of messages to transmit
        /// by hexadecimal ID (Standard or Extended)
        /// </summary>
        public override void Clear()
        {
            // Each id group is cleared as well, so the entries drop out of every structure before
            // base.Clear empties the list and the view.
            for (uint i = 0; i < Constants.HASH_TABLE_SIZE; i++)
            {
                if (m_HashedMsgs[i] != null)
                {
                    ArrayList HashList = m_HashedMsgs[i];
                    for (int j = 0; j < HashList.Count; j++)
                        ((TIdMsgList)HashList[j]).Clear();
                    HashList.Clear();
                    m_HashedMsgs[i] = null;
                };
            };

            base.Clear();
        }

        /// <summary>
        /// Clear all event counters for all messages in the list
        /// </summary>
        public void ClearCounters()
        {
            // Counters are reset through the hash groups, which hold every entry. UpdateListView
            // then redraws each existing row from column 1.
            for (uint i = 0; i < Constants.HASH_TABLE_SIZE; i++)
            {
                if (m_HashedMsgs[i] != null)
                {
                    ArrayList HashList = m_HashedMsgs[i];
                    for (int j = 0; j < HashList.Count; j++)
                        ((TIdMsgList)HashList[j]).ResetEventCounters();
                }
            }
            UpdateListView();
        }

        /// <summary>
        /// Send the selected message
        /// </summary>
        public void SendSelected()
        {
            TXmtMsg xmtMsg = (TXmtMsg)SelectedMsg;

            if (xmtMsg == null) return;

            // The counts and the send reason are then redrawn from column 3.
            xmtMsg.Send(TSendReason.srManual);
            this.UpdateListViewItem(3, xmtMsg.m_nRow);
        }

        /// <summary>
        /// Transmits an answer to a Remote Request </summary>
        /// <param name="dwID">
        /// The RTR message ID (Standard of Extended)</param>
        /// <param name="bDLC">
        /// The requested Data Length Code (no of data bytes)</param>
        /// <param name="fExtended">
        /// Boolean value indicating if the transmit message is Extended</param>
        /// <returns></returns>
        public TPCANStatus AnswerRTR(uint dwID, byte bDLC, bool fExtended)
        {
            int i, j;
            TXmtMsg m;
            uint x;
            TPCANStatus res = TPCANStatus.PCAN_ERROR_OK;

            // Only entries with exactly dwID are considered. An empty bucket or no matching group
            // returns PCAN_ERROR_OK with nothing sent.
            x = MOD(dwID, Constants.HASH_TABLE_SIZE);

            if (m_HashedMsgs[x] == null) return res;

            ArrayList HashList = m_HashedMsgs[x];
            for (i = 0; i < HashList.Count; i++)
            {
                TIdMsgList IdList = (TIdMsgList)HashList[i];
                if (IdList.ID == dwID)
                {
                    res = TPCANStatus.PCAN_ERROR_OK;
                    for (j = 0; j < IdList.Count; j++)
                    {
                        m = (TXmtMsg)IdList[j];
                        // Only data entries answer a request, and only those whose frame format
                        // matches fExtended: standard entries for a standard request, extended
                        // entries for an extended one.
                        if (((m.m_bXmtMsgType & TPCANMessageType.PCAN_MESSAGE_RTR) == 0) &&
                            ((m.m_bXmtMsgType & TPCANMessageType.PCAN_MESSAGE_EXTENDED) == 0) == (!fExtended))
                        {
                            // With IgnoreRTRLength set, every matching entry answers whatever its
                            // length. Otherwise only entries whose length equals the requested DLC
                            // answer.
                            if (m_fIgnoreRTRLength)
                            {
                                // Status values are combined with OR, and PCAN_ERROR_OK is 0, so
                                // the result stays OK only if every send returned OK.
                                res |= m.Send(TSendReason.srRTR);
                                UpdateListViewItem(3, m.m_nRow);
                            }
                            else
                                if (m.m_CanMsg.bLen == bDLC)
                                {
                                    res |= m.Send(TSendReason.srRTR);
                                    UpdateListViewItem(3, m.m_nRow);
                                }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Toggles the pause state of the selected message
        /// </summary>
        public void ToggleSelectedMsgPaused()
        {
            TXmtMsg xmtMsg = (TXmtMsg)SelectedMsg;

            if (xmtMsg != null)
            {
                xmtMsg.m_fSendPaused = !xmtMsg.m_fSendPaused;
                // Only column 5 onward is redrawn.
                UpdateListViewItem(5, xmtMsg.m_nRow);
            }
        }

        /// <summary>
        /// Unlike in the receive list, a click causes no focus change here.
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// Update a single line of the given message
        /// </summary>
        /// <param name="AColFrom">
        /// Column from which the Update starts</param>
        /// <param name="ALineNo">
        /// Index of the line</param>
        public void UpdateListViewItem(int AColFrom, int ALineNo)
        {
            int i;
            TXmtMsg Msg;
            string s;

            // Here the row number indexes m_Row2Msg directly, so it must equal the list position;
            // a row out of range throws.
            Msg = (TXmtMsg)m_Row2Msg[ALineNo];
            if (Msg == null)
                return;

            for (i = AColFrom; i < m_View.Columns.Count; i++)
            {
                if (i == 0)
                {
                    if ((Msg.m_CanMsg.bMsgType & TPCANMessageType.PCAN_MESSAGE_EXTENDED) != 0)
                        m_View.Items[ALineNo].Text =
                            String.Format("{0}h", Msg.m_CanMsg.dwID.ToString("X8"));
                    else
                        m_View.Items[ALineNo].Text =
                            String.Format("{0}h", Msg.m_CanMsg.dwID.ToString("X3"));
                }
                else
                {
                    // Missing subitems are added so that every column can be written, unlike in
                    // the receive list.
                    if (i >= m_View.Items[ALineNo].SubItems.Count)
                    {
                        m_View.Items[ALineNo].SubItems.Add("");
                    }
                    // The old text is kept when nothing below replaces it. The reason column stays
                    // unchanged until the entry has been sent at least once, and also for any
                    // other reason value.
                    s = m_View.Items[ALineNo].SubItems[i].Text;
                    switch (i)
                    {
                        case 1:
                            s = Msg.m_CanMsg.bLen.ToString();
                            break;
                        case 2:
                            Msg.DataToHex(out s);
                            break;
                        case 3:
                            // A period of 0 is shown as "Wait", matching UpdateListView.
                            if (Msg.m_dwSendPeriod == 0)
                                s = "Wait";
                            else
                                s = Msg.m_dwSendPeriod.ToString();
                            break;
                        case 4:
                            s = Msg.m_dwEventCount.ToString();
                            break;
                        case 5:
                            if (Msg.m_dwEventCount > 0)
                                switch (Msg.m_SendReason)
                                {
                                    case TSendReason.srRTR:
                                        s = "RTR"; break;
                                    case TSendReason.srTime:
                                        s = "Time"; break;
                                    case TSendReason.srManual:
                                        s = "Manual"; break;
                                };
                            break;
                    }
                    m_View.Items[ALineNo].SubItems[i].Text = s;
                }
            };
        }

        /// <summary>
        /// Update a listview after messages have been changed
        /// </summary>
        public override void UpdateListView()
        {
            int i, j;
            string s;
            TXmtMsg Msg;
            ListViewItem lstViewItem;

            if (m_fEmpty)
            {
                if (m_View.Items.Count > 0) return;
                lstViewItem = new ListViewItem();
                lstViewItem.Text = "<Empty>";
                lstViewItem = m_View.Items.Add(lstViewItem);
                return;
            }

            for (i = 0; i < m_Row2Msg.Count; i++)
            {
                Msg = (TXmtMsg)m_Row2Msg[i];
                bool fNew = false;
                if (i < m_View.Items.Count)
                {
                    for (j = 0; j < m_View.Items.Count; j++)
                    {
                        if (m_View.Items[j].Text == "<Empty>")
                        {
                            m_View.Items.RemoveAt(j);
                        }
                        else
                        {
                            // Rows are matched by the message they were made for, as entries
                            // of one id can differ in length, type or data.
                            fNew = (m_View.Items[j].Tag == Msg);

                            if (fNew)
                            {
                                if (j != i)
                                    Msg.m_nRow = j;
                                UpdateListViewItem(1, j);
                                break;
                            }
                        }
                    }
                }
                if (!fNew)
                {
                    lstViewItem = new ListViewItem();

                    if ((Msg.m_CanMsg.bMsgType & TPCANMessageType.PCAN_MESSAGE_EXTENDED)!=0)
                        lstViewItem.Text = String.Format("{0}h", Msg.m_CanMsg.dwID.ToString("X8"));
                    else
                        lstViewItem.Text = String.Format("{0}h", Msg.m_CanMsg.dwID.ToString("X3"));
                    lstViewItem.Tag = Msg;
                    lstViewItem.SubItems.Add(Msg.m_CanMsg.bLen.ToString());
                    Msg.DataToHex(out s);
                    lstViewItem.SubItems.Add(s);
                    if (Msg.m_dwSendPeriod == 0)
                        lstViewItem.SubItems.Add("Wait");
                    else
                        lstViewItem.SubItems.Add(Msg.m_dwSendPeriod.ToString());

                    lstViewItem.SubItems.Add(Msg.m_dwEventCount.ToString());
                    // A missing row is inserted at the list position when possible, which keeps
                    // the view rows in list order.
                    if (i < m_View.Items.Count)
                        lstViewItem = m_View.Items.Insert(i, lstViewItem);
                    else
                        lstViewItem = m_View.Items.Add(lstViewItem);

                    Msg.m_nRow = lstViewItem.Index;
                };
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating if checking of the RTR length is activated
        /// </summary>
        public bool IgnoreRTRLength
        {
            // Setting this to true turns the length check off, so AnswerRTR then answers with
            // entries of any length.
            get { return m_fIgnoreRTRLength; }
            set { m_fIgnoreRTRLength = value; }
        }
    }

    /// <summary>
    /// Dialog box used to add CAN a hardware. 
    /// </summary>
    /// <remarks>
    /// In order to configure the behavior of the Hardware Interface has been provided 
    /// by means of this item to adjust basic configuration values for PC devices.
    /// It should stand out that these properties MUST be solely for non-PnP cards.
    /// Either the <b>Port</b> ranges are correct or the <b>Interrupt</b> are valid 
    /// <i>(without being exclusive, lucky are not shared with anyone of the PC)</i>.
    /// </remarks>
    public class AddHwDlg : System.Windows.Forms.Form
    {
        #region UI Controls
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        #endregion

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public AddHwDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Dispose the interface
        /// </summary>
        /// <param name="disposing">
        /// Disposing helper</param>
        protected override void Dispose( bool disposing )
        {
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Initialize the form controls
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AddHwDlg));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(8, 8);
            this.pictureBox1.Size = new System.Drawing.Size(88, 152);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(100, 8);
            this.label1.Size = new System.Drawing.Size(168, 16);
            this.label1.Text = "&Type of CAN hardware:";
            // 
            // listBox1
            // 
            this.listBox1.Location = new System.Drawing.Point(100, 24);
            this.listBox1.Size = new System.Drawing.Size(164, 67);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(104, 107);
            this.label2.Size = new System.Drawing.Size(80, 16);
            this.label2.Text = "I/O &address:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(104, 139);
            this.label3.Size = new System.Drawing.Size(80, 16);
            this.label3.Text = "&Interrupt:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // comboBox1
            // 
            this.comboBox1.Location = new System.Drawing.Point(184, 104);
            this.comboBox1.Size = new System.Drawing.Size(80, 21);
            // 
            // comboBox2
            // 
            this.comboBox2.Location = new System.Drawing.Point(184, 136);
            this.comboBox2.Size = new System.Drawing.Size(80, 21);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(110, 170);
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.Text = "OK";
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(189, 170);
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.Text = "Cancel";
            // **************************************************************
            // This window.
            // **************************************************************
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.ClientSize = new System.Drawing.Size(275, 199);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.comboBox2);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Text = "Add CAN hardware";
        }
        #endregion
    }
}
