namespace GalraNo.Faxing.FaxInterface.Tests
{
    using System;
    using System.Linq;

    using GalraNo.Data;
    using Xunit;

    /// <summary>
    /// A queue's jobs on the stand-in EMR database.
    /// </summary>
    public class FaxQueueTests
    {
        /// <summary>
        /// AddFax makes the fax key the person id too, so this finds the to-dos made for one test's
        /// fax.
        /// </summary>
        private const string TODOS = "SELECT task_subject, task_desc FROM todo_task WHERE person_id = @id";

        [Fact]
        public void CheckDatabaseConnectionFindsTheDatabaseUpAndReconnects()
        {
            FaxQueue queue = EmrDatabase.NewQueue();
            Assert.True(queue.CheckDatabaseConnection());
            // A reconnect must leave the queue usable: the table lookup and a second check still
            // succeed.
            Assert.True(queue.ReconnectDataBase());
            Assert.True(queue.FindTable("fax_result"));
            Assert.True(queue.CheckDatabaseConnection());
        }

        [Fact]
        public void CheckDatabaseConnectionIsFalseForAWrongPassword()
        {
            // Same folder and data source with a bad password: the check reports false instead of
            // throwing.
            FaxQueue queue = new FaxQueue(EmrDatabase.NewQueue().FolderPath, EmrDatabase.DataSource, EmrDatabase.LoginName, "wrong");
            Assert.False(queue.CheckDatabaseConnection());
        }

        [Fact]
        public void UpdateFaxResultWritesADeliveredFax()
        {
            Guid id = EmrDatabase.AddFax();
            FaxJob job = EmrDatabase.NewJob(id, FaxStatus.delivered, "OK");
            // The server reference is expected in fax_id and the description in failure_reason.
            job.ServerRefId = "4711";
            // Each part of DeliverTime goes to its own column as a plain number without leading
            // zeros, as the expected texts show.
            job.DeliverTime = new DateTime(2026, 3, 4, 5, 6, 7);
            Assert.True(EmrDatabase.NewQueue().UpdateFaxResult(job));

            SmartRow row = EmrDatabase.Query("SELECT * FROM fax_result WHERE fax_result_id = @id", id)[0];
            string[] columns = { "fax_status", "year_sent", "month_sent", "day_sent", "hour_sent", "minute_sent", "second_sent", "fax_id", "failure_reason", "doc_id" };
            Assert.Equal(new[] { "Delivered", "2026", "3", "4", "5", "6", "7", "4711", "OK", "11111111-1111-1111-1111-111111111111" }, columns.Select(c => row[c].ToString()));
            // A delivered fax adds no to-do.
            Assert.Equal(0, EmrDatabase.Query(TODOS, id).Count);
        }

        [Fact]
        public void UpdateFaxResultAddsAToDoForAFailedMedication()
        {
            Guid id = EmrDatabase.AddFax();
            FaxJob job = EmrDatabase.NewJob(id, FaxStatus.deliver_failure, "Line busy");
            // A failed Medication document gets one to-do whose subject says Prescription and
            // whose text is the job's description.
            job.FMIFileInfo.DocType = "Medication";
            Assert.True(EmrDatabase.NewQueue().UpdateFaxResult(job));

            Assert.Equal("Failed", EmrDatabase.Query("SELECT fax_status FROM fax_result WHERE fax_result_id = @id", id)[0]["fax_status"].ToString());
            SmartDataTable todos = EmrDatabase.Query(TODOS, id);
            Assert.Equal(1, todos.Count);
            Assert.Equal("Fax Failed (Prescription)", todos[0]["task_subject"].ToString());
            Assert.Equal("Line busy", todos[0]["task_desc"].ToString());
        }

        [Fact]
        public void UpdateFaxResultAddsNoToDoWhenTheDatabaseHasTheTrigger()
        {
            // The trigger function returns NEW unchanged, so the update still lands; only the
            // trigger's presence makes the queue skip the to-do.
            EmrDatabase.Execute("CREATE OR REPLACE FUNCTION keep_fax_result() RETURNS trigger LANGUAGE plpgsql AS $$ BEGIN RETURN NEW; END $$; " +
                "CREATE OR REPLACE TRIGGER tr_fax_result_upd BEFORE UPDATE ON fax_result FOR EACH ROW EXECUTE FUNCTION keep_fax_result()");
            try
            {
                Guid id = EmrDatabase.AddFax();
                FaxQueue queue = EmrDatabase.NewQueue();
                Assert.True(queue.UpdateFaxResult(EmrDatabase.NewJob(id, FaxStatus.fatal, "Bad number")));
                Assert.True(queue.FaxResultTriggerExist());
                Assert.Equal(0, EmrDatabase.Query(TODOS, id).Count);
            }
            finally
            {
                // Dropping it keeps the no-trigger assertion of the schema test true; the function
                // stays, and CREATE OR REPLACE lets a rerun build it again.
                EmrDatabase.Execute("DROP TRIGGER tr_fax_result_upd ON fax_result");
            }
        }

        [Fact]
        public void ResolveAreaCodeRulesDialsByTheRule()
        {
            FaxQueue queue = EmrDatabase.NewQueue();
            // A ten-digit 555 number, with or without a leading 1, dials as 9 and its last seven
            // digits; another area code and a seven-digit number stay as they are.
            Assert.Equal("91234567", queue.ResolveAreaCodeRules("5551234567"));
            Assert.Equal("91234567", queue.ResolveAreaCodeRules("15551234567"));
            Assert.Equal("2125551234", queue.ResolveAreaCodeRules("2125551234"));
            Assert.Equal("5551234", queue.ResolveAreaCodeRules("5551234"));
        }

        [Fact]
        public void GetPracticeIdAndLocationIdFindsTheFaxOnly()
        {
            Guid id = EmrDatabase.AddFax();
            FaxQueue queue = EmrDatabase.NewQueue();
            string practiceId;
            Guid locationId;
            Assert.True(queue.GetPracticeIdAndLocationId(id, out practiceId, out locationId));
            Assert.Equal(("0002", id), (practiceId, locationId));

            // An unknown key returns false and resets both outputs to empty values.
            Assert.False(queue.GetPracticeIdAndLocationId(Guid.NewGuid(), out practiceId, out locationId));
            Assert.Equal((string.Empty, Guid.Empty), (practiceId, locationId));
        }

        [Fact]
        public void SchemaLookupsFindTablesColumnsAndNoTrigger()
        {
            FaxQueue queue = EmrDatabase.NewQueue();
            // Upper-case FAX_RESULT is found, so the table match ignores case.
            Assert.True(queue.FindTable("FAX_RESULT"));
            Assert.False(queue.FindTable("no_such_table"));
            queue.FindFaxResultColumnInTable("fax_result");
            // The two flags are read only after the column lookup on fax_result has run.
            Assert.True(queue.NewEMRDB);
            Assert.True(queue.HaveFailureReasonInDB);
            Assert.False(queue.FaxResultTriggerExist());
        }
    }
}
