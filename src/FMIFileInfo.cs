namespace GalraNo.Faxing.FaxInterface
{
    /// <summary>
    /// What a fax's FMI file tells of the EMR document it sends.
    /// </summary>
    public class FMIFileInfo
    {
        private string m_ngFaxId = string.Empty;
        private string m_docId = string.Empty;
        private string m_docType = string.Empty;

        /// <summary>
        /// The text of the fax_result row's GUID key.
        /// </summary>
        public string NgFaxId
        {
            get { return this.m_ngFaxId; }
            set { this.m_ngFaxId = value; }
        }

        public string DocID
        {
            get { return this.m_docId; }
            set { this.m_docId = value; }
        }

        public string DocType
        {
            get { return this.m_docType; }
            set { this.m_docType = value; }
        }
    }
}
