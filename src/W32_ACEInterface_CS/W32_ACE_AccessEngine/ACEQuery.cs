/*
 * Runs a SELECT through the native interface, which fills a list of rows, each mapping column
 * names to text. Select builds the statement and resets the cursor, FetchNextRow advances it, and
 * GetRowData reads from the current row, so they must be called in that order. SelectValues wraps
 * this sequence for a single column.
 */
using System;
using System.Collections.Generic;

namespace W32_ACEInterface
{
    // A read-only query on the ACE database and its rows.
    public unsafe class ACEQuery : IDisposable
    {
        private readonly AccessEngine m_AccessEngine;
        private List<Dictionary<string, string>> m_Rows = new List<Dictionary<string, string>>();
        /// <summary>
        /// Index of the row that the next FetchNextRow returns. m_Row is the current row; it is
        /// null before the first fetch and after the last one.
        /// </summary>
        private int m_iNextRow;
        private Dictionary<string, string> m_Row;

        public ACEQuery(AccessEngine accessEngine)
        {
            m_AccessEngine = accessEngine;
        }

        // SELECT columns FROM table [WHERE where]
        public API_RETURN_CODES_CS Select(string columns, string table, string where)
        {
            string statement = "SELECT " + columns + " FROM " + table;
            // The WHERE clause is added only for a non-empty filter; null or an empty string
            // selects every row.
            if (!string.IsNullOrEmpty(where))
                statement += " WHERE " + where;
            m_Rows = new List<Dictionary<string, string>>();
            m_iNextRow = 0;
            m_Row = null;
            return (API_RETURN_CODES_CS)Module1.Select(m_AccessEngine.ACEInterface, statement, m_Rows);
        }

        public bool FetchNextRow()
        {
            m_Row = m_iNextRow < m_Rows.Count ? m_Rows[m_iNextRow++] : null;
            return m_Row != null;
        }

        public API_RETURN_CODES_CS GetRowData(string column, ACEColumnValue value)
        {
            string data;
            // Before the first fetch, after the last one, or for a column the row lacks, the call
            // returns COLUMN_NOT_FOUND and leaves value untouched.
            if (m_Row == null || !m_Row.TryGetValue(column, out data))
                return API_RETURN_CODES_CS.COLUMN_NOT_FOUND;
            value.value = data;
            value.isNull = data == null;
            return API_RETURN_CODES_CS.OK;
        }

        public void Dispose()
        {
            m_Rows.Clear();
            m_Row = null;
        }

        // the values of one column in the rows that match
        internal static API_RETURN_CODES_CS SelectValues(AccessEngine accessEngine, string column, string table, string where, List<string> values)
        {
            using (ACEQuery query = new ACEQuery(accessEngine))
            {
                API_RETURN_CODES_CS nRetCode = query.Select(column, table, where);
                ACEColumnValue value = new ACEColumnValue();
                // The loop runs whatever Select returned and stops at the first row that lacks the
                // column.
                while (query.FetchNextRow() && query.GetRowData(column, value) == API_RETURN_CODES_CS.OK)
                    values.Add(value.value);
                return nRetCode;
            }
        }
    }

    public class ACEColumnValue
    {
        public string value;
        public bool isNull;
    }
}
