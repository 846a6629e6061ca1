using System;
using System.Windows.Forms;
using Peak.Can.Basic;
using PcanView;

#region enums

/// <summary>
/// a circumscription of all possible hardware types, be they dongles or cards
/// </summary>
public enum THwType
{
    /// <summary>
    /// htNone is the first member, so 0 and the default of an unassigned THwType field.
    /// </summary>
    htNone,
    htDongle,
    htPluginCard,
    htUSB
};

/// <summary>
/// a user's different chances to switch between the two views
/// </summary>
public enum TSplitState
{
    /// <summary>
    /// ssUndefined is 0 and so the default of an unassigned TSplitState; ssNone is a separate,
    /// explicit state.
    /// </summary>
    ssUndefined,
    ssNone,
    ssRcvMaximized,
    ssXmtMaximized
};

#endregion

#region structures

/// <summary>
/// Representation of a PCAN message (extended by a length field)
/// </summary>
public struct TCustomCANMsg
{
    /// <summary>
    /// 11/29 bit message ID
    /// </summary>
    public UInt32 dwID;
    /// <summary>
    /// Type of the message
    /// </summary>
    public TPCANMessageType bMsgType;
    /// <summary>
    /// Data Length Code of the message (0..8)
    /// </summary>
    public byte bLen;
    /// <summary>
    /// Data of the message (0..8 bytes)
    /// </summary>
    public UInt64 Data64;
};

#endregion
