/*
 * Names the processing states for received faxes: new, downloaded, processed or error.
 */
namespace GalraNo.Faxing.FaxInterface
{
    public enum InboundFaxStatus
    {
        New,
        Downloaded,
        Processed,
        Error
    }
}
