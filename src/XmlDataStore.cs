namespace GalraNo.Faxing.FaxInterface
{
    using System.Data;
    using System.IO;

    /// <summary>
    /// A store of rows kept in an XML file in DataSet form, one instance a store type; a missing file
    /// is an empty store.
    /// </summary>
    public abstract class XmlDataStore<T> where T : XmlDataStore<T>, new()
    {
        private static T m_instance;
        private static string m_filename = string.Empty;
        private DataTable m_table = new DataTable();

        public static string Filename
        {
            get { return m_filename; }
            set { m_filename = value; }
        }

        public static T Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new T();
                }
                return m_instance;
            }
        }

        protected DataTable Table
        {
            get { return this.m_table; }
        }

        /// <summary>
        /// Reads the first table of the file at Filename.
        /// </summary>
        public void LoadData()
        {
            DataSet data = new DataSet();
            if (File.Exists(m_filename))
            {
                data.ReadXml(m_filename);
            }
            this.m_table = data.Tables.Count > 0 ? data.Tables[0] : new DataTable();
        }
    }
}
