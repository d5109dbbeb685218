// Stand-in for the maker's GalraNo.Data.DBTableSchemaInfo.
namespace GalraNo.Data
{
    using System.Collections;

    /// <summary>
    /// A table's columns.
    /// </summary>
    public class DBTableSchemaInfo
    {
        private IDictionary m_fields = new Hashtable();

        /// <summary>
        /// Column name to column type.
        /// </summary>
        public IDictionary Fields
        {
            get { return this.m_fields; }
        }
    }
}
