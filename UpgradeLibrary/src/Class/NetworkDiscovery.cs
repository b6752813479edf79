using System;
using System.Collections.Generic;
using System.Net;
using UpgradeLibrary.Exceptions;
using UpgradeLibrary.Interfaces;
namespace UpgradeLibrary.Class
{
    public class NetworkDiscovery : INetworkDiscovery
    {
        private readonly INetworkInterface _networkInterfaceService;
        private const string PhysicalLoopbackAddress = "127.0.0.1";

        public NetworkDiscovery(INetworkInterface networkInterfaceService)
        {
            _networkInterfaceService = networkInterfaceService;
        }

        /// <summary>
        /// Returns one entry per adapter that has an address, in the order the service returns
        /// them.
        /// </summary>
        public List<NetworkPhysicalInterface> GetNetworkInterfaces(bool excludedLoopbackInterface = false)
        {
            // Called before the try, so its errors propagate unwrapped rather than as
            // NetworkDiscoveryException.
            var allAdapters = _networkInterfaceService.GetAllAdapters();
            try
            {
                var networkPhysicalInterfaces = new List<NetworkPhysicalInterface>();
                foreach (var adapterInterface in allAdapters)
                {
                    // Adapters without an address are skipped.
                    if (adapterInterface.IpAddress != null)
                    {
                        if (DetermineIfPhysicalInterfaceIsAddingToSendResults(excludedLoopbackInterface, adapterInterface.IpAddress))
                        {
                            networkPhysicalInterfaces.Add(CreatePhysicalNetworkInterface(adapterInterface, adapterInterface.IpAddress));
                        }
                    }
                }

                return networkPhysicalInterfaces;
            }
            catch (Exception e)
            {
                throw new NetworkDiscoveryException(e);
            }
        }

        private NetworkPhysicalInterface CreatePhysicalNetworkInterface(AdapterInterface adapterInterface, IPAddress physicalInterfaceIpV4Address)
        {
            return new NetworkPhysicalInterface { Name = adapterInterface.Description, IpAddress = physicalInterfaceIpV4Address };
        }

        private bool DetermineIfPhysicalInterfaceIsAddingToSendResults(bool excludedLoopbackInterface, IPAddress physicalInterfaceIpV4Address)
        {
            return !excludedLoopbackInterface || physicalInterfaceIpV4Address.ToString() != PhysicalLoopbackAddress;
        }
    }
}
