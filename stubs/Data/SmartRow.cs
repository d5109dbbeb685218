// Stand-in for the maker's GalraNo.Data.SmartRow.
namespace GalraNo.Data
{
    using System.Data;

    /// <summary>
    /// One row of a SmartDataTable, read and written by column name.
    /// </summary>
    public class SmartRow
    {
        private DataRow m_row;

        internal SmartRow(DataRow row)
        {
            this.m_row = row;
        }

        public SmartField this[string column]
        {
            get { return new SmartField(this.m_row[column]); }
            set { this.m_row[column] = value.Value; }
        }
    }
}
