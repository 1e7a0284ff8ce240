/*
 * Numeric codes for part choice kinds and part source kinds, and a filter whose values can be
 * combined.
 */
namespace PartSource.Interface.Data
{
    public enum PartChoiceType
    {
        Ciiva = 0x01,
        OdbcInternalId = 0x02,
        OdbcMpn = 0x03,
        UnlinkedMpn = 0x04
    }

    public enum PartSourceType
    {
        Unknown = 0x0,
        Ciiva = 0x01,
        Odbc = 0x02
    }

    /// <summary>
    /// Each value is a power of two, so InStock | LeadFree gives 5.
    /// </summary>
    [System.Flags]
    public enum PartItemFilter
    {
        None = 0x0,
        InStock = 0x01,
        Rohs = 0x02,
        LeadFree = 0x04
    }
}
