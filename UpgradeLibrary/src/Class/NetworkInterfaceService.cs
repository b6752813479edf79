using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using CommonServiceLocator;
using UpgradeLibrary.Exceptions;
using UpgradeLibrary.Interfaces;
namespace UpgradeLibrary.Class
{
    public class NetworkInterfaceService : INetworkInterface
    {
        /// <summary>
        /// Lists every OS interface with an IPv4 unicast address, whatever its status or type.
        /// </summary>
        public IEnumerable<AdapterInterface> GetAllAdapters()
        {
            var result = new List<AdapterInterface>();
            var interfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var adapter in interfaces)
            {
                var physicalInterfaceIpV4Address = GetPhysicalIpV4Interface(adapter);
                if (physicalInterfaceIpV4Address != null)
                {
                    result.Add(new AdapterInterface { IpAddress = physicalInterfaceIpV4Address, Description = adapter.Description});
                }
            }

            return result;
        }

        private IPAddress GetPhysicalIpV4Interface(NetworkInterface networkInterface)
        {
            // Resolves ILoggerApp through the service locator on each call, so one must be
            // registered before this runs.
            ServiceLocator.Current.GetInstance<ILoggerApp>().LogTrace("Search physical interfaces for "+ networkInterface.Name);
            // Formats the collection object itself, so the trace shows its type name rather than
            // the addresses.
            ServiceLocator.Current.GetInstance<ILoggerApp>().LogTrace(string.Format("IpProperties : {0}", networkInterface.GetIPProperties().UnicastAddresses));
            // Only the first IPv4 address is used; further IPv4 addresses and all IPv6 ones are
            // ignored.
            var physicalIpV4Interface = networkInterface.GetIPProperties().UnicastAddresses.FirstOrDefault(ip => ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);

            ServiceLocator.Current.GetInstance<ILoggerApp>().LogTrace(string.Format("Physical interface found : {0}", physicalIpV4Interface));
            return physicalIpV4Interface == null ? null : physicalIpV4Interface.Address;
        }
    }
}
