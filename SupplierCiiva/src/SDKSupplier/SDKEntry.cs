/*
 * Entry point for the host: CreateSupplier runs Style.Init first and then returns a new
 * CiivaSupplier named "Ciiva" that is bound to the given client.
 */
using System.Runtime.InteropServices;
using Altium.Controls;
using DXP;
using SupplierCiiva.Ciiva;

namespace SDKSupplier
{
    public interface ISupplierEntry
    {
        object CreateSupplier(IClient client);
    }

    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class SupplierEntry : ISupplierEntry
    {
        public object CreateSupplier(IClient client)
        {
            Style.Init();
            return new CiivaSupplier("Ciiva", client);
        }
    }
}
