/*
 * Identifies a part by its id, Mpn and manufacturer name.
 */
namespace PartSource.Interface.Data
{
    public class PartIdentifier
    {
        public string PartId { get; set; }

        public string Mpn { get; set; }

        public string ManufacturerName { get; set; }
    }
}
