/*
 * Holds process-wide folder and fax queue settings as a single instance built by Initialize. That
 * instance reads the workingFolderSettings section, creates the FaxDBS and FaxLOG folders, loads
 * the cover page override and dialing rule stores, and builds one FaxQueue per configured index.
 * The static members go through m_instance, so Initialize must run first; otherwise most of them
 * throw NullReferenceException. Queue settings are stored under keys with the queue index
 * appended, such as FaxFolder0 and DataSource0. SetFaxQueue and ResetFaxQueues rewrite those keys,
 * and SaveFile writes them to disk.
 */
namespace GalraNo.Faxing.FaxInterface
{
    using GalraNo.Core;
    using GalraNo.Data;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;

    public class WorkingFolders
    {
        private const string APPDATA_FOLDER = "AppDataFolder";
        private const string FAXQUEUE_COUNT = "FaxQueueCount";
        /// <summary>
        /// Created once by Initialize; later calls to Initialize keep the first instance, whatever
        /// getOnly they pass.
        /// </summary>
        private static WorkingFolders m_instance;

        public static void Initialize(bool getOnly)
        {
            if (m_instance == null)
            {
                m_instance = new WorkingFolders(getOnly);
            }
        }
        private string m_appDataFolder = string.Empty;
        private string m_faxDbsFolder = string.Empty;
        private string m_faxLogFolder = string.Empty;
        private ArrayList m_faxQueues = new ArrayList();
        private AppConfigFile m_cfgFile;
        private Dictionary<string, GalraNo.Data.Cache> m_dataCache = new Dictionary<string, GalraNo.Data.Cache>();

        /// <summary>
        /// With getOnly true, the config file is dropped after loading, so later AppDataFolder sets
        /// and SaveFile, ResetFaxQueues and SetFaxQueue calls would throw NullReferenceException on
        /// m_cfgFile.
        /// </summary>
        private WorkingFolders(bool getOnly)
        {
            this.m_cfgFile = new AppConfigFile(AppParams.AppDir + ServerParams.AppConfigName, "workingFolderSettings");
            this.m_appDataFolder = FaxUtils.MakeDirPath(this.m_cfgFile[APPDATA_FOLDER]);
            // Both subfolders sit under the normalized app data folder and are created if missing.
            this.m_faxDbsFolder = this.m_appDataFolder + "FaxDBS\\";
            FaxUtils.CreateMissingDir(this.m_faxDbsFolder);
            this.m_faxLogFolder = this.m_appDataFolder + "FaxLOG\\";
            FaxUtils.CreateMissingDir(this.m_faxLogFolder);
            // The cover page override store is loaded before the queues because each queue checks
            // it by data source below.
            CoverPageOverrideDB.Filename = this.m_faxDbsFolder + "CoverPageOverrideDB.xml";
            CoverPageOverrideDB.Instance.LoadData();
            // FaxQueueCount must be present and numeric, since int.Parse throws on a missing or
            // non-numeric value.
            int faxQueueCount = int.Parse(this.m_cfgFile[FAXQUEUE_COUNT]);
            for (int i = 0; i < faxQueueCount; i++)
            {
                string rightFaxUserId = string.Empty;
                string rightFaxPassword = string.Empty;
                // Empty or missing RightFax credentials are left empty rather than decrypted.
                if ((this.m_cfgFile["RightFaxUserId" + i.ToString()] != null) && (this.m_cfgFile["RightFaxUserId" + i.ToString()] != string.Empty))
                {
                    rightFaxUserId = CryptoUtil.DecryptAccount(this.m_cfgFile["RightFaxUserId" + i.ToString()]);
                }
                if ((this.m_cfgFile["RightFaxPassword" + i.ToString()] != null) && (this.m_cfgFile["RightFaxPassword" + i.ToString()] != string.Empty))
                {
                    rightFaxPassword = CryptoUtil.DecryptAccount(this.m_cfgFile["RightFaxPassword" + i.ToString()]);
                }
                bool coverPageOverridePracticeOnTop = false;
                if ((this.m_cfgFile["CoverPageOverridePracticeOnTop" + i.ToString()] != null) && (this.m_cfgFile["CoverPageOverridePracticeOnTop" + i.ToString()] != string.Empty)) {
                    // bool.Parse accepts only true or false in any casing, so any other text here
                    // throws.
                    coverPageOverridePracticeOnTop = bool.Parse(this.m_cfgFile["CoverPageOverridePracticeOnTop" + i.ToString()]);
                }
                // Database login and password are always decrypted, because SetFaxQueue writes
                // them encrypted.
                FaxQueue faxQueue = new FaxQueue(this.m_cfgFile["FaxFolder" + i.ToString()], this.m_cfgFile["DataSource" + i.ToString()],
                    CryptoUtil.DecryptAccount(this.m_cfgFile["LoginName" + i.ToString()]), CryptoUtil.DecryptAccount(this.m_cfgFile["Password" + i.ToString()]),
                    rightFaxUserId, rightFaxPassword, coverPageOverridePracticeOnTop);
                // Any override row for this data source turns on cover page override for the
                // queue.
                DataRow[] allRows = CoverPageOverrideDB.Instance.GetAllRows(faxQueue.DataSource);
                if (allRows.Length > 0) {
                    faxQueue.CoverPageOverrideEnabled = true;
                }
                this.m_faxQueues.Add(faxQueue);
            }
            FaxDialingRuleDB.Filename = this.m_faxDbsFolder + "FaxDialingRuleDB.xml";
            FaxDialingRuleDB.Instance.LoadData();
            // When getOnly is true, the config file is released once loading is done.
            if (getOnly)
            {
                this.m_cfgFile = null;
            }
        }

        public static void SaveFile()
        {
            m_instance.m_cfgFile.SaveFile();
        }

        public static string AppDataFolder
        {
            get { return m_instance.m_appDataFolder; }
            // The value is normalized first, so the stored config value matches what the getter
            // returns.
            set { m_instance.m_appDataFolder = FaxUtils.MakeDirPath(value); m_instance.m_cfgFile[APPDATA_FOLDER] = m_instance.m_appDataFolder; }
        }

        public static string FaxDbsFolder
        {
            get { return m_instance.m_faxDbsFolder; }
        }

        public static string FaxLogFolder
        {
            get { return m_instance.m_faxLogFolder; }
        }

        public static ArrayList FaxQueues
        {
            get { return m_instance.m_faxQueues; }
        }

        /// <summary>
        /// Throws when which is outside the current queue list.
        /// </summary>
        public static string GetFaxFolder(int which)
        {
            return ((FaxQueue)m_instance.m_faxQueues[which]).FolderPath;
        }

        /// <summary>
        /// Removes the config keys for every current queue index, then sets FaxQueueCount and fills
        /// the list with newCount default queues for SetFaxQueue to replace. For example, going
        /// from 3 to 2 removes keys 0 to 2 and leaves two empty queues.
        /// </summary>
        public static void ResetFaxQueues(int newCount)
        {
            for (int i = 0; i < m_instance.m_faxQueues.Count; i++)
            {
                m_instance.m_cfgFile.RemoveItem("FaxFolder" + i.ToString());
                m_instance.m_cfgFile.RemoveItem("DataSource" + i.ToString());
                m_instance.m_cfgFile.RemoveItem("ServerName" + i.ToString());
                m_instance.m_cfgFile.RemoveItem("DatabaseName" + i.ToString());
                m_instance.m_cfgFile.RemoveItem("LoginName" + i.ToString());
                m_instance.m_cfgFile.RemoveItem("Password" + i.ToString());
                m_instance.m_cfgFile.RemoveItem("RightFaxUserId" + i.ToString());
                m_instance.m_cfgFile.RemoveItem("RightFaxPassword" + i.ToString());
                m_instance.m_cfgFile.RemoveItem("CoverPageOverridePracticeOnTop" + i.ToString());
            }
            m_instance.m_faxQueues.Clear();
            m_instance.m_cfgFile[FAXQUEUE_COUNT] = newCount.ToString();
            for (int j = 0; j < newCount; j++)
            {
                m_instance.m_faxQueues.Add(new FaxQueue());
            }
        }

        /// <summary>
        /// Does nothing before Initialize. which must index an existing list entry, so
        /// ResetFaxQueues must first size the list. Credentials are encrypted before they are
        /// stored.
        /// </summary>
        public static void SetFaxQueue(int which, FaxQueue queSrc)
        {
            if (m_instance != null)
            {
                m_instance.m_faxQueues[which] = queSrc;
                m_instance.m_cfgFile["FaxFolder" + which.ToString()] = queSrc.FolderPath;
                m_instance.m_cfgFile["DataSource" + which.ToString()] = queSrc.DataSource;
                m_instance.m_cfgFile["LoginName" + which.ToString()] = CryptoUtil.EncryptAccount(queSrc.LoginName);
                m_instance.m_cfgFile["Password" + which.ToString()] = CryptoUtil.EncryptAccount(queSrc.Password);
                m_instance.m_cfgFile["RightFaxUserId" + which.ToString()] = CryptoUtil.EncryptAccount(queSrc.RightFaxUserId);
                m_instance.m_cfgFile["RightFaxPassword" + which.ToString()] = CryptoUtil.EncryptAccount(queSrc.RightFaxPassword);
                m_instance.m_cfgFile["CoverPageOverridePracticeOnTop" + which.ToString()] = queSrc.CoverPageOverridePracticeOnTop.ToString();
            }
        }

        /// <summary>
        /// Changes only the config entry; the FaxQueue object in the list keeps its old value.
        /// </summary>
        public static void SetCoverPageOverridePracticeOnTop(int which, bool newValue)
        {
            if (m_instance != null)
            {
                m_instance.m_cfgFile["CoverPageOverridePracticeOnTop" + which.ToString()] = newValue.ToString();
            }
        }

        public static Dictionary<string, GalraNo.Data.Cache> DataCache
        {
            get { return m_instance.m_dataCache; }
        }

        /// <summary>
        /// Rebuilds the data caches in two passes. The first disposes and removes the cache for
        /// each queue's data source. The second adds one cache per distinct data source and
        /// hydrates it. Queues on sources A, A and B therefore end up sharing two caches. Entries
        /// for sources that no queue uses are left untouched.
        /// </summary>
        public static void HidrateCache()
        {
            foreach (FaxQueue faxQueue in m_instance.m_faxQueues)
            {
                if (m_instance.m_dataCache.ContainsKey(faxQueue.DataSource))
                {
                    m_instance.m_dataCache[faxQueue.DataSource].Dispose();
                    m_instance.m_dataCache.Remove(faxQueue.DataSource);
                }
            }

            // The ContainsKey check makes queues that share a data source share one Cache, which
            // is hydrated only once.
            foreach (FaxQueue faxQueue in m_instance.m_faxQueues)
            {
                if (!m_instance.m_dataCache.ContainsKey(faxQueue.DataSource))
                {
                    m_instance.m_dataCache.Add(faxQueue.DataSource, new GalraNo.Data.Cache(faxQueue.DataSource, faxQueue.LoginName, faxQueue.Password));
                    m_instance.m_dataCache[faxQueue.DataSource].HidrateCache();
                }
            }
        }

    }
}
