// Stand-in for the CAN driver API (PCANBasic, TPCANStatus) and its hardware, which can't be had
// here. Each of the ISA, PCI and USB families has eight present channels. One bus joins every
// initialized channel on this machine, in every process: Write appends a frame as one text line
// to canbus.txt in the temp folder, and Read returns the lines that other writers at the same bit
// rate appended after the channel was initialized. A line is
//   writer btr time id type len data...
// with the writer any word (the program writes "process.channel"), btr the bit rate code in hex,
// time in ms, id and type in hex, len in decimal and up to eight data bytes in hex. A frame of
// type 80 (status) sets its channel's status to data bytes 2 and 3 until it is uninitialized.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace Peak.Can.Basic
{
    /// <summary>
    /// Status codes of the driver calls; the bus codes can be combined.
    /// </summary>
    public enum TPCANStatus : uint
    {
        PCAN_ERROR_OK = 0x0000,
        PCAN_ERROR_XMTFULL = 0x0001,
        PCAN_ERROR_OVERRUN = 0x0002,
        PCAN_ERROR_BUSLIGHT = 0x0004,
        PCAN_ERROR_BUSHEAVY = 0x0008,
        PCAN_ERROR_BUSOFF = 0x0010,
        PCAN_ERROR_QRCVEMPTY = 0x0020,
        PCAN_ERROR_QOVERRUN = 0x0040,
        PCAN_ERROR_QXMTFULL = 0x0080,
        PCAN_ERROR_HWINUSE = 0x0400,
        PCAN_ERROR_ILLHW = 0x1400,
        PCAN_ERROR_ILLPARAMTYPE = 0x4000,
        PCAN_ERROR_ILLPARAMVAL = 0x8000
    }

    public static class PCANBasic
    {
        public const byte PCAN_NONEBUS = 0;
        public const byte PCAN_ISABUS1 = 33;
        public const byte PCAN_ISABUS8 = 40;
        public const byte PCAN_PCIBUS1 = 65;
        public const byte PCAN_PCIBUS8 = 72;
        public const byte PCAN_USBBUS1 = 81;
        public const byte PCAN_USBBUS8 = 88;

        public const uint PCAN_CHANNEL_AVAILABLE = 1;
        public const uint PCAN_CHANNEL_OCCUPIED = 2;

        /// <summary>
        /// The file that carries the bus.
        /// </summary>
        public static readonly string BusFile = Path.Combine(Path.GetTempPath(), "canbus.txt");

        private class Channel
        {
            public TPCANBaudrate Baud;
            public long Offset;
            public TPCANStatus Status;
            public Queue<string> Lines = new Queue<string>();
        }

        private static readonly Dictionary<byte, Channel> m_Channels = new Dictionary<byte, Channel>();

        private static string Family(byte Channel)
        {
            if (Channel >= PCAN_ISABUS1 && Channel <= PCAN_ISABUS8) return "ISA";
            if (Channel >= PCAN_PCIBUS1 && Channel <= PCAN_PCIBUS8) return "PCI";
            if (Channel >= PCAN_USBBUS1 && Channel <= PCAN_USBBUS8) return "USB";
            return null;
        }

        private static readonly int m_ProcessId = Process.GetCurrentProcess().Id;

        private static string Writer(byte Channel)
        {
            return m_ProcessId + "." + Channel;
        }

        private static FileStream OpenBus(FileMode mode, FileAccess access)
        {
            return new FileStream(BusFile, mode, access, FileShare.ReadWrite | FileShare.Delete);
        }

        public static TPCANStatus Initialize(byte Channel, TPCANBaudrate Btr0Btr1)
        {
            if (Family(Channel) == null) return TPCANStatus.PCAN_ERROR_ILLHW;
            if (m_Channels.ContainsKey(Channel)) return TPCANStatus.PCAN_ERROR_HWINUSE;
            Channel ch = new Channel();
            ch.Baud = Btr0Btr1;
            using (FileStream fs = OpenBus(FileMode.OpenOrCreate, FileAccess.Read))
                ch.Offset = fs.Length;
            m_Channels[Channel] = ch;
            return TPCANStatus.PCAN_ERROR_OK;
        }

        /// <summary>
        /// The ISA form: the stand-in has no I/O port or interrupt to set up.
        /// </summary>
        public static TPCANStatus Initialize(byte Channel, TPCANBaudrate Btr0Btr1, TPCANType HwType,
            UInt32 IOPort, UInt16 Interrupt)
        {
            return Initialize(Channel, Btr0Btr1);
        }

        public static TPCANStatus Uninitialize(byte Channel)
        {
            return m_Channels.Remove(Channel) ? TPCANStatus.PCAN_ERROR_OK : TPCANStatus.PCAN_ERROR_ILLHW;
        }

        public static TPCANStatus GetStatus(byte Channel)
        {
            Channel ch;
            if (!m_Channels.TryGetValue(Channel, out ch)) return TPCANStatus.PCAN_ERROR_ILLHW;
            return ch.Status;
        }

        public static TPCANStatus Write(byte Channel, ref TPCANMsg MessageBuffer)
        {
            Channel ch;
            if (!m_Channels.TryGetValue(Channel, out ch)) return TPCANStatus.PCAN_ERROR_ILLHW;
            if (MessageBuffer.LEN > 8) return TPCANStatus.PCAN_ERROR_ILLPARAMVAL;

            StringBuilder line = new StringBuilder();
            line.AppendFormat("{0} {1:X4} {2} {3:X} {4:X2} {5}", Writer(Channel), (ushort)ch.Baud,
                (uint)Environment.TickCount, MessageBuffer.ID, (byte)MessageBuffer.MSGTYPE, MessageBuffer.LEN);
            for (int i = 0; i < MessageBuffer.LEN; i++)
                line.AppendFormat(" {0:X2}", MessageBuffer.DATA[i]);
            line.Append('\n');
            byte[] bytes = Encoding.ASCII.GetBytes(line.ToString());
            using (FileStream fs = OpenBus(FileMode.Append, FileAccess.Write))
                fs.Write(bytes, 0, bytes.Length);
            return TPCANStatus.PCAN_ERROR_OK;
        }

        public static TPCANStatus Read(byte Channel, out TPCANMsg MessageBuffer, out TPCANTimestamp TimestampBuffer)
        {
            MessageBuffer = new TPCANMsg();
            MessageBuffer.DATA = new byte[8];
            TimestampBuffer = new TPCANTimestamp();

            Channel ch;
            if (!m_Channels.TryGetValue(Channel, out ch)) return TPCANStatus.PCAN_ERROR_ILLHW;
            if (ch.Lines.Count == 0) ReadLines(ch);

            string writer = Writer(Channel);
            while (ch.Lines.Count > 0)
            {
                string[] f = ch.Lines.Dequeue().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    if (f.Length < 6 || f[0] == writer || Convert.ToUInt16(f[1], 16) != (ushort)ch.Baud) continue;
                    TimestampBuffer.millis = Convert.ToUInt32(f[2], 10);
                    MessageBuffer.ID = Convert.ToUInt32(f[3], 16);
                    MessageBuffer.MSGTYPE = (TPCANMessageType)Convert.ToByte(f[4], 16);
                    MessageBuffer.LEN = Convert.ToByte(f[5], 10);
                    if (MessageBuffer.LEN > 8) continue;
                    for (int i = 0; i < 8; i++)
                        MessageBuffer.DATA[i] = (i < MessageBuffer.LEN && 6 + i < f.Length) ? Convert.ToByte(f[6 + i], 16) : (byte)0;
                }
                catch (FormatException) { continue; }
                catch (OverflowException) { continue; }

                if ((MessageBuffer.MSGTYPE & TPCANMessageType.PCAN_MESSAGE_STATUS) != 0)
                    ch.Status = (TPCANStatus)((MessageBuffer.DATA[2] << 8) | MessageBuffer.DATA[3]);
                return TPCANStatus.PCAN_ERROR_OK;
            }
            return TPCANStatus.PCAN_ERROR_QRCVEMPTY;
        }

        /// <summary>
        /// Queues the complete lines appended since the last call; a line without its end waits.
        /// </summary>
        private static void ReadLines(Channel ch)
        {
            byte[] bytes;
            using (FileStream fs = OpenBus(FileMode.OpenOrCreate, FileAccess.Read))
            {
                if (fs.Length < ch.Offset) ch.Offset = 0;
                fs.Seek(ch.Offset, SeekOrigin.Begin);
                bytes = new byte[fs.Length - ch.Offset];
                int n = 0, r;
                while (n < bytes.Length && (r = fs.Read(bytes, n, bytes.Length - n)) > 0) n += r;
            }
            int end = Array.LastIndexOf(bytes, (byte)'\n');
            if (end < 0) return;
            ch.Offset += end + 1;
            foreach (string line in Encoding.ASCII.GetString(bytes, 0, end).Split('\n'))
                ch.Lines.Enqueue(line);
        }

        public static TPCANStatus GetValue(byte Channel, TPCANParameter Parameter, out UInt32 Buffer, UInt32 BufferLength)
        {
            Buffer = 0;
            if (Parameter != TPCANParameter.PCAN_CHANNEL_CONDITION) return TPCANStatus.PCAN_ERROR_ILLPARAMTYPE;
            if (Family(Channel) != null)
                Buffer = m_Channels.ContainsKey(Channel) ? PCAN_CHANNEL_OCCUPIED : PCAN_CHANNEL_AVAILABLE;
            return TPCANStatus.PCAN_ERROR_OK;
        }

        public static TPCANStatus GetValue(byte Channel, TPCANParameter Parameter, StringBuilder StringBuffer, UInt32 BufferLength)
        {
            string text;
            if (Parameter == TPCANParameter.PCAN_API_VERSION)
                text = "1.0 (stand-in)";
            else if (Parameter != TPCANParameter.PCAN_CHANNEL_VERSION)
                return TPCANStatus.PCAN_ERROR_ILLPARAMTYPE;
            else if (Family(Channel) == null)
                return TPCANStatus.PCAN_ERROR_ILLHW;
            else
                text = Family(Channel) + " channel stand-in 1.0\nNo driver and no hardware:\nthe frames travel through " + BusFile;
            StringBuffer.Length = 0;
            StringBuffer.Append(text.Length > BufferLength ? text.Substring(0, (int)BufferLength) : text);
            return TPCANStatus.PCAN_ERROR_OK;
        }
    }
}
