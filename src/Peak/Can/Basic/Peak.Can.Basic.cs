using System;
using System.Runtime.InteropServices;

namespace Peak.Can.Basic
{
    /// <summary>
    /// Possible PCAN-Basic Baudrate codes.
    /// </summary>
    public enum TPCANBaudrate : ushort
    {
        /// <summary> Baudrate = 1 MBit/s. </summary>  
        PCAN_BAUD_1M   = 0x0014,
        /// <summary> Baudrate = 500 kBit/s. </summary>  
        PCAN_BAUD_500K = 0x001C,
        /// <summary> Baudrate = 250 kBit/s. </summary>  
        PCAN_BAUD_250K = 0x011C,
        /// <summary> Baudrate = 125 kBit/s. </summary>  
        PCAN_BAUD_125K = 0x031C,
        /// <summary> Baudrate = 100 kBit/s. </summary>  
        PCAN_BAUD_100K = 0x432F,
        /// <summary> Baudrate = 50 kBit/s. </summary>  
        PCAN_BAUD_50K  = 0x472F,
        /// <summary> Baudrate = 20 kBit/s. </summary>  
        PCAN_BAUD_20K  = 0x532F,
        /// <summary> Baudrate = 10 kBit/s. </summary>  
        PCAN_BAUD_10K  = 0x672F,
        /// <summary> Baudrate = 5 kBit/s. </summary>  
        PCAN_BAUD_5K   = 0x7F7F,
    }

    /// <summary>
    /// Possible PCAN-Basic Hardware Types codes.
    /// </summary>
    public enum TPCANType : byte
    {
        /// <summary> Represents a PEAK-System ISA interface for 82C200 and SJA1000 CAN controllers (5.3 V). </summary>  
        PCAN_TYPE_ISA_SJA  = 0x09,
    }

    /// <summary>
    /// PCAN-Basic device codes.
    /// </summary>
    public enum TPCANDevice : byte
    {
        /// <summary> Undefined/default value for a PCAN device. </summary>  
        PCAN_NONE = 0x00,
        /// <summary> PEAK-System device driver for ISA cards (parallel port/Custom). </summary>  
        PCAN_ISA  = 0x02,
        /// <summary> PEAK-System device driver for PCI cards (PCI/PCIe). </summary>  
        PCAN_PCI  = 0x04,
        /// <summary> PEAK-System device driver for USB devices. </summary>  
        PCAN_USB  = 0x05,
    }

    /// <summary>
    /// Represents a PCAN-Basic Mode
    /// </summary>
    public enum TPCANMode : byte
    {
        /// <summary> Mode is Standard (11-bit identifier). </summary>  
        PCAN_MODE_STANDARD = 0x00,
        /// <summary> Mode is Extended (29-bit identifier). </summary>
        PCAN_MODE_EXTENDED = 0x02,
    }

    /// <summary>
    /// PCAN-Basic Message Type
    /// </summary>
    [Flags()]
    public enum TPCANMessageType : byte
    {
        /// <summary> The PCAN message is a CAN Standard Frame (11-bit identifier). </summary>
        PCAN_MESSAGE_STANDARD = 0x00,
        /// <summary> The PCAN message is a CAN Remote-Transfer-Request Frame. </summary>
        PCAN_MESSAGE_RTR = 0x01,
        /// <summary> The PCAN message is a CAN Extended Frame  (29-bit identifier). </summary>
        PCAN_MESSAGE_EXTENDED = 0x02,
        /// <summary> The PCAN message represents a PCAN status message. </summary>
        PCAN_MESSAGE_STATUS = 0x80
    }

    /// <summary>
    /// PCAN message structure for CAN messages
    /// </summary>
    public struct TPCANMsg
    {
        /// <summary> 
        /// 11/29-bit message identifier. See MSGTYPE to what it refers to. 
        /// </summary>
        public UInt32 ID;

        /// <summary>
        /// Type of the message. See PCAN_MESSAGE_XXX constants. 
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public TPCANMessageType MSGTYPE;
        
        /// <summary> 
        /// Data Length Code of the message (0..8). 
        /// </summary>
        public byte LEN;

        /// <summary> 
        /// Data of the message (DATA[0]..DATA[7]). 
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]
        public byte[] DATA;         
    }

    /// <summary>
    /// PCAN timestamp structure for CAN messages
    /// </summary>
    public struct TPCANTimestamp
    {      
        /// <summary> 
        /// Base-value: milliseconds: 0.. 2^32-1. 
        /// </summary>
        public UInt32 millis;
        
        /// <summary> 
        /// Roll-arounds of millis. 
        /// </summary>
        public UInt16 millis_overflow; 
        
        /// <summary> 
        /// Microseconds: 0..999. 
        /// </summary>
        public UInt16 micros;          
    }

    /// <summary>
    /// PCAN-Basic parameter codes.
    /// </summary>
    public enum TPCANParameter : byte
    {
        /// <summary>
        /// Get the current device number in case of USB devices (valid values: 1-255)
        /// </summary>  
          PCAN_DEVICE_NUMBER    = 0x01,

        /// <summary>
        /// Get the handle (Hanle) for a PnP hardware type, in order to be used in 
        /// the event capturing mechanism
        /// </summary>
          PCAN_RECEIVE_EVENT    = 0x03,

        /// <summary>
        /// Sets or gets the status of the message filter
        /// </summary>
        PCAN_MESSAGE_FILTER   = 0x04,

        /// <summary>
        /// Get the version of the PCAN-Basic API
        /// </summary>
          PCAN_API_VERSION      = 0x05,

        /// <summary>
        /// Get the version of the channel firmware
        /// </summary>
          PCAN_CHANNEL_VERSION  = 0x06,

        /// <summary>
        /// Configures or sets the automatic bus-off management
        /// </summary>
        PCAN_BUSOFF_AUTORESET = 0x07,

        /// <summary>
        /// Configures or sets the mode mask of the series of the listen-only mode
        /// </summary>
        PCAN_LISTEN_ONLY = 0x08,

        /// <summary>
        ///  Get the status of a PCAN-Channel (TPCANStatus is returned)
        /// </summary>
          PCAN_CHANNEL_CONDITION = 0x0D,
    }
}
