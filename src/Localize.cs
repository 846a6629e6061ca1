/*
 * Collects the English user-interface texts as compile-time constants: general strings, program
 * and device names, registry key names, driver error messages, dialog and status messages, and
 * list view column captions. Several texts carry composite-format placeholders such as {0} and are
 * meant for string.Format, so callers must pass their arguments in placeholder order.
 */
using System;

/// <summary>
/// Message texts in English.
/// </summary>
internal class Localize
{
    // Common texts in the application
    //
    public const string EmptyStr = "";
    /// <summary>
    /// Composite format string: string.Format(SCanId, "1A") yields "1Ah", the same suffix that SHex
    /// holds as a single char.
    /// </summary>
    public const string SCanId = "{0}h";
    /// <summary>
    /// SRTLF is carriage return plus line feed, while SLF is the line feed alone.
    /// </summary>
    public const string SRTLF = "\r\n";
    public const string SLF = "\n";
    public const char SHex = 'h';

    // Names of the application
    //
    public const string SClientName = "PCANView";
    public const string SDefNetName = "PCANViewNet";
    public const string SProgramVersion = "Version {0}";
    public const string SDefaultDevice = "peakcan";
    // Registry keys
    //
    public const string SRegSoftware = "\\Software\\Apps";
    public const string SRegSearchKey = "PEAK-System Technik";

    /// <summary>
    /// One key name per driver family: ISA, DNG, PCI and USB.
    /// </summary>
    public const string SRegISAKey = "PCAN_ISA Driver";
    public const string SRegDNGKey = "PCAN_DNG Driver";
    public const string SRegPCIKey = "PCAN_PCI Driver";
    public const string SRegUSBKey = "PCAN_USB Driver";

    // error texts
    //
    public const string S_ERR_XMTFULL = "Controller Xmt-queue full";
    public const string S_ERR_OVERRUN = "Controller Rcv-queue overrun";
    public const string S_ERR_BUSLIGHT = "Bus error: errorcounter reached limit";
    public const string S_ERR_BUSHEAVY = "Bus error: errorcounter reached limit";
    public const string S_ERR_BUSOFF = "Bus error: controller in 'bus-off' state";
    public const string S_ERR_QRCVEMPTY = "Rcv-queue empty";
    public const string S_ERR_QOVERRUN = "Rcv-queue overrun";
    public const string S_ERR_QXMTFULL = "Xmt-queue full";
    public const string S_ERR_REGTEST = "Error during test of controller registers";
    public const string S_ERR_NOVXD = "Problems during initialization of device driver";
    public const string S_ERR_HWINUSE = "Hardware already in use by another net";
    public const string S_ERR_NETINUSE = "A client is still connected to net";
    public const string S_ERR_ILLHW = "Invalid hardware handle";
    public const string S_ERR_ILLNET = "Invalid net handle";
    public const string S_ERR_ILLCLIENT = "Invalid client handle";
    public const string S_ERR_RESOURCE = "Resource (FIFO, client, timeout) not available";

    // message texts
    //
    public const string SMaximizeRcvList = "Maximize Receive list";
    public const string SMaximizeXmtList = "Maximize Transmit list";
    public const string SRestoreXmtList = "Restore Transmit list";
    public const string SRestoreRcvList = "Restore Receive list";
    /// <summary>
    /// Three placeholders, filled in order: arguments a, b, c give "Connected to a@b (c)".
    /// </summary>
    public const string SConnectedToNet = "Connected to {0}@{1} ({2})";
    public const string SConnectedTo = "Connected to '{0}' ({1})";
    public const string SNotConnected = "Not connected";
    public const string SErrorConnectHw = "Error while connecting to CAN hardware !";
    public const string SErrorConnectNet = "Error while connecting to net {0} !";
    public const string SSelectHardware = "Please select hardware !";
    public const string SSelectAddress = "Please select I/O-address !";
    public const string SSelectInterrupt = "Please select Interrupt !";
    public const string SInvalidAddress = "Invalid I/O-address.";
    public const string SNewMessage = "New transmit message";
    public const string SEditMessage = "Edit transmit message";
    /// <summary>
    /// Takes three arguments: the name, the device number shown with an h suffix, and the firmware
    /// version.
    /// </summary>
    public const string SUSBHardware = "{0}: Device number: {1}h   Firmware Version: {2}";
    public const string SNotAvailable = "n.a.";
    /// <summary>
    /// Takes five arguments, used in order: name, PCI bus, device, function and controller.
    /// </summary>
    public const string SPCIHardware = "{0} at PCI Bus {1}, Device {2}, Function {3}, Controller {4}";
    public const string SStandardHardware = "{0} at address {1}h, IRQ {2}";
    public const string SUserBaud = "User";
    /// <summary>
    /// These texts match, letter for letter, the literals that Mydekl.Btr2BaudText returns, and
    /// SUserBaud matches its default; that method does not read these constants, so an edit must be
    /// made in both places.
    /// </summary>
    public const string SCanBaud1M = "1 MBit/sec";
    public const string SCanBaud500K = "500 KBit/sec";
    public const string SCanBaud250K = "250 KBit/sec";
    public const string SCanBaud125K = "125 KBit/sec";
    public const string SCanBaud100K = "100 KBit/sec";
    public const string SCanBaud50K = "50 KBit/sec";
    public const string SCanBaud20K = "20 KBit/sec";
    public const string SCanBaud10K = "10 KBit/sec";
    public const string SCanBaud5K = "5 KBit/sec";
    /// <summary>
    /// Two arguments: the hardware name and its I/O address.
    /// </summary>
    public const string SErrorRegisterHw = "Error while initializing Hardware {0} at I/O-address {1}";
    public const string SAdminRightsNeeded = "Error: Administrator rights are required to add or modify CAN hardware !";
    public const string SNoMessage = "<Empty>";
    public const string SPaused = "Paused";
    public const string SRTR = "RTR";
    public const string SManual = "Manual";
    public const string STime = "Time";
    public const string SRemoteRequest = "Remote Request";
    public const string SWait = "Wait";
    public const string SReceive = "Receive";
    public const string STransmit = "Transmit";
    public const string SNone = "<None>";
    public const string SInternalNet = "Internal Net";
    public const string SName = "Name";
    public const string SBaudrate = "Baud rate";
    public const string SHardware = "Hardware";
    /// <summary>
    /// Starts with a space so it can follow a name directly, e.g. "Device" + SConnectToNet gives
    /// "Device - Connect to net".
    /// </summary>
    public const string SConnectToNet = " - Connect to net";
    public const string SNetNotAvailable = "Net '{0}' not available !";
    public const string SHardwareInUse = "Hardware of '{0}' already in use by another net !";
    public const string SAbout = "About";

    // List views column names
    //
    public const string SLVCMessage = "Message";
    /// <summary>
    /// List view column captions, one constant per column text.
    /// </summary>
    public const string SLVCLen = "Length";
    public const string SLVCData = "Data";
    public const string SLVCPeriod = "Period";
    public const string SLVCCount = "Count";
    public const string SLVCRtrPeriod = "RTR-Per.";
    public const string SLVCRtrCnt = "RTR-Cnt.";
    public const string SLVCTrigger = "Trigger";
}
