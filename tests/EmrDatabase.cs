// The tests share one process-wide WorkingFolders and change the database: they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GalraNo.Faxing.FaxInterface.Tests
{
    using System;

    using GalraNo.Core;
    using GalraNo.Data;

    /// <summary>
    /// The stand-in EMR database that the README's test command starts, and the rows the tests make in it.
    /// </summary>
    internal static class EmrDatabase
    {
        public const string DataSource = "Host=127.0.0.1;Port=5433;Database=emr";
        public const string LoginName = "emr";
        public const string Password = "emr-stand-in";

        public static FaxQueue NewQueue()
        {
            return new FaxQueue(AppParams.AppDir + "queue", DataSource, LoginName, Password);
        }

        /// <summary>
        /// Adds a pending fax; its key is also its person, encounter and location.
        /// </summary>
        public static Guid AddFax()
        {
            Guid id = Guid.NewGuid();
            Execute("INSERT INTO fax_result (fax_result_id, enterprise_id, practice_id, user_id, fax_id, fax_status, doc_type, person_id, enc_id, location_id) " +
                "VALUES (@id, '00001', '0002', 7, 0, 'Pending', 'Letter', @id, @id, @id)", new SmartParam("@id", id));
            return id;
        }

        public static FaxJob NewJob(Guid faxId, FaxStatus status, string description)
        {
            FaxJob job = new FaxJob();
            job.FMIFileInfo.NgFaxId = faxId.ToString();
            job.StatusCode = status;
            job.StatusDescription = description;
            return job;
        }

        public static void Execute(string sql, params SmartParam[] args)
        {
            using (DatabaseClient client = new DatabaseClient(new InstanceMgr("Tests"), DataSource, LoginName, Password))
            {
                client.ExecuteNonQuery(sql, args);
            }
        }

        public static SmartDataTable Query(string sql, Guid id)
        {
            using (DatabaseClient client = new DatabaseClient(new InstanceMgr("Tests"), DataSource, LoginName, Password))
            {
                return new SmartDataTable(sql, client, new SmartParam("@id", id));
            }
        }
    }
}
