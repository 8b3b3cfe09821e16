/*
 * Models times, dates and date-times as small classes that format to fixed text and parse it back,
 * plus a flag stored in a record field as "1" or "0". The base class bases equality and hashing on
 * the formatted text, so two values of the same type match when their fields format alike. Each
 * Parse returns null for null input.
 */
using System;
using System.Globalization;

namespace W32_ACEInterface
{
    // The base of the date and time values: two values are equal when their texts are.
    public abstract class ACEValueT
    {
        public static bool operator ==(ACEValueT value1, ACEValueT value2)
        {
            // Calls the static object.Equals, which is true for two nulls and false for one, and
            // otherwise uses the overridden Equals below.
            return Equals(value1, value2);
        }

        public static bool operator !=(ACEValueT value1, ACEValueT value2)
        {
            return !Equals(value1, value2);
        }

        public override bool Equals(object obj)
        {
            // Requires the exact runtime type, so a date never equals a date-time. ACETimeT(7, 5,
            // 0) and a time parsed from "07:05:00" both format as 07:05:00 and are therefore
            // equal.
            return obj != null && obj.GetType() == GetType() && obj.ToString() == ToString();
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        internal static int[] ParseParts(string text, char separator)
        {
            // Splits on the separator and parses each part as an invariant-culture integer; an
            // empty or non-numeric part makes int.Parse throw FormatException.
            return Array.ConvertAll(text.Split(separator), part => int.Parse(part, CultureInfo.InvariantCulture));
        }
    }

    public class ACETimeT : ACEValueT
    {
        public int m_iHour;
        public int m_iMinute;
        public int m_iSecond;

        public ACETimeT(int iHour, int iMinute, int iSecond)
        {
            m_iHour = iHour;
            m_iMinute = iMinute;
            m_iSecond = iSecond;
        }

        // hh:mm:ss
        public override string ToString()
        {
            // Each field is zero-padded to at least two digits, so (7, 5, 0) gives "07:05:00".
            // Larger numbers are written in full, with no range check.
            return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}", m_iHour, m_iMinute, m_iSecond);
        }

        internal static ACETimeT Parse(string text)
        {
            if (text == null)
                return null;
            int[] parts = ParseParts(text, ':');
            // Fewer than three parts throws IndexOutOfRangeException, and any extra parts are
            // ignored.
            return new ACETimeT(parts[0], parts[1], parts[2]);
        }
    }

    public class ACEDateT : ACEValueT
    {
        public int m_iDay;
        public int m_iMonth;
        public int m_iYear;

        public ACEDateT()
        {
        }

        public ACEDateT(int iDay, int iMonth, int iYear)
        {
            Set(iDay, iMonth, iYear);
        }

        public ACEDateT(ACEDateT date)
            : this(date.m_iDay, date.m_iMonth, date.m_iYear)
        {
        }

        public void Set(int iDay, int iMonth, int iYear)
        {
            m_iDay = iDay;
            m_iMonth = iMonth;
            m_iYear = iYear;
        }

        // yyyy-mm-dd
        public override string ToString()
        {
            // The text puts the year first although the constructor takes the day first.
            return string.Format(CultureInfo.InvariantCulture, "{0:0000}-{1:00}-{2:00}", m_iYear, m_iMonth, m_iDay);
        }

        internal static ACEDateT Parse(string text)
        {
            if (text == null)
                return null;
            int[] parts = ParseParts(text, '-');
            // The text holds year, month, day, so the parts are passed in reverse order to the
            // day-first constructor.
            return new ACEDateT(parts[2], parts[1], parts[0]);
        }
    }

    public class ACEDateTimeT : ACEValueT
    {
        private readonly ACEDateT m_Date;
        private readonly ACETimeT m_Time;

        public ACEDateTimeT(int iDay, int iMonth, int iYear, int iHour, int iMinute, int iSecond)
            : this(new ACEDateT(iDay, iMonth, iYear), new ACETimeT(iHour, iMinute, iSecond))
        {
        }

        private ACEDateTimeT(ACEDateT date, ACETimeT time)
        {
            m_Date = date;
            m_Time = time;
        }

        // yyyy-mm-dd hh:mm:ss
        public override string ToString()
        {
            return m_Date + " " + m_Time;
        }

        internal static ACEDateTimeT Parse(string text)
        {
            if (text == null)
                return null;
            // Splits on the single space that ToString places between date and time; without it,
            // parts[1] throws IndexOutOfRangeException.
            string[] parts = text.Split(' ');
            return new ACEDateTimeT(ACEDateT.Parse(parts[0]), ACETimeT.Parse(parts[1]));
        }
    }

    // A flag field of a record: reads and writes the record's field.
    public class ACEBoolT
    {
        private readonly ACERecord m_Record;
        private readonly string m_Name;

        internal ACEBoolT(ACERecord record, string name)
        {
            m_Record = record;
            m_Name = name;
        }

        public bool Value()
        {
            // Only the exact text "1" reads as true; any other value, including null, reads as
            // false.
            return m_Record.GetField(m_Name) == "1";
        }

        public void SetValue(bool bValue)
        {
            m_Record.SetField(m_Name, bValue ? "1" : "0");
        }
    }
}
