// Stand-in for the native W32_ACEInterface library: the interface object, 4 bytes that hold the handle
// of its session on the stand-in ACE server.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct CW32_ACEInterface
{
    internal int m_hSession;

    // visitor management is a licensed feature
    public bool bVisitorMgmt
    {
        get { return licenceKeyStatus == API_LICENCE_KEY_STATUS_T.LICENCE_KEY_VALID; }
    }

    public API_LICENCE_KEY_STATUS_T licenceKeyStatus
    {
        get { return ACEServer.GetSession(m_hSession).m_LicenceKeyStatus; }
    }
}
