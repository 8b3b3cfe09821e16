/*
 * Defines the enums used by the record properties and the managed return codes. The return codes
 * take their values from the native API_RETURN_CODES, so a native result can be cast straight to
 * API_RETURN_CODES_CS.
 */
namespace W32_ACEInterface
{
    // The return codes of the managed API, numbered as the native API_RETURN_CODES.
    public enum API_RETURN_CODES_CS
    {
        API_SUCCESS = (int)API_RETURN_CODES.API_E_NO_ERROR,
        /// <summary>
        /// Shares its value with API_SUCCESS, so the two compare equal and can be used
        /// interchangeably in checks.
        /// </summary>
        OK = (int)API_RETURN_CODES.API_E_NO_ERROR,
        LOGIN_FAILED = (int)API_RETURN_CODES.API_E_LOGIN_FAILED,
        UNKNOWN_SERVER = (int)API_RETURN_CODES.API_E_UNKNOWN_SERVER,
        DBADDRESS_ERROR = (int)API_RETURN_CODES.API_E_DBADDRESS_ERROR,
        LASTNAME_MISSING = (int)API_RETURN_CODES.API_E_LASTNAME_MISSING,
        COLUMN_NOT_FOUND = (int)API_RETURN_CODES.API_E_COLUMN_NOT_FOUND
    }

    public enum ACEMaritalStateT
    {
        MS_DIVORCED = 0,
        MS_MARRIED = 1,
        MS_WIDOWED = 3
    }

    public enum ACEPersonIdentModeT
    {
        IDENTIFICATIONMODE_BASECLASS = 0,
        IDENTIFICATIONMODE_NONE = 1,
        IDENTIFICATIONMODE_TEXTUAL = 2
    }

    /// <summary>
    /// Values are implicit, counting from 0 in declaration order. ACECards stores them as integers,
    /// so reordering the members changes how stored rows read.
    /// </summary>
    public enum ACECardTypeT
    {
        CODETYPE_MIFARE,
        CODETYPE_DATAMATRIX
    }

    public enum ACECardVariationT
    {
        CODEVAR_NORMAL,
        CODEVAR_REVERSE_2,
        CODEVAR_REVERSE_4
    }

    public enum ACEVisitorIdentifyT
    {
        VIDENTIFIEDVI_CARD,
        VISITOR_PIN
    }

    public enum ACESexT
    {
        GENDER_UNKNOWN = -1,
        GENDER_MALE = 0
    }
}
