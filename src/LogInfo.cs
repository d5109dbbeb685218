/*
 * Byte-sized log categories, declared in the order LOG, ERR, KEY, INT, DBG.
 */
namespace GalraNo.Faxing.FaxInterface
{
    public enum LogInfo : byte
    {
        LOG,
        ERR,
        KEY,
        INT,
        DBG
    }
}
