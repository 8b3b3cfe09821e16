// Stand-in for the native W32_ACEInterface library: the calls that the managed API and the tests make.
// Memory and strings are handled here; every call on a session goes to the stand-in ACE server
// (ACEServer.cs) and is kept as the session's last return code.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Data.Sqlite;

public static unsafe class Module1
{
    // the string table; handle 0 is the empty string
    private static readonly Dictionary<int, IntPtr> s_Strings = new Dictionary<int, IntPtr> { { 0, Marshal.StringToHGlobalUni("") } };
    private static readonly Dictionary<API_RETURN_CODES, int> s_ReturnCodeStrings = new Dictionary<API_RETURN_CODES, int>();
    private static int s_hNextString = 1;

    #region memory

    public static void* @new(uint size)
    {
        return (void*)Marshal.AllocHGlobal((int)size);
    }

    public static void delete(void* p, uint size)
    {
        Marshal.FreeHGlobal((IntPtr)p);
    }

    public static void free(void* p)
    {
        Marshal.FreeHGlobal((IntPtr)p);
    }

    public static void FreeMemory(void* p)
    {
        Marshal.FreeHGlobal((IntPtr)p);
    }

    /// <summary>
    /// In this stub, __ExceptionPtrCopy copies only the first 8 bytes of the source into the target
    /// (0 when the source is null) and takes no reference on any exception. The MSVC runtime's
    /// __ExceptionPtrCopy instead copy-constructs the target exception_ptr, so both share ownership
    /// of the source's exception.
    /// </summary>
    public static void __ExceptionPtrCopy(void* pTarget, void* pSource)
    {
        *(long*)pTarget = pSource == null ? 0 : *(long*)pSource;
    }

    /// <summary>
    /// In this stub, __ExceptionPtrDestroy only zeroes the first 8 bytes and frees nothing. The
    /// MSVC runtime's __ExceptionPtrDestroy runs the exception_ptr destructor, which releases its
    /// reference to the exception.
    /// </summary>
    public static void __ExceptionPtrDestroy(void* pTarget)
    {
        *(long*)pTarget = 0;
    }

    #endregion

    #region strings

    // pAceString points to the handle of an AceString
    public static char* GetStringBuffer(void* pAceString)
    {
        return (char*)s_Strings[*(int*)pAceString];
    }

    public static char* GetLabelText(AceLabelHandle* pLabel)
    {
        return GetStringBuffer(pLabel);
    }

    public static void ACEDeleteString(int hString)
    {
        IntPtr pszString;
        if (hString != 0 && s_Strings.Remove(hString, out pszString))
            Marshal.FreeHGlobal(pszString);
    }

    public static char* GetReturnCodeString(CW32_ACEInterface* pACEInterface, API_RETURN_CODES nRetCode)
    {
        int hString;
        if (!s_ReturnCodeStrings.TryGetValue(nRetCode, out hString))
        {
            hString = s_hNextString++;
            s_Strings[hString] = Marshal.StringToHGlobalUni(ReturnCodeTexts.Text(nRetCode));
            s_ReturnCodeStrings[nRetCode] = hString;
        }
        return (char*)s_Strings[hString];
    }

    #endregion

    #region session

    public static CW32_ACEInterface* ConstructInterface(CW32_ACEInterface* pACEInterface)
    {
        pACEInterface->m_hSession = ACEServer.OpenSession();
        return pACEInterface;
    }

    public static void DestructInterface(CW32_ACEInterface* pACEInterface)
    {
        ACEServer.CloseSession(pACEInterface->m_hSession);
    }

    public static API_RETURN_CODES LoginInterface(CW32_ACEInterface* pACEInterface, char* pszUserName, char* pszPassword, char* pszServerName)
    {
        ACESession session = ACEServer.GetSession(pACEInterface->m_hSession);
        session.m_LastReturnCode = ACEServer.Login(new string(pszUserName), new string(pszPassword), new string(pszServerName));
        session.m_bLoggedIn = session.m_LastReturnCode == API_RETURN_CODES.API_E_NO_ERROR;
        return session.m_LastReturnCode;
    }

    public static void LogoutInterface(CW32_ACEInterface* pACEInterface)
    {
        ACEServer.GetSession(pACEInterface->m_hSession).m_bLoggedIn = false;
    }

    public static API_RETURN_CODES GetLastReturnCode(CW32_ACEInterface* pACEInterface)
    {
        return ACEServer.GetSession(pACEInterface->m_hSession).m_LastReturnCode;
    }

    // runs a call of a logged in session on the server and keeps its return code
    private static API_RETURN_CODES Call(CW32_ACEInterface* pACEInterface, Func<API_RETURN_CODES> call)
    {
        ACESession session = ACEServer.GetSession(pACEInterface->m_hSession);
        try
        {
            session.m_LastReturnCode = session.m_bLoggedIn ? call() : API_RETURN_CODES.API_E_NOT_LOGGED_IN;
        }
        catch (SqliteException)
        {
            session.m_LastReturnCode = API_RETURN_CODES.API_E_SQL_ERROR;
        }
        return session.m_LastReturnCode;
    }

    #endregion

    #region commands

    // the stand-in grants access at every device while a MAC is available
    public static API_RETURN_CODES RequestGrantAccess(CW32_ACEInterface* pACEInterface, int iDeviceNo)
    {
        return Call(pACEInterface, ACEServer.RequestGrantAccess);
    }

    public static API_RETURN_CODES RequestSwitchMAC(CW32_ACEInterface* pACEInterface)
    {
        return Call(pACEInterface, ACEServer.RequestSwitchMAC);
    }

    #endregion

    #region records and queries

    public static API_RETURN_CODES AddRecord(CW32_ACEInterface* pACEInterface, string table, IDictionary<string, string> fields, out string id)
    {
        string newId = null;
        API_RETURN_CODES nRetCode = Call(pACEInterface, () => ACEServer.AddRecord(table, fields, out newId));
        id = newId;
        return nRetCode;
    }

    public static API_RETURN_CODES GetRecord(CW32_ACEInterface* pACEInterface, string table, string id, IDictionary<string, string> fields)
    {
        return Call(pACEInterface, () => ACEServer.GetRecord(table, id, fields));
    }

    public static API_RETURN_CODES UpdateRecord(CW32_ACEInterface* pACEInterface, string table, string id, IDictionary<string, string> fields)
    {
        return Call(pACEInterface, () => ACEServer.UpdateRecord(table, id, fields));
    }

    public static API_RETURN_CODES DeleteRecord(CW32_ACEInterface* pACEInterface, string table, string id)
    {
        return Call(pACEInterface, () => ACEServer.DeleteRecord(table, id));
    }

    public static API_RETURN_CODES Select(CW32_ACEInterface* pACEInterface, string statement, List<Dictionary<string, string>> rows)
    {
        return Call(pACEInterface, () => ACEServer.Select(statement, rows));
    }

    #endregion
}
