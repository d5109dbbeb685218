/*
 * Names the byte-sized states a fax job goes through, from scheduling and submission to delivery
 * or failure.
 */
namespace GalraNo.Faxing.FaxInterface
{
    using System;

    [Serializable]
    public enum FaxStatus : byte
    {
        scheduled,
        request,
        submitted,
        submission_failure,
        document_error,
        fatal,
        delivered,
        deliver_failure
    }
}
