namespace PcanView
{
    /// <summary>
    /// Defines possible reasons for sending a CAN message.
    /// </summary>
    public enum TSendReason
    {
        /// <summary>
        /// srNone is 0, so it is the default of an unassigned TSendReason.
        /// </summary>
        srNone,         // no automatic transmit
        srRTR,          // immediately sends an RTR
        srTime,         // automatic transmission on time interval
        srManual        // manual input without asynchronously sending
    }
}
