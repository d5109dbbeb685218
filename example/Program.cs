/*
 * Runs one fax through a queue from the command line. It lists each queue's database state, prints
 * the dialed form of the fax number and writes the given status to the fax_result row. It then
 * looks up that row's practice and location.
 */
namespace GalraNo.Faxing.FaxInterface.Example
{
    using System;

    /// <summary>
    /// What a fax service does with the library, for one fax:
    /// dotnet run --project example -- fax_result_id FaxStatus fax_number [failure text]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            WorkingFolders.Initialize(false);
            foreach (FaxQueue queue in WorkingFolders.FaxQueues)
            {
                Console.WriteLine("Queue {0} on {1}: database up {2}", queue.FolderPath, queue.DataSource, queue.CheckDatabaseConnection());
            }
            FaxQueue first = (FaxQueue)WorkingFolders.FaxQueues[0];
            Console.WriteLine("Dial {0}", first.ResolveAreaCodeRules(args[2]));

            FaxJob job = new FaxJob();
            job.FMIFileInfo.NgFaxId = args[0];
            // Enum.Parse is case-sensitive here, so args[1] must match a FaxStatus name exactly,
            // such as delivered.
            job.StatusCode = (FaxStatus)Enum.Parse(typeof(FaxStatus), args[1]);
            job.StatusDescription = args.Length > 3 ? args[3] : string.Empty;
            job.DeliverTime = DateTime.Now;
            Console.WriteLine("UpdateFaxResult {0}", first.UpdateFaxResult(job));

            string practiceId;
            Guid locationId;
            // args[0] must be GUID text, or new Guid throws.
            first.GetPracticeIdAndLocationId(new Guid(args[0]), out practiceId, out locationId);
            Console.WriteLine("Practice {0}, location {1}", practiceId, locationId);
            WorkingFolders.HidrateCache();
        }
    }
}
