/*
 * Writes a settings file of three fax queues in the static constructor, then loads it once through
 * WorkingFolders.Initialize(false) before any test runs. One test checks what loading produced.
 * One rewrites the queues, saves them and reads the file back through AppConfigFile. One checks
 * that HidrateCache builds one cache per distinct data source. All tests share this static state,
 * so a test that changes it restores it in a finally block.
 */
namespace GalraNo.Faxing.FaxInterface.Tests
{
    using System.Collections;
    using System.IO;

    using GalraNo.Core;
    using GalraNo.Data;
    using Xunit;

    /// <summary>
    /// The process-wide settings, built once from a settings file of three queues: 0 and 1 on one data
    /// source, 2 on another that has a cover page override.
    /// </summary>
    public class WorkingFoldersTests
    {
        private const string SECTION = "workingFolderSettings";
        /// <summary>
        /// This differs from EmrDatabase.DataSource only by the appended timeout, so queue 2 counts
        /// as a second data source.
        /// </summary>
        private const string OTHER_DATA_SOURCE = EmrDatabase.DataSource + ";Timeout=20";
        private static readonly string m_configPath = AppParams.AppDir + ServerParams.AppConfigName;
        private static readonly string m_appData = AppParams.AppDir + "appdata";

        static WorkingFoldersTests()
        {
            string faxDbs = m_appData + Path.DirectorySeparatorChar + "FaxDBS\\";
            Directory.CreateDirectory(faxDbs);
            // The override file is written before Initialize and names OTHER_DATA_SOURCE, so queue
            // 2 is expected to have CoverPageOverrideEnabled and queue 0 is not.
            File.WriteAllText(faxDbs + "CoverPageOverrideDB.xml", "<CoverPageOverrideDB><CoverPageOverride><DataSource>" + OTHER_DATA_SOURCE + "</DataSource></CoverPageOverride></CoverPageOverrideDB>");
            // Deleting the old file first means only the keys set below exist in the new one.
            File.Delete(m_configPath);
            AppConfigFile config = new AppConfigFile(m_configPath, SECTION);
            config["AppDataFolder"] = m_appData;
            config["FaxQueueCount"] = "3";
            for (int i = 0; i < 3; i++)
            {
                config["FaxFolder" + i] = AppParams.AppDir + "queue" + i;
                config["DataSource" + i] = i == 2 ? OTHER_DATA_SOURCE : EmrDatabase.DataSource;
                // Credentials are written encrypted, and the first test expects the decrypted
                // login and password back.
                config["LoginName" + i] = CryptoUtil.EncryptAccount(EmrDatabase.LoginName);
                config["Password" + i] = CryptoUtil.EncryptAccount(EmrDatabase.Password);
            }
            // Only queue 0 gets RightFax credentials, so queue 1 reads back an empty user id.
            config["RightFaxUserId0"] = CryptoUtil.EncryptAccount("rightfax");
            config["RightFaxPassword0"] = CryptoUtil.EncryptAccount("secret");
            // Only queue 1 sets this key, so queue 0 is expected to read it as false.
            config["CoverPageOverridePracticeOnTop1"] = "True";
            config.SaveFile();
            WorkingFolders.Initialize(false);
        }

        private static FaxQueue Queue(int which)
        {
            return (FaxQueue)WorkingFolders.FaxQueues[which];
        }

        [Fact]
        public void InitializeReadsTheQueuesAndMakesTheFolders()
        {
            Assert.Equal(3, WorkingFolders.FaxQueues.Count);
            // The folder comes back with a trailing directory separator, although the configured
            // path had none.
            Assert.Equal(AppParams.AppDir + "queue1" + Path.DirectorySeparatorChar, WorkingFolders.GetFaxFolder(1));
            Assert.Equal((EmrDatabase.LoginName, EmrDatabase.Password), (Queue(1).LoginName, Queue(1).Password));
            Assert.Equal(("rightfax", "secret"), (Queue(0).RightFaxUserId, Queue(0).RightFaxPassword));
            Assert.Equal(string.Empty, Queue(1).RightFaxUserId);
            Assert.True(Queue(1).CoverPageOverridePracticeOnTop);
            Assert.False(Queue(0).CoverPageOverridePracticeOnTop);
            Assert.True(Queue(2).CoverPageOverrideEnabled);
            Assert.False(Queue(0).CoverPageOverrideEnabled);
            Assert.True(Directory.Exists(WorkingFolders.FaxDbsFolder));
            Assert.True(Directory.Exists(WorkingFolders.FaxLogFolder));
        }

        [Fact]
        public void ChangedSettingsAreSavedWithTheCredentialsEncrypted()
        {
            // The queue list is copied before ResetFaxQueues replaces it, so the finally block can
            // put the original queue objects back.
            ArrayList queues = new ArrayList(WorkingFolders.FaxQueues);
            try
            {
                WorkingFolders.ResetFaxQueues(2);
                Assert.Equal(2, WorkingFolders.FaxQueues.Count);
                // A reset queue has an empty data source rather than keeping its old one.
                Assert.Equal(string.Empty, Queue(1).DataSource);
                WorkingFolders.SetFaxQueue(0, new FaxQueue(m_appData, EmrDatabase.DataSource, "login", "password"));
                WorkingFolders.SetCoverPageOverridePracticeOnTop(0, true);
                WorkingFolders.AppDataFolder = AppParams.AppDir + "moved";
                WorkingFolders.SaveFile();

                AppConfigFile saved = new AppConfigFile(m_configPath, SECTION);
                // AppDataFolder is saved with a trailing separator added.
                Assert.Equal(AppParams.AppDir + "moved" + Path.DirectorySeparatorChar, saved["AppDataFolder"]);
                Assert.Equal("2", saved["FaxQueueCount"]);
                // Only two queues are saved, so no key exists for a third queue.
                Assert.Null(saved["DataSource2"]);
                Assert.NotEqual("login", saved["LoginName0"]);
                Assert.Equal(("login", "password"), (CryptoUtil.DecryptAccount(saved["LoginName0"]), CryptoUtil.DecryptAccount(saved["Password0"])));
                Assert.Equal("True", saved["CoverPageOverridePracticeOnTop0"]);
            }
            finally
            {
                // This restores the in-memory queues and folder only; the file on disk keeps the
                // two-queue settings saved above.
                WorkingFolders.ResetFaxQueues(queues.Count);
                for (int i = 0; i < queues.Count; i++)
                {
                    WorkingFolders.SetFaxQueue(i, (FaxQueue)queues[i]);
                }
                WorkingFolders.AppDataFolder = m_appData;
            }
        }

        [Fact]
        public void HidrateCacheBuildsOneCacheADataSourceAnew()
        {
            WorkingFolders.HidrateCache();
            // Three queues over two distinct data sources yield two caches, keyed by data source.
            Assert.Equal(2, WorkingFolders.DataCache.Count);
            Cache first = WorkingFolders.DataCache[EmrDatabase.DataSource];
            WorkingFolders.HidrateCache();
            // A second call builds new cache objects rather than reusing the earlier ones.
            Assert.NotSame(first, WorkingFolders.DataCache[EmrDatabase.DataSource]);
        }
    }
}
