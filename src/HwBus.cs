/// <summary>
/// Holds a bus name, a state name and the byte exposed as hBus, all fixed at construction and then
/// only read. The parameterless constructor sets empty strings and zero, while the three-argument
/// one stores its arguments unchecked.
/// </summary>
public class HwBus
{
    private string m_sHwBusName;
    private string m_sHwStateName;
    private byte m_hBus;

    public HwBus() {
        m_sHwBusName = "";
        m_sHwStateName = "";
        m_hBus = 0;
    }

    public HwBus(string sBusName, string sStateName, byte hBus) {
        m_sHwBusName = sBusName;
        m_sHwStateName = sStateName;
        m_hBus = hBus;
    }

    public string HwStateName { get { return m_sHwStateName; } }
    public string HwBusName { get { return m_sHwBusName; } }
    public byte hBus { get { return m_hBus; } }
}
