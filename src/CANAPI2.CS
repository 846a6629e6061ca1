using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

//--------------------------------------------------------------------
// Module : canapi2.cs
// Description : Definition of PCAN-API Interface
//********************************************************************************
// Einbinden der PCAN-Light Funktionen aus CANAPI2.DLL

class CanApi2
{
  public const uint MAX_STANDARD_ID = 0x7FF;
  public const uint MAX_EXTENDED_ID = 0x1FFFFFFF;

  // physikalische Baudrate der Busleitung
  // (die deutlich geringere Datenrate hängt von der Systemverzögerung ab)
  public const int BAUD_1M = 0x0014;
  public const int BAUD_500K = 0x001C;
  public const int BAUD_250K = 0x011C;
  public const int BAUD_125K = 0x031C;
  public const int BAUD_100K = 0x432F;
  public const int BAUD_50K = 0x472F;
  public const int BAUD_20K = 0x532F;
  public const int BAUD_10K = 0x672F;
  public const int BAUD_5K = 0x7F7F;

  // Fehlercode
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

  public const int ERRMASK_ILLHANDLE = 0x1C00;      // häufige Fehlerursache: die zugehörige Hardware ist nicht
  // vorhanden oder die Handles wurden nicht in der richtigen Reihenfolge initialisiert
  public const int ERR_HWINUSE = 0x0400;              // Hardware => bereits durch ein anderes Netzwerk verwendet
  public const int ERR_NETINUSE = 0x0800;              // Netzwerk => bereits mit einem Client verbunden
  public const int ERR_ILLHW = 0x1400;              // Hardware => ist nicht vorhanden oder wurde nicht initialisiert
  public const int ERR_ILLNET = 0x1800;              // Netzwerk => ist nicht vorhanden oder wurde nicht mit der Hardware verbunden
  public const int ERR_ILLCLIENT = 0x1C00;              // Client => ist nicht vorhanden oder wurde nicht mit dem Netzwerk verbunden

  public const int ERR_RESOURCE = 0x2000;      // Resourcefehler, z.B. Auswahl einer nicht vorhanden Funktion
  public const int ERR_ILLPARAMTYPE = 0x4000;      // unzulässiger Parametertyp für die angegebene Funktion angegeben
  public const int ERR_ILLPARAMVAL = 0x8000;      // unerlaubter Parameterwert für die Funktion angegeben
  public const int ERR_UNKNOWN = 0x10000;     // unbekannter bzw. nicht definierter Fehler


  public const int ERR_ANYBUSERR = 
  (ERR_BUSLIGHT | ERR_BUSHEAVY | ERR_BUSOFF);

  //--- zusätzliche Parameter für die Funktion CAN_GetDriverName() ---
  public const int DRIVERTYPE_UNKNOWN     = 0;
  public const int DRIVERTYPE_9X          = 1;
  public const int DRIVERTYPE_NT          = 2;
  public const int DRIVERTYPE_WDM         = 3;

  // Parameter für die Funktionen CAN_Set/GetHwParam       
  //-----------------------------------
  public const int PARAM_BUSERROR       = 1; // Anzahl Busfehler seit CAN_Init
  public const int PARAM_HWDRIVERNR		= 2; // Treibernummer z.B. PCI_DRVNR
  public const int PARAM_NAME           = 3; // Hardwarename (lesen)
  public const int PARAM_HWPORT        	= 4; // IO-Portadresse (lesen)
  public const int PARAM_HWINT          = 5; // Interrupt Nummer (lesen)
  public const int PARAM_HWNET          = 6; // Network-Handle dieser Hardware
  public const int PARAM_BAUDRATE       = 7; // aktuelle Baudrate in hex (siehe BAUD_xxx)
  public const int PARAM_ACCCODE_EXTENDED   = 8; // aktueller Acceptance-Code für Extended-Frames
  public const int PARAM_ACCMASK_EXTENDED   = 9; // aktuelle Acceptance-Maske für Extended-Frames
  public const int PARAM_ACTIVE			    = 10;// aktive Hardware
  public const int PARAM_XMTQUEUEFILL       = 11;// Anzahl von Botschaft im Sendepuffer
  public const int PARAM_RCVQUEUEFILL       = 12;// Anzahl von Botschaft im Empfangspuffer
  public const int PARAM_RCVMSGCNT			= 13;// Counter (Byte) empfangener Botschaften seit CAN_Init
  public const int PARAM_RCVBITCNT			= 14;// Counter (Bit) empfangener Botschaften seit CAN_Init
  public const int PARAM_XMTMSGCNT			= 15;// Counter (Byte) versendeter Botschaften seit CAN_Init
  public const int PARAM_XMTBITCNT			= 16;// Counter (Bit) versendeter Botschaften seit CAN_Init
  public const int PARAM_MSGCNT				= 17;// Counter (Byte) gesendeter und empfangener Botschaften seit CAN_Init
  public const int PARAM_BITCNT			    = 18;// Counter (Bit) gesendeter und empfangener Botschaften seit CAN_Init
  public const int PARAM_NETHW				= 19;// zugeordnete Netzwerke einer Hardware		(nur lesbar)
  public const int PARAM_NETCLIENTS			= 20;// zugeordnete Clients eines Netzwerkes		(nur lesbar)
  public const int PARAM_HWND				= 21;// Wakeup Handle (Window Handle) setzen/lesen
  public const int PARAM_CLNETS				= 22;// zugeordnete Netzwerke eines Clients		(nur lesbar)
  public const int PARAM_XMTBUFFSIZE		= 23;// obsolet: Sendepuffergröße             
  public const int PARAM_XMTQUEUESIZE		= 23;// alt. Bez.: Sendepuffergröße           
  public const int PARAM_RCVBUFFSIZE		= 24;// obsolet: Empfangspuffergröße          
  public const int PARAM_RCVQUEUESIZE		= 24;// alt. Bez.: Empfangspuffergröße        
  public const int PARAM_ONRCV_TRESHOLD		= 25;// OnReceive-Event/Message Mindestanzahl vollständiger Botschaften im Empfangspuffer seit dem letzen Aufruf
  public const int PARAM_ONRCV_EVENT_HANDLE	= 26;// OnReceive-Event: Event-Handle
  public const int PARAM_ONRCV_EVENT_PULSE	= 27;// OnReceive-Event: Pulse-Event-Ausgabe
  public const int PARAM_SELF_RECEIVE		= 28;// eigene Botschaften per IO CAN_Write und CAN_Read
  public const int PARAM_DELAYED_MESSAGE_DISTRIBUTION= 29;// 1 bis 255 um Botschaften in 1us-Schritten zu verzögern; 0 nach Ablauf; (synchronisierte Verteilung)
  public const int PARAM_HW_OEM_ID			= 30;// bei Hardware mit OEM_ID mit dieser Id wird die Hardware aktiv 
  public const int PARAM_LOCATION_INFO      = 31;// Fehlerlokalisations-String
  public const int PARAM_HWBUS              = 32;// Bus, in der eine Hardware installiert ist (abhängig vom Hardware-Typ)
  public const int PARAM_HWDEVICE           = 33;// Geräteslot-Nummer (abhängig vom Hardware-Typ)
  public const int PARAM_HWFUNCTION         = 34;// Funktionsteil eines Multikanaladapters
  public const int PARAM_HWCONTROLLER       = 35;// Controllernummer bei Multikanaladaptern
  public const int PARAM_UNLOCKCODE         = 36;// Ergebniscode der Hardware Freischaltung (nur lesbar) - siehe CAN_UNLOCK_xxx
  public const int PARAM_DRIVERTYPE         = 37;// Typ des installierten Treibers (nur lesbar)
  public const int PARAM_BUSLOAD			= 38;// Busauslastung in Prozent * 100 (siehe CAN_LOAD_xxx) (nur lesbar)
  public const int PARAM_ANALOG0			= 39;// analog channel 0 (nur lesbar)
  public const int PARAM_ANALOG1			= 40;// analog channel 1 (nur lesbar)
  public const int PARAM_ANALOG2			= 41;// analog channel 2 (nur lesbar)
  public const int PARAM_ANALOG3			= 42;// analog channel 3 (nur lesbar)
  public const int PARAM_ANALOG4			= 43;// analog channel 4 (nur lesbar)
  public const int PARAM_ANALOG5			= 44;// analog channel 5 (nur lesbar)
  public const int PARAM_ANALOG6			= 45;// analog channel 6 (nur lesbar)
  public const int PARAM_ANALOG7			= 46;// analog channel 7 (nur lesbar)
  public const int PARAM_CHIP_QUARTZ		= 47;// Quarz des CAN-Chips bzw. der CAN-Controllers
  public const int PARAM_CHIP_TIMING        = 48;// max. Bitrate des CAN-Chips bzw. der CAN-Controllers
  public const int PARAM_LISTEN_ONLY        = 49;// Listen-Only-Mode
  public const int PARAM_HW_DEVICENR        = 50;// Seriennummer des angeschlossenen USB-Device (nur lesbar)
  public const int PARAM_HW_SERNR           = 51;// Serialnummer + Devicenumber des angeschlossenen USB-Device (nur lesbar)
  public const int PARAM_ISRTIMEOUT         = 52;// Timeout für den on-chip Status nach dem letzten ISR in ms (nur lesbar)
  public const int PARAM_RCVERRFRAMES       = 53;// Anzahl High-Level-ErrorFrames, welche seit der Initialisierung empfangen wurden
  public const int PARAM_ACCCODE_STD  		= 54;// akt. Acceptance-Code für Standard-Frames
  public const int PARAM_ACCMASK_STD		= 55;// akt. Acceptance-Maske für Standard-Frames
  public const int PARAM_EXACT_11BIT_FILTER	= 56;// Compare-Modus für 11Bit IDs (true: exact, false: range)
  public const int PARAM_USER_LOCATION_INFO = 57;// Benutzer definierter String
  public const int PARAM_SELECT_LED         = 58;// USB-Device ausgewählt (blinkende LED)
  public const int PARAM_FIRMWARE_MAJOR     = 59;// Haupt Firmware Version
  public const int PARAM_FIRMWARE_MINOR     = 60;// Firmware Version nach "."
  public const int PARAM_FCPU				= 61;// Systemtakt der CPU in Hz
  public const int PARAM_USBACTIVATEDELAY   = 64;// Verzögert die Aktivierung des USB-Moduls um x ms
  public const int PARAM_TIMERFIX			= 65;// Menschliche Zeitauflösung fixieren f. USB
  public const int PARAM_NET_MASTER		    = 66;// Parameter void NET_Master aktiv/nicht aktiv (nur lesbar) (True/False)
  public const int PARAM_SDO_MODE		    = 67;// Parameter SDO-Betriebsmodus (True/False)
  public const int PARAM_SDO_QUEUEFILL		= 72;// Befüllung der SDO-Queue
  public const int PARAM_SDO_STATUS		    = 73;// Statuswert der SDO-Queue
  public const int PARAM_DELAYXMTQUEUEFILL  = 74;// Befüllung der DelayXMT-Queue
  public const int PARAM_DELAYXMTBUFFSIZE	= 75;// Größe der Delay XMT-Queue
  public const int PARAM_DELAYXMTQUEUESIZE	= 75;// Größe der Delay XMT-Queue (alt. Bez.)
  public const int PARAM_SDO_SUPPORT        = 76;// SDO-Unterstützung: Node-Ausschluss möglich
  public const int PARAM_SDO_NET_MASTER		= 77;// SDO: Funktion CAN_NetMaster: auf TRUE setzen, um N1_ManageNetwork bei Netzwerkbetrieb auszuschließen/rückgängig zu machen
  public const int PARAM_SDO_RECEIVE		= 78;// Statusmeldungen/ Botschaften aus der CAN_SDO lesen (statt ps CAN_Read); Bit 0: 0=>CAN_SDO_Read, 1=>alle Daten; Bit1: no heartbeat ist Meldung

  //-----------------------------------
  public const int MAX_HCANHW          = 16;
  public const int MAX_HCANNET         = 32;
  public const int MAX_HCANCLIENT      = 32;
  public const int MAX_HCANCLIENT_LIGHT = 3;
  public const int MAX_NETNAMELEN       = 20;
  public const int MAX_CLIENTNAMELEN    = 20;
  public const int MAX_DRIVERNAMELEN    = 32;
  public const int DIAGBUFFLEN          = 2048;

  //---- Botschaftstypen ----
  public const byte MSGTYPE_STANDARD    = 0x00;
  public const byte MSGTYPE_RTR         = 0x01;
  public const byte MSGTYPE_EXTENDED    = 0x02;
  public const byte MSGTYPE_PARAMETER   = 0x20;
  public const byte MSGTYPE_ERRFRAME    = 0x40;
  public const byte MSGTYPE_STATUS      = 0x80;

  //-----------------------------------
  public struct TCANMsg
  {
    public uint       ID;    // 11/29 bit Code
    public byte    MsgType;  // Bits aus MSGTYPE_*
    public byte        Len;  // Distanz/Länge der Daten von 0 bis 8
    public ulong      Data;  // 8 Datenbytes hex: Bendixaufnahme beginnt rechtsseitig z.B.: DLC=1 MSB < 00 00 00 00 00 00 00 DD >LSB
  };                         //               z.B.: DLC=8 MSB < 88 77 66 55 44 33 22 11 >LSB

  public struct TCANRcvMsg
  {
	public TCANMsg	      msgbuff; // empfangene Botschaft
	public byte		          hNet; // von welchem Bus die Botschaft empfangen wurde
	public TCANTimestamp  rcvtime; // die genaue Empfangszeit
  };

  public struct TCANTimestamp       // Timestamp für eine empfangene Botschaft
  {
	public uint		      millis;           // Milliseconds
	public ushort	      millis_overflow;	// Rollover-Counter der Milliseconds
	public ushort	      micros;			    // Microseconds
  };

	//******************************************************************************
	//----- Schnittstellenfunktionen für das Betriebssystem --------
	//-------------------------------------------------------------------------------
	[ DllImport("canapi2.dll",
				 EntryPoint="CAN_GetDeviceName",
				 CharSet=CharSet.Ansi, 
				 CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall
				)
	]

	public static extern uint GetDeviceName
	(
		StringBuilder name  // Strukturzeiger der Devicenamen
	);

	[ DllImport("canapi2.dll",
				 EntryPoint="CAN_SetDeviceName",
				 CharSet=CharSet.Ansi, 
				 CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall
			)
	]

	public static extern uint SetDeviceName
	(
		StringBuilder name  // Devicename im ANSI-Format
	);

	//******************************************************************************

  // Initialisierung und Abschluss des Programms, Bereitstellen der Hardware

  [ DllImport( "canapi2.dll",
			   EntryPoint=      "CAN_RegisterHardware",
			   CharSet=         CharSet.Ansi,
			   CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]

  public static extern uint RegisterHardware
  (
       byte hHw,         // Handle für die zu registrierende Hardware (0..MAX_HCANHW-1)
     ushort wDriverNo,   // Nummer des zu verwendenden Treibers (default: 0)
     ushort wBusID,      // definiert den Programm- bzw. Hardwaretyp z.B. PCI_DRVNR, USB_DRVNR
	      uint dwPortBase, // I/O-Basisadresse
	    ushort wIntNo      // Interruptnummer
  );

  [ DllImport( "canapi2.dll",
			  EntryPoint=      "CAN_RegisterHardwarePCI",
			  CharSet=         CharSet.Ansi,
			  CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]

  public static extern uint RegisterHardwarePCI
  (
	byte	hHw,			        // Handle für die zu registrierende Hardware (0..MAX_HCANHW-1)
	ushort	wDriverNo,       // Nummer des zu verwendenden Treibers (Default: PCI_DRVNR)
	uint	dwPCIslotBus,    // PCI-Bus
	uint	dwPCIslotDevice, // PCI-Device
	uint	dwPCIslotFunction,// für Multikanaladapter: PCI-Function (Ausgangsstellung: 0)
	uint    dwControllerNo   // für Multikanaladapter: Controllernummer (Ausgangsstellung: 0)
  );
  
  [ DllImport (  "canapi2.dll",
				EntryPoint=      "CAN_RegisterNet",
				CharSet=         CharSet.Ansi,
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]

  public static extern uint RegisterNet
  (
       byte hNet,             // handle des zu erzeugenden Netzwerkes (0..MAX_HCANNET-1)
     string strName,          // symbolischer Name des Netzwerkes (darf 0 sein)
       byte hHw,              // Hardware (Typ) die mit dem Netzwerk verbunden wird
	   uint	wBTR0BTR1         // Baudratenregisterstand
  );

  [ DllImport ( "canapi2.dll",
                EntryPoint=      "CAN_RemoveNet",
                CharSet=         CharSet.Ansi,
                CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]

  public static extern uint RemoveNet
  (
       byte hNet   // hHw, das zu entfernen ist
  );

  [ DllImport ( "canapi2.dll",
                EntryPoint=      "CAN_RemoveHardware",
                CharSet=         CharSet.Ansi,
                CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]

  public static extern uint RemoveHardware
  (
       byte hHw   // hHw, das zu entfernen ist
  );

  [ DllImport ( "canapi2.dll",
                EntryPoint=      "CAN_CloseAll",
                CharSet=         CharSet.Ansi,
                CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall )]

  public static extern uint CloseAll
  (
  );
	//******************************************************************************
	//-------------------------------------------------------------------------------
  [ DllImport ( "canapi2.dll",
                EntryPoint=      "CAN_Status",
                CharSet=         CharSet.Ansi,
                CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]

  public static extern uint Status
  (
      byte hHw    // Handle der Hardware, die abgefragt werden soll
  );

  [ DllImport ( "canapi2.dll",
                EntryPoint=      "CAN_ResetHardware",
                CharSet=         CharSet.Ansi,
                CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]

  public static extern uint ResetHardware
  (
      byte hHw    // Handle von hw welches zurückgesetzt werden soll
  );

  [ DllImport ( "canapi2.dll",
                EntryPoint=      "CAN_ResetClient",
                CharSet=         CharSet.Ansi,
                CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]

  public static extern uint ResetClient
  (
      byte hClient    // Handle von dem Client der zurückgesetzt werden soll
  );

	//******************************************************************************
	//---------- Lese- und Sendefunktionen ----------------------------------------
    //-------------------------------------------------------------------------------

	[ DllImport(  "canapi2.dll",
				  EntryPoint = "CAN_Write",
				  CharSet = CharSet.Ansi,
				  CallingConvention = CallingConvention.StdCall )]
  public static extern uint  Write
  (
       byte    hClient,     // interner Verweis auf den Client
       byte    hNet,        // Verweis auf den zu beschreibenden Netzwerk
    ref TCANMsg   msgbuff,  // Zeiger auf die zu sendende Botschaft
	ref TCANTimestamp sendTime // Zeiger auf die Zeitstruktur, wenn verzögertes Senden aktiviert ist
  );

	[ DllImport(  "canapi2.dll",
				  EntryPoint = "CAN_Read",
				  CharSet = CharSet.Ansi,
				  CallingConvention = CallingConvention.StdCall )]
  public static extern uint  Read
  (
      byte      hClient,    // interner Verweis auf den Client
  out TCANMsg   msgbuff,    // Zeiger auf die erhaltene CAN-Botschaft
  out byte      hNet,       // Verweis auf den zu lesenden Netzwerk
  out TCANTimestamp RcvTime // Zeit, wann die Botschaft empfangen wurde
  );
  
	[ DllImport(  "canapi2.dll",
				  EntryPoint = "CAN_Read_Multi",
				  CharSet = CharSet.Ansi,
				  CallingConvention = CallingConvention.StdCall )]

  public static extern uint Read_Multi
  (
	    byte		      hClient,			    // interner Verweis auf den Client
	ref TCANRcvMsg[]	MultiMsgBuff,		// Zeiger auf den Empfangsbuffer für die empfangenden Botschaften
		long			      nMaxMsgCount,		// max. Anzahl der zu empfangenen Botschaften
	out long			      nMsgCount 		  // Anzahl der empfangenen Botschaften
  );
	//******************************************************************************
	//----- Registrieren bzw. initialisieren des Verknüpfungszugriffes auf die Hardware
	//-------------------------------------------------------------------------------
  [ DllImport( "canapi2.dll",
               EntryPoint =  "CAN_RegisterClient",
               CharSet =  CharSet.Ansi,
               CallingConvention =  CallingConvention.StdCall )]

  public static extern uint RegisterClient
  (
	   string	lpszName,       // Programmname
         uint	hWnd,           // Programm (Form) handle
  out    byte	hClient         // Verweis auf den Client, welcher zurückzugeben ist
  );
	
	//-------------------------------------------------------------------------------
	[ DllImport( "canapi2.dll",
				EntryPoint=      "CAN_ConnectToNet",
				CharSet=         CharSet.Ansi,
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]

	public static extern uint ConnectToNet
	(
				byte	hClient,		// interner Verweis auf den Client
		 string		lpszNetName,		// Name des Netzwerkes, Verweis interner Zugriff auf die Netzwerkadmin.
		 out byte	hNet			// Verweis auf den zu lesenden Netzwerk
	);

	//-------------------------------------------------------------------------------
	[ DllImport  ("canapi2.dll",
				EntryPoint=      "CAN_RegisterMsg",
				CharSet=         CharSet.Ansi,
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]

	public static extern uint RegisterMsg 
	(
		        byte hClient,	//interner Verweis auf den Client
		        byte hNet,      // interner Verweis auf das Netzwerk
			ref TCANMsg	msg1,	// Referenz auf eine Botschaft
			ref TCANMsg	msg2    // Referenz auf zweite Botschaft (bis incl.)
	);

	//-------------------------------------------------------------------------------
	[ DllImport( "canapi2.dll",
				EntryPoint =  "CAN_SetClientFilter",
				CharSet =  CharSet.Ansi,
				CallingConvention =  CallingConvention.StdCall )]

	public static extern uint SetClientFilter 
	(
		   byte hClient,		// interner Verweis auf den Client
		   byte hNet,			//interner Verweis auf das Netzwerk
		    int nExtended,		// Filte Bereich: 1 erweiterte Botschaftsframe, 0 Standard Botschaftsframe
		   uint dwAccCode,  	// zu akzeptierender Botschaftscode
		   uint dwAccMask		// identifiziert welche Botschaften gelesen werden bzw. welches Byte wichtig ist
	);

  [ DllImport("canapi2.dll",
			  EntryPoint=      "CAN_DisconnectFromNet",
			  CharSet=         CharSet.Ansi,
			  CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]

  public static extern uint DisconnectFromNet
  (
	    byte    hClient,      // interner Verweis auf den Client
	    byte    hNet          // interner Verweis auf den Netzwerk
  );

  //-------------------------------------------------------------------------------
  [ DllImport("canapi2.dll",
              EntryPoint=      "CAN_RemoveClient",
              CharSet=         CharSet.Ansi,
              CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]
  public static extern uint RemoveClient
  (
	  byte   hClient      // von diesem Client soll das Handle gelöscht werden
  );
  //-------------------------------------------------------------------------------
  [ DllImport ( "canapi2.dll",
                EntryPoint=      "CAN_GetDriverName",
                CharSet=         CharSet.Ansi,
                CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]

  public static extern uint GetDriverName
  (
		ushort	i,      // Index
	StringBuilder	name    // Treibername
  );
  //-------------------------------------------------------------------------------
  [ DllImport("canapi2.dll",
              EntryPoint =      "CAN_Msg2Text",
              CharSet =         CharSet.Ansi,
              CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]

  public static extern uint Msg2Text
  (
	ref TCANMsg   msgbuff,
	StringBuilder text  // lesbarer Botschaftstext
  );
  //-------------------------------------------------------------------------------
  [ DllImport("canapi2.dll",
              EntryPoint=      "CAN_GetDiagnostic",
              CharSet=         CharSet.Ansi,
              CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]

  public static extern uint GetDiagnostic
  (
       StringBuilder   text  // Strukturzeiger des Buffers für die PCAN-_Diagnotic-Struktur
  );

  //-------------------------------------------------------------------------------
  [ DllImport("canapi2.dll",
              EntryPoint =      "CAN_GetSystemTime",
              CharSet =         CharSet.Ansi,
              CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]

  public static extern uint GetSystemTime
  (
	out TCANTimestamp   TimeBuff  // Zeitstempel im microsekunden Zeitformat
  );
  //-------------------------------------------------------------------------------
  [ DllImport("canapi2.dll",
              EntryPoint=      "CAN_GetErrText",
              CharSet=         CharSet.Ansi,
              CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]

  public static extern uint GetErrText
  (
       uint dwError,         // Fehlernummer, für die der Text ausgegeben werden soll
	  StringBuilder text          // Pufferzeiger für den Fehlertextpuffer.
  );
  //-------------------------------------------------------------------------------
  [ DllImport("canapi2.dll",
              EntryPoint=        "CAN_SetHwParam",
              CharSet=         CharSet.Ansi,
              CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]

  public static extern uint SetHwParam
  (
       byte hHw,      // Hardware-Handle
     ushort wParam,   // PARAM_BUSERROR
	   uint dwValue
  );

  //-------------------------------------------------------------------------------
  [ DllImport("canapi2.dll",
              EntryPoint=      "CAN_GetHwParam",
              CharSet=         CharSet.Ansi,
              CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]

  public static extern uint GetHwParam
  (
	byte hHw,      // Hardware-Handle
	ushort wParam, // PARAM_BUSERROR
	out int pBuff, // Daten FALSE (= 0) und TRUE (= else)
	ushort wBuffLen// Größe von pBuff in Byte (!)
  );

  //-------------------------------------------------------------------------------
  [ DllImport("canapi2.dll",
              EntryPoint=      "CAN_GetHwParam",
              CharSet=         CharSet.Ansi,
              CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]

  public static extern uint GetHwParam
  (
	byte hHw,      // Hardware-Handle
	     ushort wParam, // PARAM_BUSERROR
	StringBuilder pBuff, // Daten FALSE (= 0) und TRUE (= else)
	ushort wBuffLen// Größe von pBuff in Byte (!)
  );

  //-------------------------------------------------------------------------------
  [ DllImport ( "canapi2.dll",
			EntryPoint=        "CAN_SetNetParam",
			CharSet=            CharSet.Ansi,
			CallingConvention=  System.Runtime.InteropServices.CallingConvention.StdCall )]

  public static extern uint SetNetParam
  (
       byte	hNet,
     ushort	wParam, // PARAM_BUSERROR
	   uint dwValue
  );
  
  //-------------------------------------------------------------------------------
  [ DllImport( "canapi2.dll",
				EntryPoint=      "CAN_GetNetParam",
				CharSet=         CharSet.Ansi,
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]
  
  public static extern uint GetNetParam
  (
	byte hNet,      // Netzwerk-Handle
	ushort wParam, // PARAM_BUSERROR
	out int pBuff, // Daten FALSE (= 0) und TRUE (= else)
	ushort wBuffLen// Größe von pBuff in Byte (!)
  );

  //-------------------------------------------------------------------------------
  [ DllImport( "canapi2.dll",
				EntryPoint=      "CAN_GetNetParam",
				CharSet=         CharSet.Ansi,
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]
  
  public static extern uint GetNetParam
  (
	byte hNet,      // Netzwerk-Handle
	     ushort wParam, // PARAM_BUSERROR
	StringBuilder pBuff, // Daten FALSE (= 0) und TRUE (= else)
	ushort wBuffLen// Größe von pBuff in Byte (!)
  );

  //-------------------------------------------------------------------------------
  [ DllImport ( "canapi2.dll",
				EntryPoint=        "CAN_SetClientParam",
				CharSet=           CharSet.Ansi,
				CallingConvention= System.Runtime.InteropServices.CallingConvention.StdCall )]

  public static extern uint SetClientParam
  (
       byte hClient,
     ushort wParam, // PARAM_BUSERROR
	   uint dwValue
  );

  //-------------------------------------------------------------------------------
  [ DllImport( "canapi2.dll",
				EntryPoint=      "CAN_GetClientParam",
				CharSet=         CharSet.Ansi,
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]

  public static extern uint GetClientParam
  (
	byte hClient,
	ushort wParam,
	out int pBuff,
	ushort wBuffLen
  );

  //-------------------------------------------------------------------------------
  [ DllImport( "canapi2.dll",
				EntryPoint=      "CAN_GetClientParam",
				CharSet=         CharSet.Ansi,
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]

  public static extern uint GetClientParam
  (
	byte hClient,
	     ushort wParam,
	StringBuilder pBuff,
	ushort wBuffLen
  );
  
  //-------------------------------------------------------------------------------
  [ DllImport( "canapi2.dll",
              EntryPoint=      "CAN_VersionInfo",
              CharSet=         CharSet.Ansi,
              CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]

  public static extern uint VersionInfo
  (
	StringBuilder text
  );
  //-------------------------------------------------------------------------------
  [ DllImport ( "canapi2.dll",
				EntryPoint=	    "CAN_SetDriverParam",
				CharSet=        CharSet.Ansi,
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]

  public static extern uint SetDriverParam
  (
     ushort wParam, // PARAM_TIMERFIX
         int nValue
  );
  //-------------------------------------------------------------------------------
  [ DllImport ( "canapi2.dll",
				EntryPoint=      "CAN_GetDriverParam",
				CharSet=         CharSet.Ansi,
				CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall ) ]

  public static extern uint GetDriverParam
  (
     ushort wParam, // PARAM_TIMERFIX
	out   int pBuff,
     ushort wBuffLen
  );
  
  //###########################################################
  public CanApi2()
  {
  }
}
