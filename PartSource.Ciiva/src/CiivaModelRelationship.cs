/*
 * Bundles one manufacturer component with its supplier components and option strings for building
 * a part item. Only a null manufacturer component is rejected; the supplier list and options are
 * stored as given, even if null, and none of the three can be replaced after construction.
 */
using System;
using System.Collections.Generic;
using Altium.Ciiva.Dto;

namespace PartSource.Ciiva
{
    public class CiivaModelRelationship
    {
        readonly List<string> options;

        public CiivaModelRelationship(List<string> options, List<AltiumSupplierComponent> supplierItems, PartIdentifierWithManufacturerComponentDetail manufacturerComponent)
        {
            this.options = options;
            if (manufacturerComponent == null)
                throw new ArgumentNullException("manufacturerComponent");

            SupplierItems = supplierItems;
            ManufacturerComponent = manufacturerComponent;
        }

        public List<AltiumSupplierComponent> SupplierItems { get; private set; }
        public PartIdentifierWithManufacturerComponentDetail ManufacturerComponent { get; private set; }

        public List<string> Options
        {
            get { return options; }
        }
    }
}
