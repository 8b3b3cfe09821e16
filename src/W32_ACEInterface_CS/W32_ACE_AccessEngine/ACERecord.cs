/*
 * Keeps one table row as a case-insensitive map of field name to text and passes it to the native
 * interface through Module1 to add, read, update and delete. Typed accessors convert values with
 * the invariant culture on the way in and out. Date fields are handed out as shared ACEDateT
 * objects kept in a second map. Add and Update first write those dates back into the field map,
 * and a successful Get refreshes them in place, so objects already handed out stay current. Only a
 * successful Add or Get sets the id that Update and Delete send.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace W32_ACEInterface
{
    // The base of the record classes: a record of one table of the ACE database. Its fields are kept by
    // name as text and go to the server through the native interface of the access engine.
    public unsafe class ACERecord : IDisposable
    {
        /// <summary>
        /// GetDateTime and SetDateTime both use this exact pattern: a value such as 2007-10-03
        /// 14:05:00 parses, while text in another layout makes ParseExact throw.
        /// </summary>
        private const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        private readonly AccessEngine m_AccessEngine;
        private readonly string m_Table;
        private Dictionary<string, string> m_Fields = NewFields();
        // the date fields that the record hands out; written to the fields at Add and Update
        private readonly Dictionary<string, ACEDateT> m_Dates = new Dictionary<string, ACEDateT>();
        /// <summary>
        /// Stays empty until a successful Add or Get; Update and Delete send it as it is.
        /// </summary>
        private string m_Id = "";

        internal ACERecord(AccessEngine accessEngine, string table)
        {
            m_AccessEngine = accessEngine;
            m_Table = table;
        }

        public AccessEngine GetAccessEngine()
        {
            return m_AccessEngine;
        }

        public virtual API_RETURN_CODES_CS Add()
        {
            string id;
            WriteDates();
            // The native call receives the whole field map and returns the new id, which is stored
            // only when the call returns OK.
            API_RETURN_CODES_CS nRetCode = (API_RETURN_CODES_CS)Module1.AddRecord(m_AccessEngine.ACEInterface, m_Table, m_Fields, out id);
            if (nRetCode == API_RETURN_CODES_CS.OK)
                m_Id = id;
            return nRetCode;
        }

        public virtual API_RETURN_CODES_CS Get(string id)
        {
            // Reads into a new map so that a failed Get leaves the current fields and id
            // unchanged.
            Dictionary<string, string> fields = NewFields();
            API_RETURN_CODES_CS nRetCode = (API_RETURN_CODES_CS)Module1.GetRecord(m_AccessEngine.ACEInterface, m_Table, id, fields);
            if (nRetCode == API_RETURN_CODES_CS.OK)
            {
                m_Id = id;
                m_Fields = fields;
                // Date objects already handed out are updated in place rather than replaced.
                foreach (KeyValuePair<string, ACEDateT> date in m_Dates)
                    ReadDate(date.Key, date.Value);
            }
            return nRetCode;
        }

        public virtual API_RETURN_CODES_CS Update()
        {
            WriteDates();
            return (API_RETURN_CODES_CS)Module1.UpdateRecord(m_AccessEngine.ACEInterface, m_Table, m_Id, m_Fields);
        }

        public virtual API_RETURN_CODES_CS Delete()
        {
            return (API_RETURN_CODES_CS)Module1.DeleteRecord(m_AccessEngine.ACEInterface, m_Table, m_Id);
        }

        public virtual void Dispose()
        {
            m_Fields.Clear();
            m_Dates.Clear();
        }

        internal string GetId()
        {
            return m_Id;
        }

        internal string GetField(string name)
        {
            string value;
            // A missing field gives null instead of throwing.
            m_Fields.TryGetValue(name, out value);
            return value;
        }

        internal void SetField(string name, string value)
        {
            m_Fields[name] = value;
        }

        internal int GetInt(string name)
        {
            string value = GetField(name);
            return value == null ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
        }

        internal void SetInt(string name, int value)
        {
            SetField(name, value.ToString(CultureInfo.InvariantCulture));
        }

        internal DateTime? GetDateTime(string name)
        {
            string value = GetField(name);
            return value == null ? (DateTime?)null : DateTime.ParseExact(value, DateTimeFormat, CultureInfo.InvariantCulture);
        }

        internal void SetDateTime(string name, DateTime? value)
        {
            SetField(name, value == null ? null : value.Value.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
        }

        internal ACEBoolT GetBool(string name)
        {
            return new ACEBoolT(this, name);
        }

        internal ACEDateT GetDate(string name)
        {
            ACEDateT date;
            // The first read of a date caches its object, so later reads return the same instance
            // and edits made to it reach WriteDates.
            if (!m_Dates.TryGetValue(name, out date))
            {
                date = new ACEDateT();
                ReadDate(name, date);
                m_Dates[name] = date;
            }
            return date;
        }

        // null clears the date
        internal void SetDate(string name, ACEDateT value)
        {
            // A null value becomes an all-zero date, which WriteDates turns into a null field.
            value = value ?? new ACEDateT();
            GetDate(name).Set(value.m_iDay, value.m_iMonth, value.m_iYear);
        }

        private void ReadDate(string name, ACEDateT date)
        {
            // When Parse gives null, for example for a missing field, the date becomes all zero.
            ACEDateT value = ACEDateT.Parse(GetField(name)) ?? new ACEDateT();
            date.Set(value.m_iDay, value.m_iMonth, value.m_iYear);
        }

        // a date left at zero, as a field without a date reads, stays without a date
        private void WriteDates()
        {
            // Each cached date is compared with a new ACEDateT using ==. A date equal to it, such
            // as one set from null, is written as null; any other date is written as its text.
            foreach (KeyValuePair<string, ACEDateT> date in m_Dates)
                SetField(date.Key, date.Value == new ACEDateT() ? null : date.Value.ToString());
        }

        private static Dictionary<string, string> NewFields()
        {
            // Field names match without regard to case, so "lastname" and "LASTNAME" are the same
            // field.
            return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }
    }
}
