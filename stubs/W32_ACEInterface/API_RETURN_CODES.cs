// Stand-in for the native W32_ACEInterface library: the return codes of its calls and their texts.

public enum API_RETURN_CODES
{
    API_E_NO_ERROR = 0,
    API_E_NOT_LOGGED_IN = 1,
    API_E_LOGIN_FAILED = 2,
    API_E_UNKNOWN_SERVER = 3,
    API_E_DBADDRESS_ERROR = 4,
    API_E_LASTNAME_MISSING = 5,
    API_E_SQL_ERROR = 6,
    API_E_COLUMN_NOT_FOUND = 7,
    API_E_NO_MAC_AVAILABLE = 8
}

public enum API_LICENCE_KEY_STATUS_T
{
    LICENCE_KEY_VALID = 0,
    LICENCE_KEY_NOT_FOUND = 1
}

internal static class ReturnCodeTexts
{
    internal static string Text(API_RETURN_CODES nRetCode)
    {
        switch (nRetCode)
        {
            case API_RETURN_CODES.API_E_NO_ERROR: return "No error";
            case API_RETURN_CODES.API_E_NOT_LOGGED_IN: return "The interface is not logged in";
            case API_RETURN_CODES.API_E_LOGIN_FAILED: return "Login failed: unknown user name or wrong password";
            case API_RETURN_CODES.API_E_UNKNOWN_SERVER: return "Login failed: the ACE server was not found";
            case API_RETURN_CODES.API_E_DBADDRESS_ERROR: return "The record was not found in the database";
            case API_RETURN_CODES.API_E_LASTNAME_MISSING: return "The field LASTNAME must not be empty";
            case API_RETURN_CODES.API_E_SQL_ERROR: return "The database refused the statement";
            case API_RETURN_CODES.API_E_COLUMN_NOT_FOUND: return "The column is not part of the query result";
            case API_RETURN_CODES.API_E_NO_MAC_AVAILABLE: return "No MAC is available";
            default: return "Unknown return code " + (int)nRetCode;
        }
    }
}
