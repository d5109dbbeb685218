/*
 * Manages one EMR database connection and fax folder for a fax queue: it writes outbound fax
 * results back into the fax_result table, reads practice and location ids for a fax, and maps dial
 * numbers through area code rules. Before the first update or lookup it probes the fax_result
 * schema, once, to pick the key column (fax_result_id or uniq_id) and to learn whether
 * failure_reason exists. It also checks whether the update trigger exists. Status updates, area
 * code lookups and practice lookups each open their own DatabaseClient. The lazily built DBClient
 * is used for schema probes and connection checks. Most database work is serialized on one private
 * lock object.
 */
namespace GalraNo.Faxing.FaxInterface
{
    using System;

    using GalraNo.Core;
    using GalraNo.Data;

    using System.Collections;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Reflection;

    public class FaxQueue
    {
        /// <summary>
        /// Becomes true only after UpdateFaxResult or GetPracticeIdAndLocationId has run the schema
        /// probe; the DBClient getter probes without setting it, so each new client reruns that
        /// probe until one of those methods has run.
        /// </summary>
        private bool _haveEmrDbType = false;
        /// <summary>
        /// Set by the schema probe when fax_result has a FAX_RESULT_ID column; it then chooses
        /// fax_result_id instead of uniq_id as the row key.
        /// </summary>
        private bool _newEmrDb = false;
        /// <summary>
        /// Set by the schema probe when fax_result has a FAILURE_REASON column; it adds that column
        /// to the update query and fills it with the job's status description.
        /// </summary>
        public bool m_haveFailureReasonInDB = false;
        private string m_rightFaxUserId = string.Empty;
        private string m_rightFaxPassword = string.Empty;
        private string _folderPath;
        private string _dataSource;
        private string _loginName;
        private string _password;
        private bool m_coverPageOverridePracticeOnTop;
        /// <summary>
        /// Cached connection built on demand by DBClient; ReconnectDataBase and the SQL error paths
        /// dispose it and set it to null so the next access builds a new one.
        /// </summary>
        private DatabaseClient _client;
        private bool m_failureNotificationSent = false;
        private DateTime m_lastFailureNotificationTimeStamp = DateTime.Now;
        private bool m_isDBConnected = false;
        private DateTime m_lastLostDBConnection = DateTime.Now;
        private bool m_coverPageOverrideEnabled = false;
        /// <summary>
        /// When false, a failed fax gets a to-do task created here; when true, no task is created
        /// here.
        /// </summary>
        private bool m_faxResultTriggerExists = false;
        /// <summary>
        /// Shared by the connection, update, lookup and schema methods so that only one of them
        /// runs database work on this queue at a time.
        /// </summary>
        private object m_thisLock = new Object();

        /// <summary>
        /// Leaves every setting empty; ResetFaxQueues fills its list with these before SetFaxQueue
        /// replaces them.
        /// </summary>
        public FaxQueue()
        {
            _folderPath = string.Empty;
            _dataSource = string.Empty;
            _loginName = string.Empty;
            _password = string.Empty;
            this._newEmrDb = false;
            this._client = null;
            this.m_coverPageOverridePracticeOnTop = false;
        }
        /// <summary>
        /// The folder path goes through FaxUtils.MakeDirPath, while the data source and credentials
        /// are stored as given. The RightFax credentials stay empty.
        /// </summary>
        public FaxQueue(string folderPath, string dataSource, string loginName, string password)
        {
            _folderPath = FaxUtils.MakeDirPath(folderPath);
            _dataSource = dataSource;
            _loginName = loginName;
            _password = password;
            this._newEmrDb = false;
            this._client = null;
            this.m_coverPageOverridePracticeOnTop = false;
        }
        /// <summary>
        /// WorkingFolders uses this constructor, passing credentials it has already decrypted from
        /// the config file.
        /// </summary>
        public FaxQueue(string folderPath, string dataSource, string loginName, string password, string rightFaxUserId, string rightFaxPassword, bool coverPageOverridePracticeOnTop)
        {
            _folderPath = FaxUtils.MakeDirPath(folderPath);
            _dataSource = dataSource;
            _loginName = loginName;
            _password = password;
            this._newEmrDb = false;
            this._client = null;
            this.m_rightFaxUserId = rightFaxUserId;
            this.m_rightFaxPassword = rightFaxPassword;
            this.m_coverPageOverridePracticeOnTop = coverPageOverridePracticeOnTop;
        }

        /// <summary>
        /// Creates the client on first access and, until the EMR type is known, probes the
        /// fax_result schema and the trigger before returning it. The probe methods call this
        /// getter again, which works because _client is assigned before they run.
        /// </summary>
        public DatabaseClient DBClient
        {
            get
            {
                if (this._client == null)
                {
                    this._client = new DatabaseClient(new InstanceMgr("FaxServiceClient"), this._dataSource, this._loginName, this._password);
                    if (!_haveEmrDbType)
                    {
                        FindFaxResultColumnInTable("fax_result");
                        m_faxResultTriggerExists = FaxResultTriggerExist();
                        // Being marked connected here is what lets a later CheckDatabaseConnection
                        // run its test query instead of going straight to reconnect.
                        m_isDBConnected = true;
                    }
                }
                return _client;
            }
        }

        public bool NewEMRDB
        {
            get { return this._newEmrDb; }
        }

        public bool HaveFailureReasonInDB
        {
            get { return this.m_haveFailureReasonInDB; }
        }

        public string FolderPath
        {
            get { return _folderPath; }
            set { _folderPath = value; }
        }

        public string DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        public string LoginName
        {
            get { return _loginName; }
            set { _loginName = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public string RightFaxUserId
        {
            get { return this.m_rightFaxUserId; }
            set { this.m_rightFaxUserId = value; }
        }

        public string RightFaxPassword
        {
            get { return this.m_rightFaxPassword; }
            set { this.m_rightFaxPassword = value; }
        }

        public bool CoverPageOverridePracticeOnTop
        {
            get { return this.m_coverPageOverridePracticeOnTop; }
            set { this.m_coverPageOverridePracticeOnTop = value; }
        }

        /// <summary>
        /// Reflects the last probe or reconnect; it starts false, so the first
        /// CheckDatabaseConnection goes straight to ReconnectDataBase.
        /// </summary>
        public bool IsDBConnected
        {
            get { return m_isDBConnected; }
        }

        public DateTime LastLostDBConnection
        {
            get { return m_lastLostDBConnection; }
            set { m_lastLostDBConnection = value; }
        }

        /// <summary>
        /// WorkingFolders sets this at startup when the cover page override store has rows for this
        /// queue's data source.
        /// </summary>
        public bool CoverPageOverrideEnabled
        {
            get { return m_coverPageOverrideEnabled; }
            set { m_coverPageOverrideEnabled = value; }
        }

        /// <summary>
        /// Attempts to reconnect with the Database.  Since the database client is a lazy cache
        /// just clearing the client will not reconnect
        /// </summary>
        /// <returns></returns>
        public bool ReconnectDataBase()
        {
            lock (m_thisLock)
            {
                try
                {
                    // The old client is disposed first so its connection is released before a new
                    // one is opened.
                    if (this._client != null)
                    {
                        this._client.Dispose();
                        this._client = null;
                    }
                    
                    // Test the connection, then clear it so the next use opens a new one
                    DBClient.Dispose();
                    // DBClient has just built and disposed a new client, running the schema and
                    // trigger probes against it; any exception there makes this method return
                    // false. Clearing the field makes the next use build a fresh client.
                    this._client = null;
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns TRUE is database connection is up or  re-established!
        /// </summary>
        /// <returns></returns>
        public bool CheckDatabaseConnection()
        {
            // The test query runs only while marked connected; once a failure clears the flag,
            // later calls go straight to the reconnect branch below.
            if (m_isDBConnected)
                lock (m_thisLock)
                {
                    // Issue dumb SQL to check db connection
                    try
                    {
                        // The condition is never true, so the query returns no rows but still
                        // needs a working connection and an existing fax_result table.
                        string sql = "SELECT * FROM fax_result WHERE 1 = 2";

                        using (SmartDataTable dt = new SmartDataTable(sql, DBClient))
                        {
                            m_isDBConnected = true;
                            NgDiags.Debug(MethodInfo.GetCurrentMethod(), "DB Connection {0} Good!", DataSource);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_isDBConnected = false;
                        m_lastLostDBConnection = DateTime.Now;
                        Logger.Error(MethodInfo.GetCurrentMethod(), "DB Connection {0} lost at {1} <{2}>", DataSource, m_lastLostDBConnection.ToString(), ex.Message);
                    }
                }

            // Also covers a failure just caught above, so one call can both detect the loss and
            // try to reconnect.
            if (!m_isDBConnected)
            {
                if (ReconnectDataBase())
                {
                    m_isDBConnected = true;
                    Logger.Key(MethodInfo.GetCurrentMethod(), "DB Connection {0} re-established!", DataSource);
                }
                else
                {
                    NgDiags.Debug(MethodInfo.GetCurrentMethod(), "DB Connection {0} still down!", DataSource);
                }
            }

            return m_isDBConnected;
        }

        /// <summary>
        /// Probes the schema once, then updates by the key column it found, for example
        /// fax_result_id on a database that has it and uniq_id otherwise.
        /// </summary>
        public bool UpdateFaxResult(FaxJob job)
        {
            NgDiags.Debug(MethodInfo.GetCurrentMethod(), "Update EMR database table fax status -- {0}", job.JobStatsInfo);
            if (!_haveEmrDbType)
            {
                FindFaxResultColumnInTable("fax_result");
                _haveEmrDbType = true;
            }
            return UpdateFaxResult(job, _newEmrDb ? "fax_result_id" : "uniq_id");
        }

        /// <summary>
        /// Loads the single fax_result row whose key matches the job's NgFaxId, sets its status,
        /// send time parts and fax id, and saves it. A failed job also gets a to-do task when there
        /// is no trigger. The method returns true when no exception occurs, including when no row
        /// matches. Any exception is logged and published, and the method returns false.
        /// </summary>
        private bool UpdateFaxResult(FaxJob job, string key)
        {
            bool isOK = false;
            lock (m_thisLock)
            {
                try
                {
                    string sql = "enterprise_id, practice_id, user_id, fax_id,fax_status,modified_by,modify_timestamp,year_sent,month_sent,day_sent,hour_sent,minute_sent,second_sent,doc_id,doc_type, person_id";
                    // enc_id is fetched only when AddToDoTask will run, because that method reads
                    // enc_id from this row.
                    if(!m_faxResultTriggerExists && job.GetJobStatusString() == "Failed")
                        sql += ", enc_id";

                    if (this.m_haveFailureReasonInDB)
                        sql += ", failure_reason"; 

                    // With key fax_result_id and no extra columns this gives "select
                    // fax_result_id,enterprise_id, ... person_id from fax_result where
                    // fax_result_id = @fax_result_id".
                    sql = string.Format("select {0},{1} from fax_result where {0} = @fax_result_id", key, sql);

                    NgDiags.Debug(MethodInfo.GetCurrentMethod(), "SQL: <" + sql + "> " + job.FMIFileInfo.NgFaxId);
                        // A separate client is opened for each update, so a broken cached _client
                        // does not block status writes.
                        using (DatabaseClient client = new DatabaseClient(new InstanceMgr("FaxServiceClient"),
                            this._dataSource, this._loginName, this._password))
                        {
                            // NgFaxId must parse as a GUID; otherwise the constructor throws and
                            // the general catch returns false.
                            using (SmartDataTable dt = new SmartDataTable(sql, client,
                                new SmartParam("@fax_result_id", new Guid(job.FMIFileInfo.NgFaxId))))
                            {
                                if (dt.Count > 0)
                                {
                                    dt[0]["fax_status"] = job.GetJobStatusString();
                                    dt[0]["modify_timestamp"] = DateTime.Now;
                                    NgDiags.Debug(MethodInfo.GetCurrentMethod(), "{0} Update fax_status to {1}, TimeStamp {2} Provider status {3}", job.FMIFileInfo.NgFaxId, job.GetJobStatusString(), DateTime.Now.ToString(), job.StatusCode.ToString());
                                    // Every status update written here records modified_by as 0.
                                    dt[0]["modified_by"] = 0;
                                    // The delivery time is split into fields; a DeliverTime of
                                    // 14:05:09, for example, stores hour_sent 14, minute_sent 5
                                    // and second_sent 9.
                                    dt[0]["year_sent"] = job.DeliverTime.Year;
                                    dt[0]["month_sent"] = job.DeliverTime.Month;
                                    dt[0]["day_sent"] = job.DeliverTime.Day;
                                    dt[0]["hour_sent"] = job.DeliverTime.Hour;
                                    dt[0]["minute_sent"] = job.DeliverTime.Minute;
                                    dt[0]["second_sent"] = job.DeliverTime.Second;
                                    // doc_id is written only when the job has no DocID, and then
                                    // it gets this fixed GUID; otherwise the stored value is left
                                    // alone.
                                    if (string.IsNullOrEmpty(job.FMIFileInfo.DocID))
                                    {
                                        dt[0]["doc_id"] = "11111111-1111-1111-1111-111111111111";
                                    }
                                    // fax_id changes only when FaxUtils.IsInt32 accepts
                                    // ServerRefId, so a non-numeric server reference leaves the
                                    // stored fax_id unchanged.
                                    if (FaxUtils.IsInt32(job.ServerRefId))
                                        dt[0]["fax_id"] = int.Parse(job.ServerRefId);
                                    if (this.m_haveFailureReasonInDB) 
                                        dt[0]["failure_reason"] = job.StatusDescription;
                                    // The row is saved before the to-do task is added, so an
                                    // exception from AddToDoTask still leaves the status written
                                    // while the method returns false.
                                    dt.Update();

                                    //add todo task if trigger not exists and fax fails
                                    if (!m_faxResultTriggerExists && job.GetJobStatusString() == "Failed")
                                    {
                                        // The subject is built from the doc type, so a DocType of
                                        // "Letter" gives "Fax Failed (Letter)", and any casing of
                                        // "medication" gives "Fax Failed (Prescription)".
                                        string taskSubject = string.Format("Fax Failed ({0})", job.FMIFileInfo.DocType);
                                        string taskDescription = job.StatusDescription;
                                        //if medication rename subject to prescriptions
                                        if (job.FMIFileInfo.DocType.ToUpper() == "MEDICATION")
                                            taskSubject = string.Format("Fax Failed ({0})", "Prescription");
                                                
                                        // The task is built from the columns of the row just
                                        // updated, so it uses the row's enterprise, practice,
                                        // user, person, encounter and document values.
                                        AddToDoTask(dt[0], taskSubject, taskDescription);
                                    }

                                    NgDiags.Debug(MethodInfo.GetCurrentMethod(), "{0} Updated", job.FMIFileInfo.NgFaxId);
                                }
                            } // dt
                        } // client

                        isOK = true;
                }
                catch (SqlException ex)
                {
                    // Only the cached client is reset here, not the per-update client; the next
                    // DBClient access then builds a new connection.
                    if (_client != null)
                        _client.Dispose();
                    _client = null;
                    Logger.Error(MethodBase.GetCurrentMethod(), "Failed updating EMR database for fax status [{0}]: {1}\r\n", job.FMIFileInfo.NgFaxId, ex.Message);
                    FaxErrors.PublishException(ex, MethodInfo.GetCurrentMethod());
                }
                catch (Exception ex)
                {
                    // The cached client is reset only for this specific message text; other errors
                    // leave it in place.
                    if (ex.Message.Contains("The database is not connected") && _client != null)
                    {
                        _client.Dispose();
                        _client = null;
                    }
                    Logger.Error(MethodBase.GetCurrentMethod(), "Failed updating EMR database for fax status [{0}]: {1}\r\n", job.FMIFileInfo.NgFaxId, ex.Message);
                    Logger.Error(MethodBase.GetCurrentMethod(), "DSN= [{0}]\r\n", _dataSource);
                    Logger.Error(MethodBase.GetCurrentMethod(), "Fmi file: {0}",job.FMIFileName);
                    FaxErrors.PublishException(ex, MethodInfo.GetCurrentMethod());
                }
                return isOK;
            } // lock
        }

        /// <summary>
        /// Calls ng_add_todo_task with values taken from a fax_result row. user_id is used both as
        /// the owner and as the creator, and the literal '2' is passed as the fourth argument. The
        /// method returns true whenever it does not throw, so parse failures on user_id, person_id
        /// or enc_id surface as exceptions to UpdateFaxResult.
        /// </summary>
        private bool AddToDoTask(SmartRow faxResultRow, string taskSubject, string taskDescription)
        {
            string sql = @"EXEC ng_add_todo_task @enterprise_id, @practice_id, @user_id, '2',
                         @task_date, @task_subject, @task_desc, @created_by_id, @person_id,@enc_id,@doc_type,@doc_id";
            SmartParam[] sqlArgs = new SmartParam[] {
                new SmartParam("@enterprise_id", faxResultRow["enterprise_id"].ToString()),
                new SmartParam("@practice_id", faxResultRow["practice_id"].ToString()),
                new SmartParam("@user_id", int.Parse(faxResultRow["user_id"].ToString())),
                new SmartParam("@task_date", DateTime.Now),
                new SmartParam("@task_subject", taskSubject),
                new SmartParam("@task_desc", taskDescription),
                new SmartParam("@created_by_id", int.Parse(faxResultRow["user_id"].ToString())),
                new SmartParam("@person_id", new Guid(faxResultRow["person_id"].ToString())),
                new SmartParam("@enc_id", new Guid(faxResultRow["enc_id"].ToString())),
                new SmartParam("@doc_type", faxResultRow["doc_type"].ToString()),
                new SmartParam("@doc_id", faxResultRow["doc_id"].ToString())
            };

            // A dedicated client is opened and disposed for this single call.
            using (DatabaseClient client = new DatabaseClient(new InstanceMgr("FaxServiceClient"),
                this._dataSource, this._loginName, this._password))
            {
                client.ExecuteNonQuery(sql, sqlArgs);
                    
            }

            return true;
        }

        /// <summary>
        /// Should only get called when resending a fax via the redirectionfaxsvc
        /// </summary>
        /// <param name="faxNumber"></param>
        /// <returns></returns>
        public string ResolveAreaCodeRules(string faxNumber)
        {
            // Looks up the number's area code in area_code_rules and builds a dial string from the
            // rule's prefix plus either the full number or the part after the area code. Numbers
            // shorter than ten characters, numbers with no matching rule, and any error all return
            // the input trimmed.
            string faxDialNumber = string.Empty;
            lock (m_thisLock)
            {
                try
                {
                    string faxAreaCode = string.Empty;
                    // This is the index where the local part starts, used when the rule says not
                    // to dial the area code.
                    int areaCodeEnd = 0;

                    // Extract the area code
                    if (faxNumber.Length >= 11 && faxNumber[0] == '1')
                    {
                        // With a leading country digit, "15551234567" gives area code "555", and
                        // dialing without the area code starts at index 4.
                        faxAreaCode = faxNumber.Substring(1, 3);
                        areaCodeEnd = 4;
                    }
                    else if (faxNumber.Length >= 10)
                    {
                        // Without the leading 1, "5551234567" gives area code "555", and the local
                        // part starts at index 3.
                        faxAreaCode = faxNumber.Substring(0, 3);
                        areaCodeEnd = 3;
                    }

                    // Look for a rule
                    if (faxAreaCode != string.Empty)
                    {
                        // Only the first matching rule row is used.
                        string sql = "SELECT * FROM area_code_rules WHERE area_code = @area_code";
                        using (DatabaseClient client = new DatabaseClient(new InstanceMgr("FaxServiceClient"),
                            this._dataSource, this._loginName, this._password))
                        {
                            using (SmartDataTable dt = new SmartDataTable(sql, client,
                                new SmartParam("@area_code", faxAreaCode)))
                            {
                                if (dt.Count > 0)
                                {
                                    SmartRow rule = dt[0];

                                    // Setup the prefix
                                    if (rule["dial_prefix"].IsNull)
                                    {
                                        faxDialNumber = string.Empty;
                                    }
                                    else
                                    {
                                        faxDialNumber = rule["dial_prefix"].ToString().Trim();
                                    }

                                    // Add the full number or the paritial
                                    if (rule["dial_area_code"].IsNull || rule["dial_area_code"].GetChar() == '0')
                                    {
                                        // If the rule has prefix "9" and dial_area_code '0', then
                                        // "15551234567" becomes "9" + "1234567" = "91234567".
                                        faxDialNumber += faxNumber.Substring(areaCodeEnd);
                                    }
                                    else
                                    {
                                        // When the area code is dialed, the number is appended
                                        // unchanged, including any leading 1.
                                        faxDialNumber += faxNumber;
                                    }
                                }
                                else
                                {
                                    faxDialNumber = faxNumber;
                                }
                            } // dt
                        } // client
                    }
                    else
                    {
                        faxDialNumber = faxNumber;
                    }
                    // Trims the result, so a rule with an empty prefix and a padded number still
                    // yields a clean dial string.
                    return faxDialNumber.Trim();
                }
                catch (System.Exception ex)
                {
                    if (ex.InnerException != null)
                        Logger.Error(MethodInfo.GetCurrentMethod(), ex.InnerException.Message);
                    Logger.Error(MethodInfo.GetCurrentMethod(), ex.Message);
                    // On any failure the caller still gets a usable number, the input trimmed,
                    // instead of an exception.
                    return faxNumber.Trim();
                }
            } // lock
        }

        /// <summary>
        /// Returns true when the database's table list contains this name, compared
        /// case-insensitively.
        /// </summary>
        public bool FindTable(string table)
        {
            ArrayList tables = new ArrayList();
            lock (m_thisLock)
            {
                DBClient.DBDriver.GetTables(tables);
                foreach (string s in tables)
                {
                    if (s.ToUpper() == table.ToUpper())
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets _newEmrDb and m_haveFailureReasonInDB when the named table has the matching
        /// columns, compared case-insensitively. Flags are only ever set to true here, never
        /// cleared. If the table is missing, nothing changes.
        /// </summary>
        public void FindFaxResultColumnInTable(string table)
        {
            NgDiags.EnterScope(MethodInfo.GetCurrentMethod());

            ArrayList tables = new ArrayList();
            // The table list is read before the lock is taken; only the scan and the schema read
            // run under the lock.
            DBClient.DBDriver.GetTables(tables);
            lock (m_thisLock)
            {
                foreach (string s in tables)
                {
                    if (s.ToUpper() == table.ToUpper())
                    {
                        DBTableSchemaInfo schema = DBClient.DBDriver.GetTableSchema(table);
                        if (schema != null)
                        {
                            foreach (DictionaryEntry de in schema.Fields)
                            {
                                if (de.Key.ToString().ToUpper() == "FAX_RESULT_ID")
                                {
                                    _newEmrDb = true;
                                    NgDiags.Debug(MethodInfo.GetCurrentMethod(), "fax_result_id field exists");
                                }
                                else if (de.Key.ToString().ToUpper() == "FAILURE_REASON")
                                {
                                    this.m_haveFailureReasonInDB = true;
                                    NgDiags.Debug(MethodInfo.GetCurrentMethod(), "failure_reason field exists");
                                }
                                    
                            }
                        }
                        // Stops after the first table name that matches.
                        break; 
                    }                 
                }
            }
            NgDiags.LeaveScope(MethodInfo.GetCurrentMethod());
        }

        /// <summary>
        /// Returns true only when a query for the update trigger returns at least one row. On
        /// Oracle this means an enabled TR_FAX_RESULT_UPD in the user's triggers; on SQL Server it
        /// means a trigger object named tr_fax_result_upd. Any exception is swallowed and yields
        /// false.
        /// </summary>
        public bool FaxResultTriggerExist()
        {
            NgDiags.EnterScope(MethodInfo.GetCurrentMethod());
            bool triggerExists = false;
            string sql = string.Empty;
            try
            {
                //if oracle will return rows as trigger will be owned by ur then if mssql empty as all triggers are owned by system user
                if (this.DBClient.DBType == DatabaseType.Oracle)
                {
                    sql = "select * from user_triggers where trigger_name = 'TR_FAX_RESULT_UPD' AND status = 'ENABLED'";
                }
                else if (this.DBClient.DBType == DatabaseType.SqlServer)
                {
                    sql = "select * from sysobjects WHERE name = 'tr_fax_result_upd' AND type = 'TR'";
                }
                //do not use sql parameters as it confuses oracle as name is schema object
                using (SmartDataTable dt = new SmartDataTable(sql,this.DBClient))
                {
                    if(dt.Count > 0)
                        triggerExists = true;
                }
            }
            catch { }

            NgDiags.LeaveScope(MethodInfo.GetCurrentMethod());
            return triggerExists;
            
        }

        /// <summary>
        /// Finds practice_id and location_id for a fax by the same key column UpdateFaxResult uses.
        /// On success both are set and the method returns true. When no row matches, both are reset
        /// to empty and the miss is logged.
        /// </summary>
        public bool GetPracticeIdAndLocationId(Guid faxId, out string practiceId, out Guid locationId)
        {
            bool isOK = false;
            practiceId = string.Empty;
            locationId = Guid.Empty;
            try
            {
                // Runs the schema probe only once for this object, before choosing the key column.
                if (!_haveEmrDbType)
                {
                    FindFaxResultColumnInTable("fax_result");
                    _haveEmrDbType = true;
                }
                string key = _newEmrDb ? "fax_result_id" : "uniq_id";
                lock (m_thisLock)
                {
                    string sqlFields = "practice_id, location_id";
                    string sqlQry = string.Format("SELECT {1} FROM fax_result WHERE {0} = @fax_result_id", key, sqlFields);
                    NgDiags.Debug(MethodInfo.GetCurrentMethod(), "SQL: <" + sqlQry + ">");

                    using (DatabaseClient client = new DatabaseClient(new InstanceMgr("FaxServiceClient"),
                        this._dataSource, this._loginName, this._password))
                    {
                        using (SmartDataTable dt = new SmartDataTable(sqlQry, client,
                            new SmartParam("@fax_result_id", faxId)))
                        {
                            if (dt.Count > 0)
                            {
                                practiceId = dt[0]["practice_id"].ToString();
                                // location_id must parse as a GUID; if it does not, the catch
                                // returns false while practiceId already holds the row's value.
                                locationId = new Guid(dt[0]["location_id"].ToString());
                                isOK = true;
                            } // dt.count
                            else
                            {
                                practiceId = string.Empty;
                                locationId = Guid.Empty;
                                Logger.Error(MethodInfo.GetCurrentMethod(), "Could not get practice_id and location id for fax_id {0} - Fax record not found", faxId);
                            }
                        } // dt
                    } // client
                }
            }
            catch (Exception ex)
            {
                Logger.Error(MethodInfo.GetCurrentMethod(), "Could not get practice_id and location id for fax_id {0} - {1}", faxId, ex.Message);
            }
            
            return isOK;
        }

    }
}
