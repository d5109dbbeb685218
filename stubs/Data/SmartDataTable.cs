// Stand-in for the maker's GalraNo.Data.SmartDataTable: plain ADO.NET on Npgsql.
namespace GalraNo.Data
{
    using System;
    using System.Data;
    using Npgsql;

    /// <summary>
    /// The rows that a query gives; Update writes the changed rows back by their primary key.
    /// </summary>
    public class SmartDataTable : IDisposable
    {
        private NpgsqlDataAdapter m_adapter;
        private DataTable m_table = new DataTable();

        public SmartDataTable(string sql, DatabaseClient client, params SmartParam[] args)
        {
            this.m_adapter = new NpgsqlDataAdapter(client.CreateCommand(sql, args));
            this.m_adapter.Fill(this.m_table);
        }

        public int Count
        {
            get { return this.m_table.Rows.Count; }
        }

        public SmartRow this[int index]
        {
            get { return new SmartRow(this.m_table.Rows[index]); }
        }

        public void Update()
        {
            using (NpgsqlCommandBuilder builder = new NpgsqlCommandBuilder(this.m_adapter))
            {
                builder.ConflictOption = ConflictOption.OverwriteChanges;
                this.m_adapter.Update(this.m_table);
            }
        }

        public void Dispose()
        {
            this.m_adapter.SelectCommand.Dispose();
            this.m_adapter.Dispose();
        }
    }
}
