// Stand-in for the catalogue web service's client interface: only the calls that
// PartSource.Ciiva makes.
using System.Collections.Generic;
using Altium.Ciiva.Dto;

namespace Altium.Ciiva
{
    public interface ICiivaClient
    {
        List<Supplier> GetAllSuppliers(RequestSuppliers request);

        ResponseManufacturerComponentsForAltiumEx GetManufacturerComponentsByDescriptiveSearchForAltiumEx(RequestManufacturerComponentsForAltiumEx request);

        List<ManufacturerComponentDetail> GetManufacturerComponentsByPartNumber(RequestManufacturerComponentsByPartNumber request);

        List<List<ManufacturerComponentDetail>> GetMultipleManufacturerComponentsByPartNumber(RequestMultipleManufacturerComponentsByPartNumber request);

        List<ManufacturerComponentDetail> GetManufacturerComponentsByIdForAltiumRequest(RequestComponentsByIdForAltium request);

        List<AltiumSupplierComponent> GetSupplierComponentsByManufacturerComponentIdsForAltium(RequestSupplierComponentsForAltium request);

        List<ComponentManufactureSupplierPair> GetSupplierComponentsByPartNumberForAltiumRequest(RequestSupplierComponentsByPartNumberForAltium request);

        List<CurrentPrice> GetPricingForMultipleSupplierComponentsById(RequestPricingForMultipleSupplierComponentsById request);

        List<Stock> GetStockForMultipleSupplierComponentsById(RequestStockForMultipleSupplierComponentsById request);
    }
}
