using System.Net;
namespace UpgradeLibrary.Class
{
    /// <summary>
    /// One adapter's first IPv4 address and its description, as found by NetworkInterfaceService.
    /// </summary>
    public class AdapterInterface
    {
        public IPAddress IpAddress { get; set; }
        public string Description { get; set; }
    }
}
