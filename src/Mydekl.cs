using System;

using System.Windows.Forms;
using Peak.Can.Basic;

/// <summary>
/// Contains the registry information for the most common entries
/// </summary>
public class Mydekl
{
    #region Public fields
    public string m_strRegKey;

    public string m_strClient;        
    #endregion

    #region Public methods and objects
    /// <summary>
    /// Convert a BTROBTR1 to a string
    /// </summary>
    /// <param name="btr0btr1">The baud rate value</param>
    /// <returns>The baud rate text</returns>
    public string Btr2BaudText(TPCANBaudrate btr0btr1)
    {
        // Only the nine standard rates have names; every other register value, including custom
        // timings, gives "User".
        switch (btr0btr1)
        {
            case TPCANBaudrate.PCAN_BAUD_1M: return "1 MBit/sec";

            case TPCANBaudrate.PCAN_BAUD_500K: return "500 KBit/sec";

            case TPCANBaudrate.PCAN_BAUD_250K: return "250 KBit/sec";

            case TPCANBaudrate.PCAN_BAUD_125K: return "125 KBit/sec";

            case TPCANBaudrate.PCAN_BAUD_100K: return "100 KBit/sec";

            case TPCANBaudrate.PCAN_BAUD_50K: return "50 KBit/sec";

            case TPCANBaudrate.PCAN_BAUD_20K: return "20 KBit/sec";

            case TPCANBaudrate.PCAN_BAUD_10K: return "10 KBit/sec";

            case TPCANBaudrate.PCAN_BAUD_5K: return "5 KBit/sec";

            // The same text as Localize.SUserBaud.
            default: return "User";
        }
    }

    /// <summary>
    /// Returns the rest
    /// </summary>
    /// <param name="X">The dividend</param>
    /// <param name="Y">The divisor</param>
    /// <returns>The remainder of X divided by Y</returns>
    public UInt32 MOD(UInt32 X, UInt32 Y)
    {
        // Unsigned integer division truncates, so for example 10 minus (10/3)*3 gives 1. A Y of 0
        // throws DivideByZeroException.
        return (X - ((X / Y) * Y));
    }
    
    /// <summary>
    /// Just a useful constant to be used in DLC -> Length conversions
    /// </summary>
    public ulong[] DataMasks = {	0, 0x00000000000000FF, 0x000000000000FFFF, 0x0000000000FFFFFF, 
								0x00000000FFFFFFFF, 0x000000FFFFFFFFFF, 0x0000FFFFFFFFFFFF, 0x00FFFFFFFFFFFFFF, 
								0xFFFFFFFFFFFFFFFF };
    #endregion
}

/// <summary>
/// La clase 'HwObject' maneja la lista de elementos de hardware encontrados por el cliente.
/// The class 'HwObject' manages the list of hardware items the client found.
/// </summary>
public class HwObject
{
    /// <summary>
    /// From outside read-only available. 
    /// </summary>
    private string m_HwDescript;
    /// <summary>
    /// The handle is stored as given; nothing here checks it.
    /// </summary>
    private byte m_hHw;

    /// <summary>
    /// Constructor
    /// </summary>
    public HwObject()
    {
        // The default item has handle 0 and an empty description.
        m_hHw        = 0;
        m_HwDescript = "";
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="ADescript">The hardware description</param>
    /// <param name="AhHw">The hardware handle</param>
	public HwObject(string ADescript, byte AhHw)
	{
		m_HwDescript = ADescript;
		m_hHw        = AhHw;
	}


	// read access to the private members is granted
	//
	public string HwDescript
	{
		get { return m_HwDescript; }
	}
    public byte HwHandle
	{
		get { return m_hHw; }
	}
}

/// <summary>
/// La clase 'HwBaud' gestiona la lista de elementos de velocidad de transferencia de hardware utilizados por
/// el cliente.
/// </summary>
public class HwBaud
{
    #region Private Variables
    /// <summary>
    /// Both variables are accessible from outside just read only
	/// Se puede acceder a traves de estas clases a las variables siguientes solo para leerlas.
    /// </summary>
    private string m_sHwBaudString;
    private TPCANBaudrate m_nHwBaudValue;
    #endregion

    /// <summary>
    /// Constructor de clase
    /// </summary>
	public HwBaud()
	{
		m_sHwBaudString = "";
		// 0 is not one of the named rates, so Btr2BaudText would give "User" for a
		// default-constructed item.
		m_nHwBaudValue  = 0;
	}

    /// <summary>
    /// Constructor de clase
    /// </summary>
    /// <param name="ABaudString">The baud rate text</param>
    /// <param name="ABaudValue">The baud rate value</param>
	public HwBaud(string ABaudString,TPCANBaudrate ABaudValue)
	{
		m_sHwBaudString = ABaudString;
		m_nHwBaudValue  = ABaudValue;
	}

	// Los miembros privados se van a leer
    /// <summary>
    /// 'HwBaudString' reads the value of m_sHwBaudString variable. 
    /// </summary>
    public string HwBaudString
	{
		get { return m_sHwBaudString; }
	}

    /// <summary>
    /// 'HwBaudValue' reads the value of m_nHwBaudValue variable.
    /// </summary>
	public TPCANBaudrate HwBaudValue
	{
		// Read-only, like HwBaudString: both values are set once in the constructor and cannot be
		// changed later.
		get { return m_nHwBaudValue; }
	}
}
