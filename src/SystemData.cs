/*
 * Lazily created single instance holding the app identifier and version plus the graphics device's
 * id and API version string, read once when Instanced is first accessed.
 */
using UnityEngine;

public class SystemData
{
    private static SystemData instanced;
    public string m_PackageName;
    public string m_AppVersion;
    public string m_SystemVersion;
    public int m_DevicesId;

    public SystemData()
    {
        m_PackageName = Application.identifier;
        m_AppVersion = Application.version;
        m_DevicesId = SystemInfo.graphicsDeviceID;
        m_SystemVersion = SystemInfo.graphicsDeviceVersion;
    }

    public static SystemData Instanced
    {
        get
        {
            if (instanced == null)
            {
                instanced = new SystemData();
            }
            return instanced;
        }
    }
}
