/*
 * Holds one fax's state as the calling service fills it, and turns its FaxStatus into the text of
 * fax_result.fax_status and into a log line. The job goes to a FaxQueue's UpdateFaxResult once its
 * fields are set.
 */
namespace GalraNo.Faxing.FaxInterface
{
    using System;

    /// <summary>
    /// One fax job, created and filled by the fax service that calls the library.
    /// </summary>
    public class FaxJob
    {
        /// <summary>
        /// Built up front so callers can set job.FMIFileInfo.NgFaxId straight after new FaxJob().
        /// </summary>
        private FMIFileInfo m_fmiFileInfo = new FMIFileInfo();
        private string m_fmiFileName = string.Empty;
        /// <summary>
        /// A new job is scheduled, which GetJobStatusString reports as Pending.
        /// </summary>
        private FaxStatus m_statusCode = FaxStatus.scheduled;
        private string m_statusDescription = string.Empty;
        private string m_serverRefId = string.Empty;
        /// <summary>
        /// Defaults to the moment the job is built; the example and the tests overwrite it.
        /// </summary>
        private DateTime m_deliverTime = DateTime.Now;

        public FMIFileInfo FMIFileInfo
        {
            get { return this.m_fmiFileInfo; }
            set { this.m_fmiFileInfo = value; }
        }

        public string FMIFileName
        {
            get { return this.m_fmiFileName; }
            set { this.m_fmiFileName = value; }
        }

        public FaxStatus StatusCode
        {
            get { return this.m_statusCode; }
            set { this.m_statusCode = value; }
        }

        public string StatusDescription
        {
            get { return this.m_statusDescription; }
            set { this.m_statusDescription = value; }
        }

        public string ServerRefId
        {
            get { return this.m_serverRefId; }
            set { this.m_serverRefId = value; }
        }

        public DateTime DeliverTime
        {
            get { return this.m_deliverTime; }
            set { this.m_deliverTime = value; }
        }

        /// <summary>
        /// One line for the log: fax id, status and server reference.
        /// </summary>
        public string JobStatsInfo
        {
            get { return string.Format("fax {0} status {1} server ref {2}", this.m_fmiFileInfo.NgFaxId, this.m_statusCode, this.m_serverRefId); }
        }

        /// <summary>
        /// The text written to fax_result.fax_status: Failed, Delivered or Pending.
        /// </summary>
        public string GetJobStatusString()
        {
            // Four failure statuses collapse to Failed, and only delivered gives Delivered; any
            // other value, scheduled included, reads Pending. For example, deliver_failure gives
            // Failed, the text the tests find in fax_status.
            switch (this.m_statusCode)
            {
                case FaxStatus.submission_failure:
                case FaxStatus.document_error:
                case FaxStatus.fatal:
                case FaxStatus.deliver_failure:
                    return "Failed";
                case FaxStatus.delivered:
                    return "Delivered";
                default:
                    return "Pending";
            }
        }
    }
}
