// Stand-in for the maker's field type behind GalraNo.Data.SmartRow.
namespace GalraNo.Data
{
    using System;

    /// <summary>
    /// One value of a row; a string, int or DateTime converts to it, null as the database's null.
    /// </summary>
    public class SmartField
    {
        private object m_value;

        public SmartField(object value)
        {
            this.m_value = value ?? DBNull.Value;
        }

        public bool IsNull
        {
            get { return this.m_value == DBNull.Value; }
        }

        internal object Value
        {
            get { return this.m_value; }
        }

        /// <summary>
        /// The first character of the value's text.
        /// </summary>
        public char GetChar()
        {
            return this.ToString()[0];
        }

        public override string ToString()
        {
            return Convert.ToString(this.m_value);
        }

        public static implicit operator SmartField(string value)
        {
            return new SmartField(value);
        }

        public static implicit operator SmartField(int value)
        {
            return new SmartField(value);
        }

        public static implicit operator SmartField(DateTime value)
        {
            return new SmartField(value);
        }
    }
}
