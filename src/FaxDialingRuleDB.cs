namespace GalraNo.Faxing.FaxInterface
{
    /// <summary>
    /// The fax dialing rules.
    /// </summary>
    public class FaxDialingRuleDB : XmlDataStore<FaxDialingRuleDB>
    {
    }
}
