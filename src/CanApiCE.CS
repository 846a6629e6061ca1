using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

//--------------------------------------------------------------------
// Module : canapi.cs
// Description : Definition of CAN-API V3 (PCAN-Dongle-Version)
//********************************************************************************
// Einbinden der PCAN-Light Funktionen aus CANAPI.DLL

class CanApiCE
{
  public const uint MAX_STANDARD_ID = 0x7FF;
  public const uint MAX_EXTENDED_ID = 0x1FFFFFFF;

  // Frequenz/Baudrate
  public const int BAUD_1M = 0x0014;
  public const int BAUD_500K = 0x001C;
  public const int BAUD_250K = 0x011C;
  public const int BAUD_125K = 0x031C;
  public const int BAUD_100K = 0x432F;
  public const int BAUD_50K = 0x472F;
  public const int BAUD_20K = 0x532F;
  public const int BAUD_10K = 0x672F;
  public const int BAUD_5K = 0x7F7F;

  // PCAN-Dongle Fehlerdefinitionen
  public const int ERR_OK = 0x0000;      // kein Fehler
  public const int ERR_XMTFULL = 0x0001;      // Sendepuffer voll, kein Senden möglich
  public const int ERR_OVERRUN = 0x0002;      // Datenverlust im Puffer, zuviele Botschaften in kurzer Zeit
  public const int ERR_BUSLIGHT = 0x0004;      // Warnung, Buszähler voll aufgesteuert
  public const int ERR_BUSHEAVY = 0x0008;
  public const int ERR_BUSOFF = 0x0010;      // gravierender bzw. schwerer Fehler, Bus abgeschaltet
  public const int ERR_QRCVEMPTY = 0x0020;      // Empfangspuffer leer, keine Botschaft vorhanden
  public const int ERR_QOVERRUN = 0x0040;      // Empfangspuffer überlaufen, Datenverlust aufgetreten
  public const int ERR_QXMTFULL = 0x0080;      // Sendepuffer voll, kein Senden möglich
  public const int ERR_REGTEST = 0x0100;      // Register Test fehlgeschlagen, Hardware ist nicht vorhanden
  public const int ERR_NOVXD = 0x0200;      // kein WIN95 Treiber vorhanden
  public const int ERR_RESOURCE = 0x2000;      // Resourcefehler, z.B. Auswahl einer nicht vorhanden Funktion
  public const int ERR_ILLPARAMTYPE = 0x4000;      // unzulässiger Parametertyp für die angegebene Funktion angegeben
  public const int ERR_ILLPARAMVAL = 0x8000;      // unerlaubter Parameterwert für die Funktion angegeben

  //------------------------------
  // Parameter für den Aufruf der Funktion CAN_SetParam()
  //------------------------------
  public const uint PARAM_ACCCODE   = 0x0001;   // Acceptance-Code für die C_Read Funktion
  public const uint PARAM_ACCMASK   = 0x0002;   // zughörige Acceptance-Maske
  public const uint PARAM_LISTENONLY = 0x0003;   // Listen-Only-Mode
  public const uint PARAM_DUALFILTER = 0x0004;
  public const uint PARAM_FREQUENCY  = 0x0005;
  public const uint PARAM_ONRCV_EVENT = 0x0006;   // OnRcv-Event like (S)Leaf Pins (DWORD as boolean: 0xFFFF/0x0000)
  public const uint PARAM_USE_TICK    = 0x0006;   // OnRcv-Event like (S)Leaf Pins (DWORD as boolean: 0xFFFF/0x0000)
  //----------------------------

  public const uint MAX_VALUE_SIZE = 128;         // maximale Größe des zu übergebenden Parameters

  public const ushort MSGTYPE_STANDARD = 0x00;
  public const ushort MSGTYPE_RTR      = 0x01;
  public const ushort MSGTYPE_EXTENDED = 0x02;
  public const ushort MSGTYPE_STATUS   = 0x80;

  // Struktur einer CAN-Botschaft
  public struct TCANMsg
  {
    public uint   ID;   // max. 2047 bzw. 536870911 - CAN-Code
    public ushort MsgType; // Botschaftstyp
    public ushort Len;    // Datenlänge (0..8)
    public ulong  Data; // 8 Bytes Nutzdaten
  }

  // Struktur einer CAN-Botschaft
  public struct TCANMsgEx
  {
	public uint   ID;       // max. 2047 bzw. 536870911 - CAN-Code
	public ushort MsgType;  // Botschaftstyp
	public ushort Len;      // Datenlänge (0..8)
	public ulong  Data;     // 8 Bytes Nutzdaten
    public ulong  Tick;     // 50us/74us Zeitstempel
  }

  //----------------------------
  // Initialisierung und Programmabschluss
  //----------------------------
  [ DllImport(  "canapi.dll",
				EntryPoint="CAN_OpenDevice",
				CharSet=CharSet.Ansi, 
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]
	
  public static extern uint OpenDevice
  (
	string DeviceName
  );

  [ DllImport(  "canapi.dll",
				EntryPoint="CAN_CloseDevice",
				CharSet=CharSet.Ansi, 
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]
	
  public static extern uint CloseDevice();

  [ DllImport(  "canapi.dll",
				EntryPoint="CAN_Init",
				CharSet=CharSet.Ansi, 
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]
	
  public static extern uint Init
  (
	ushort BTR0BTR1
  );

  [ DllImport(  "canapi.dll",
				EntryPoint="CAN_Close",
				CharSet=CharSet.Ansi, 
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]
	
  public static extern uint Close();

  //----------------------------
  // Hardwarestatus
  //----------------------------
  [ DllImport(  "canapi.dll",
				EntryPoint="CAN_Status",
				CharSet=CharSet.Ansi, 
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]
	
  public static extern uint Status();

  //----------------------------
  // Lese- und Sendefunktionen
  //----------------------------
  [ DllImport(  "canapi.dll",
				EntryPoint="CAN_Write",
				CharSet=CharSet.Ansi, 
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]
	
  public static extern uint Write
  (
     ref TCANMsg Msg
  );

  [ DllImport(  "canapi.dll",
				EntryPoint="CAN_Read",
				CharSet=CharSet.Ansi, 
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]
	
  public static extern uint Read
  (
    out TCANMsg Msg
  );

  [ DllImport(  "canapi.dll",
				EntryPoint="CAN_ReadEx",
				CharSet=CharSet.Ansi, 
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]
	
  public static extern uint Read
  (
	out TCANMsgEx Msg
  );

  //----------------------------
  // Versionsinformation auslesen
  //----------------------------
  [ DllImport(  "canapi.dll",
				EntryPoint="CAN_VersionInfo",
				CharSet=CharSet.Ansi, 
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]
	
  public static extern uint VersionInfo(StringBuilder text);

  [ DllImport(  "canapi.dll",
				EntryPoint="CAN_SetParam",
				CharSet=CharSet.Ansi, 
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]
	
  public static extern uint SetParam
  (
	   uint Param,
	ref uint Value,
	   uint ValueSize
  );

  [ DllImport(  "canapi.dll",
				EntryPoint="CAN_SetParam",
				CharSet=CharSet.Ansi, 
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]
	
  public static extern uint SetParam
  (
	   uint Param,
	 string Value,
	   uint ValueSize
  );

  [ DllImport(  "canapi.dll",
				EntryPoint="CAN_GetParam",
				CharSet=CharSet.Ansi, 
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]
  public static extern uint GetParam
  (
	   uint Param,
	out uint Value,
	   uint BuffSize
  );

  [ DllImport(  "canapi.dll",
				EntryPoint="CAN_GetParam",
				CharSet=CharSet.Ansi, 
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]
  public static extern uint GetParam
  (
	   uint Param,
	StringBuilder Value,
	   uint BuffSize
  );

  //----------------------------
  // Auslieferzustand der (P)Leafs wiederherstellen
  //----------------------------
  [ DllImport(  "canapi.dll",
				EntryPoint="CAN_SetBUSON",
				CharSet=CharSet.Ansi, 
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]

  public static extern uint CAN_SetBUSON();
}
