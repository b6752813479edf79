using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using UpgradeLibrary.Interfaces;
namespace UpgradeLibrary.Class
{
    public class RoomControllerDiscovery
    {
        /// <summary>
        /// Matched as a substring of the ARP physical-address column, hyphen-separated as arp -a
        /// prints it.
        /// </summary>
        private const string MaskMacAddressForRoomControllers = "00-04-74-09";

        private readonly IPingTool _pingTool;
        private readonly IArpTool _arpTool;

        public RoomControllerDiscovery(IPingTool pingTool, IArpTool arpTool)
        {
            _pingTool = pingTool;
            _arpTool = arpTool;
        }

        public RoomControllerDiscovery() : this(new PingTool(), new ArpTool())
        {
        }

        public List<RoomController> Search(string physicalInterfaceIpAddress)
        {
            if (!string.IsNullOrEmpty(physicalInterfaceIpAddress))
            {
                 // The ping sweep must come first so the ARP cache holds the devices when arp -a
                 // is read.
                 SendBroadcastOnNetworkToRefreshArpTable(physicalInterfaceIpAddress);
                 return ExtractIpAndMacAddress(_arpTool.Execute("-a"));
            }
            return new List<RoomController>();
        }

        private List<RoomController> ExtractIpAndMacAddress(List<string> result)
        {
            var listOfRoomControllers = new List<RoomController>();
            if (result.Any())
            {
                foreach (var line in result)
                {
                    var spt = line.Split(new[] { " " }, System.StringSplitOptions.RemoveEmptyEntries);
                    // Column 0 is taken as the IP and column 1 as the MAC, as arp -a lays out its
                    // entries.
                    if (spt.Any() && spt[1].Trim().Contains(MaskMacAddressForRoomControllers))
                    {
                        listOfRoomControllers.Add(new RoomController()
                        {
                            IpAddress = spt[0].Trim(),
                            MacAddress = spt[1].Replace('-', ':').Trim()
                        });
                    }
                }
            }
            

            return listOfRoomControllers;
        }

        private void SendBroadcastOnNetworkToRefreshArpTable(string physicalInterfaceIpAddress)
        {
            var tasks = new List<Task<System.Net.NetworkInformation.PingReply>>();
            // Hosts 1 to 254 of the /24; addresses ending in 0 and 255 are skipped.
            for (var i = 1; i < 255; i++)
            {
                tasks.Add(_pingTool.Execute(GetIpToPingForNetwork(physicalInterfaceIpAddress, i)));
            }

            // Blocks until every ping finishes; a faulted ping task makes WaitAll throw
            // AggregateException.
            Task.WaitAll(tasks.ToArray());
        }

        private string GetIpToPingForNetwork(string physicalInterfaceIpAddress, int indexIp)
        {
            var sb = new StringBuilder();
            var ipSplited = physicalInterfaceIpAddress.Split('.');
            for (var i = 0; i < ipSplited.Length - 1; i++)
            {
                sb.Append(i == 2 ? Get254MaskOnThirdIndexOfIpAddressIfIpStartWith169254(ipSplited) : ipSplited[i]);
                sb.Append(".");
            }

            sb.Append(indexIp);
            return sb.ToString();
        }

        private string Get254MaskOnThirdIndexOfIpAddressIfIpStartWith169254(string[] data)
        {
            if (data[0] == "169" && data[1] == "254")
            {
                return "254";
            }

            return data[2];
        }
    }
}
