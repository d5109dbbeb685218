namespace GalraNo.Faxing.FaxInterface
{
    /// <summary>
    /// A fax that a provider sends; see IFaxSvcProvider.
    /// </summary>
    public class SentItem
    {
    }
}
