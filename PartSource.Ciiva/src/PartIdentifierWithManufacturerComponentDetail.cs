/*
 * Pairs a part identifier with the Ciiva manufacturer component detail it refers to.
 */
using PartSource.Interface.Data;

namespace PartSource.Ciiva
{
    public class PartIdentifierWithManufacturerComponentDetail
    {
        public PartIdentifier Identifier { get; set; }
        public Altium.Ciiva.Dto.ManufacturerComponentDetail Details { get; set; }
    }
}
