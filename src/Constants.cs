/*
 * Holds integer constants shared across the application: grid and row limits, a frame border, a
 * table size, status slots numbered 0 to 3, and the indices 0 to 7 of the command icons.
 */
using System;

/// <summary>
/// Constants used in the application.
/// </summary>
internal class Constants
{
    public const int Max_GridLen = 256;
    public const int Max_LinesPerRow = 100;
    public const int FRAME_BORDER = 4;
    public const int HASH_TABLE_SIZE = 2047;
    public const int SENDE_VORLAUF   = 500;

    /// <summary>
    /// INFO to BUSSTATUS run from 0 to 3 without gaps.
    /// </summary>
    public const int INFO = 0;
    public const int OVERRUNS = 1;
    public const int QXMTFULL = 2;
    public const int BUSSTATUS = 3;

    // Index values of the command icons
    //
    public const int IMG_CommandExit = 0;
    public const int IMG_CommandReset = 1;
    public const int IMG_CommandConnect = 2;
    public const int IMG_CommandHelp = 3;
    public const int IMG_CommandAbout = 4;
    public const int IMG_CommandNew = 5;
    public const int IMG_CommandEdit = 6;
    public const int IMG_CommandDelete = 7;
}
