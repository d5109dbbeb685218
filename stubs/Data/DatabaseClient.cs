// Stand-in for the maker's GalraNo.Data.DatabaseClient: the practice's SQL Server database is played
// by PostgreSQL through Npgsql; the data source is a connection string without credentials.
namespace GalraNo.Data
{
    using System;
    using System.Data;
    using System.Text.RegularExpressions;
    using GalraNo.Core;
    using Npgsql;

    /// <summary>
    /// One connection to a practice database; it connects when built, opens again when the
    /// connection closed, and can't be used after Dispose.
    /// </summary>
    public class DatabaseClient : IDisposable
    {
        private NpgsqlConnection m_connection;
        private DatabaseDriver m_driver;

        public DatabaseClient(InstanceMgr instance, string dataSource, string loginName, string password)
        {
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(dataSource);
            builder.Username = loginName;
            builder.Password = password;
            builder.ApplicationName = instance.Name;
            this.m_connection = new NpgsqlConnection(builder.ConnectionString);
            this.m_connection.Open();
            this.m_driver = new DatabaseDriver(this);
        }

        /// <summary>
        /// The server that this stand-in plays.
        /// </summary>
        public DatabaseType DBType
        {
            get { return DatabaseType.SqlServer; }
        }

        public DatabaseDriver DBDriver
        {
            get { return this.m_driver; }
        }

        internal NpgsqlConnection Connection
        {
            get
            {
                if (this.m_connection.State != ConnectionState.Open)
                {
                    this.m_connection.Open();
                }
                return this.m_connection;
            }
        }

        /// <summary>
        /// Runs SQL Server's "EXEC name args" as "CALL name(args)", other SQL as given.
        /// </summary>
        public int ExecuteNonQuery(string sql, SmartParam[] args)
        {
            Match exec = Regex.Match(sql, @"^\s*EXEC\s+(\w+)\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (exec.Success)
            {
                sql = "CALL " + exec.Groups[1].Value + "(" + exec.Groups[2].Value + ")";
            }
            using (NpgsqlCommand command = this.CreateCommand(sql, args))
            {
                return command.ExecuteNonQuery();
            }
        }

        internal NpgsqlCommand CreateCommand(string sql, SmartParam[] args)
        {
            NpgsqlCommand command = new NpgsqlCommand(sql, this.Connection);
            foreach (SmartParam arg in args)
            {
                command.Parameters.AddWithValue(arg.Name, arg.Value);
            }
            return command;
        }

        public void Dispose()
        {
            this.m_connection.Dispose();
        }
    }
}
