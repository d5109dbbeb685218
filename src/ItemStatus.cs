namespace GalraNo.Faxing.FaxInterface
{
    /// <summary>
    /// The status of a sent fax that a provider updates; see IFaxSvcProvider.
    /// </summary>
    public class ItemStatus
    {
    }
}
