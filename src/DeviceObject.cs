/// <summary>
/// Holds a caption and a name that are set once by a constructor and then only read through
/// properties. The parameterless constructor makes both empty strings. The two-argument constructor
/// stores whatever it is given, null included.
/// </summary>
public class DeviceObject
{
    private string m_sDevCaption;
    private string m_sDevName;

    public DeviceObject() {
        m_sDevCaption = "";
        m_sDevName = "";
    }

    public DeviceObject(string ADevCaption, string ADevName) {
        m_sDevCaption = ADevCaption;
        m_sDevName = ADevName;
    }

    public string DeviceCaption 
    {
        get
        {
            return m_sDevCaption;
        }
    }

    public string DeviceName
    {
        get
        {
            return m_sDevName;
        }
    }
}
