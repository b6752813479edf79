using System.Collections.Generic;
using UpgradeLibrary.Class;
namespace UpgradeLibrary.Interfaces
{
    public interface INetworkDiscovery
    {
        List<NetworkPhysicalInterface> GetNetworkInterfaces(bool excludedLoopbackInterface = false);
    }
}
