// Stand-in for the ACE server that the native W32_ACEInterface library talks to: sessions, the login
// check, the licence status, the MACs and the store. The store is an in-memory SQLite database, one per
// process, created at the first login from the seed ACEServer.sql.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Data.Sqlite;

internal class ACESession
{
    internal bool m_bLoggedIn;
    internal API_RETURN_CODES m_LastReturnCode;
    // the stand-in has no licence key
    internal API_LICENCE_KEY_STATUS_T m_LicenceKeyStatus = API_LICENCE_KEY_STATUS_T.LICENCE_KEY_NOT_FOUND;
}

internal static class ACEServer
{
    private const string ServerName = "localhost";
    // while the MACs switch over, none of them is available
    private static readonly TimeSpan s_MacSwitchTime = TimeSpan.FromSeconds(30);
    private static readonly Dictionary<int, ACESession> s_Sessions = new Dictionary<int, ACESession>();
    private static int s_hNextSession = 1;
    private static DateTime s_MacsAvailableAt = DateTime.MinValue;
    private static SqliteConnection s_Store;

    #region sessions

    internal static int OpenSession()
    {
        int hSession = s_hNextSession++;
        s_Sessions[hSession] = new ACESession();
        return hSession;
    }

    internal static void CloseSession(int hSession)
    {
        s_Sessions.Remove(hSession);
    }

    internal static ACESession GetSession(int hSession)
    {
        return s_Sessions[hSession];
    }

    internal static API_RETURN_CODES Login(string userName, string password, string serverName)
    {
        if (!string.Equals(serverName, ServerName, StringComparison.OrdinalIgnoreCase))
            return API_RETURN_CODES.API_E_UNKNOWN_SERVER;
        if (Query("SELECT LOGINNAME FROM USERS WHERE LOGINNAME = @p0 AND PASSWORD = @p1", userName, password).Count == 0)
            return API_RETURN_CODES.API_E_LOGIN_FAILED;
        return API_RETURN_CODES.API_E_NO_ERROR;
    }

    #endregion

    #region commands

    internal static API_RETURN_CODES RequestGrantAccess()
    {
        return DateTime.UtcNow < s_MacsAvailableAt ? API_RETURN_CODES.API_E_NO_MAC_AVAILABLE : API_RETURN_CODES.API_E_NO_ERROR;
    }

    internal static API_RETURN_CODES RequestSwitchMAC()
    {
        s_MacsAvailableAt = DateTime.UtcNow + s_MacSwitchTime;
        return API_RETURN_CODES.API_E_NO_ERROR;
    }

    #endregion

    #region records

    // The first column of a table is the id of its records. Fields that are no column of the table are
    // the record's custom fields.
    internal static API_RETURN_CODES AddRecord(string table, IDictionary<string, string> fields, out string id)
    {
        List<string> columns = Columns(table);
        string lastName;
        id = null;
        if (FindColumn(columns, "LASTNAME") != null && (!fields.TryGetValue("LASTNAME", out lastName) || string.IsNullOrEmpty(lastName)))
            return API_RETURN_CODES.API_E_LASTNAME_MISSING;
        id = Random.Shared.NextInt64().ToString("X16");
        Execute("INSERT INTO " + table + " (" + columns[0] + ") VALUES (@p0)", id);
        WriteFields(table, columns, id, fields);
        return API_RETURN_CODES.API_E_NO_ERROR;
    }

    internal static API_RETURN_CODES GetRecord(string table, string id, IDictionary<string, string> fields)
    {
        List<Dictionary<string, string>> rows = FindRecord(table, Columns(table), id);
        if (rows.Count == 0)
            return API_RETURN_CODES.API_E_DBADDRESS_ERROR;
        foreach (KeyValuePair<string, string> column in rows[0])
            fields[column.Key] = column.Value;
        foreach (Dictionary<string, string> customField in Query("SELECT FIELDNAME, FIELDVALUE FROM CUSTOMFIELDVALUES WHERE RECORDID = @p0", id))
            fields[customField["FIELDNAME"]] = customField["FIELDVALUE"];
        return API_RETURN_CODES.API_E_NO_ERROR;
    }

    internal static API_RETURN_CODES UpdateRecord(string table, string id, IDictionary<string, string> fields)
    {
        List<string> columns = Columns(table);
        if (FindRecord(table, columns, id).Count == 0)
            return API_RETURN_CODES.API_E_DBADDRESS_ERROR;
        WriteFields(table, columns, id, fields);
        return API_RETURN_CODES.API_E_NO_ERROR;
    }

    internal static API_RETURN_CODES DeleteRecord(string table, string id)
    {
        if (Execute("DELETE FROM " + table + " WHERE " + Columns(table)[0] + " = @p0", id) == 0)
            return API_RETURN_CODES.API_E_DBADDRESS_ERROR;
        Execute("DELETE FROM CUSTOMFIELDVALUES WHERE RECORDID = @p0", id);
        return API_RETURN_CODES.API_E_NO_ERROR;
    }

    // runs a statement that only reads
    internal static API_RETURN_CODES Select(string statement, List<Dictionary<string, string>> rows)
    {
        Execute("PRAGMA query_only = 1");
        try
        {
            rows.AddRange(Query(statement));
        }
        finally
        {
            Execute("PRAGMA query_only = 0");
        }
        return API_RETURN_CODES.API_E_NO_ERROR;
    }

    private static List<string> Columns(string table)
    {
        return Query("SELECT name FROM pragma_table_info(@p0)", table).ConvertAll(row => row["name"]);
    }

    private static string FindColumn(List<string> columns, string name)
    {
        return columns.Find(column => string.Equals(column, name, StringComparison.OrdinalIgnoreCase));
    }

    private static List<Dictionary<string, string>> FindRecord(string table, List<string> columns, string id)
    {
        return Query("SELECT * FROM " + table + " WHERE " + columns[0] + " = @p0", id);
    }

    private static void WriteFields(string table, List<string> columns, string id, IDictionary<string, string> fields)
    {
        foreach (KeyValuePair<string, string> field in fields)
        {
            string column = FindColumn(columns, field.Key);
            if (column == null)
                Execute("INSERT OR REPLACE INTO CUSTOMFIELDVALUES (RECORDID, FIELDNAME, FIELDVALUE) VALUES (@p0, @p1, @p2)", id, field.Key, field.Value);
            else if (column != columns[0])
                Execute("UPDATE " + table + " SET " + column + " = @p0 WHERE " + columns[0] + " = @p1", field.Value, id);
        }
    }

    #endregion

    #region store

    private static SqliteConnection Store
    {
        get
        {
            if (s_Store == null)
            {
                s_Store = new SqliteConnection("Data Source=:memory:");
                s_Store.Open();
                using (StreamReader seed = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("ACEServer.sql")))
                    Execute(seed.ReadToEnd());
            }
            return s_Store;
        }
    }

    private static SqliteCommand Command(string statement, object[] values)
    {
        SqliteCommand command = Store.CreateCommand();
        command.CommandText = statement;
        for (int i = 0; i < values.Length; i++)
            command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
        return command;
    }

    private static int Execute(string statement, params object[] values)
    {
        using (SqliteCommand command = Command(statement, values))
            return command.ExecuteNonQuery();
    }

    private static List<Dictionary<string, string>> Query(string statement, params object[] values)
    {
        List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
        using (SqliteCommand command = Command(statement, values))
        using (SqliteDataReader reader = command.ExecuteReader())
        {
            while (reader.Read())
            {
                Dictionary<string, string> row = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < reader.FieldCount; i++)
                    row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetString(i);
                rows.Add(row);
            }
        }
        return rows;
    }

    #endregion
}
