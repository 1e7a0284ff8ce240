/*
 * Extends the part-source contract with a call that returns suppliers as a list.
 */
using System.Collections.Generic;
using Altium.Ciiva.Dto;
using PartSource.Interface;

namespace PartSource.Ciiva
{
    public interface ICiivaPartSource:IPartSource
    {
        List<Supplier> GetAllSuppliers();
    }
}
