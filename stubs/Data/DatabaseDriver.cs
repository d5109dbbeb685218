// Stand-in for the maker's database driver behind GalraNo.Data.DatabaseClient.DBDriver, reading
// PostgreSQL's information_schema.
namespace GalraNo.Data
{
    using System.Collections;

    /// <summary>
    /// What a client's database holds.
    /// </summary>
    public class DatabaseDriver
    {
        private DatabaseClient m_client;

        internal DatabaseDriver(DatabaseClient client)
        {
            this.m_client = client;
        }

        /// <summary>
        /// Adds the names of the database's tables.
        /// </summary>
        public void GetTables(ArrayList tables)
        {
            string sql = "SELECT table_name::text FROM information_schema.tables WHERE table_schema = current_schema() AND table_type = 'BASE TABLE'";
            using (SmartDataTable dt = new SmartDataTable(sql, this.m_client))
            {
                for (int i = 0; i < dt.Count; i++)
                {
                    tables.Add(dt[i]["table_name"].ToString());
                }
            }
        }

        /// <summary>
        /// The table's columns, or null for no such table.
        /// </summary>
        public DBTableSchemaInfo GetTableSchema(string table)
        {
            string sql = "SELECT column_name::text, data_type::text FROM information_schema.columns WHERE table_schema = current_schema() AND table_name::text = lower(@table)";
            using (SmartDataTable dt = new SmartDataTable(sql, this.m_client, new SmartParam("@table", table)))
            {
                if (dt.Count == 0)
                {
                    return null;
                }
                DBTableSchemaInfo schema = new DBTableSchemaInfo();
                for (int i = 0; i < dt.Count; i++)
                {
                    schema.Fields[dt[i]["column_name"].ToString()] = dt[i]["data_type"].ToString();
                }
                return schema;
            }
        }
    }
}
