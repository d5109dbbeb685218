/*
 * Declares the contract for a fax sending provider: sending an item, checking its status through a
 * ref ItemStatus, stopping, being made master, and raising string message events.
 */
namespace GalraNo.Faxing.FaxInterface
{
    public delegate void FaxSvcProviderEventDelegate(string sMessage);

    public interface IFaxSvcProvider
    {
        event FaxSvcProviderEventDelegate FaxProviderEvent;
        void Send(SentItem item, ref ItemStatus status);
        bool CheckStatus(ref ItemStatus status);
        void StopProvider();
        void SetAsMaster();
    }
}
