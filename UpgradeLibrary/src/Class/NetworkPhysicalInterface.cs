using System.Net;
namespace UpgradeLibrary.Class
{
    public class NetworkPhysicalInterface
    {
        public string Name { get; set; }
        public IPAddress IpAddress { get; set; }

        public override string ToString()
        {
            // Throws if IpAddress is null; NetworkDiscovery only builds entries that have one.
            return Name + " - " + IpAddress.ToString();
        }
    }
}
