using System.Collections.Generic;
using UpgradeLibrary.Class;
namespace UpgradeLibrary.Interfaces
{
    public interface INetworkInterface
    {
        /// <summary>
        /// One entry per adapter that has an IPv4 address.
        /// </summary>
        IEnumerable<AdapterInterface> GetAllAdapters();
    }
}
