// Stand-in for the maker's GalraNo.Data.Cache: it keeps a data source's table names.
namespace GalraNo.Data
{
    using System;
    using System.Collections;
    using GalraNo.Core;

    /// <summary>
    /// The data cache of one data source.
    /// </summary>
    public class Cache : IDisposable
    {
        private string m_dataSource;
        private string m_loginName;
        private string m_password;
        private DatabaseClient m_client;
        private ArrayList m_tables = new ArrayList();

        public Cache(string dataSource, string loginName, string password)
        {
            this.m_dataSource = dataSource;
            this.m_loginName = loginName;
            this.m_password = password;
        }

        /// <summary>
        /// Connects to the data source and loads its table names.
        /// </summary>
        public void HidrateCache()
        {
            this.m_client = new DatabaseClient(new InstanceMgr("FaxServiceCache"), this.m_dataSource, this.m_loginName, this.m_password);
            this.m_tables.Clear();
            this.m_client.DBDriver.GetTables(this.m_tables);
        }

        public void Dispose()
        {
            if (this.m_client != null)
            {
                this.m_client.Dispose();
            }
        }
    }
}
