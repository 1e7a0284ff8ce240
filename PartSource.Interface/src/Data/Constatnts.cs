/*
 * Holds the option names a search request can list in its Options. OptionsExtension compares
 * entries against these names while ignoring case, so the spelling must match but the case need
 * not.
 */
namespace PartSource.Interface.Data
{
    public class Constatnts
    {
        public const string OptionIncludeManufacturDocuments = "IncludeManufactureDocuments";
        public const string OptionIncludeManufacturParameters = "IncludeManufactureParameters";
        public const string OptionIncludeSupplierParts = "IncludeSupplierParts";
        public const string OptionIncludeSupplierParameters = "IncludeSupplierParameters";
        public const string OptionIncludeSupplierStocks = "IncludeSupplierStocks";
        public const string OptionIncludeSupplierPrices = "IncludeSupplierPrices";
    }
}
