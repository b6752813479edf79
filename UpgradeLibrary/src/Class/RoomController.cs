namespace UpgradeLibrary.Class
{
    /// <summary>
    /// One IP and MAC pair parsed from an ARP line; the MAC uses colons.
    /// </summary>
    public class RoomController
    {
        public string IpAddress { get; set; }
        public string MacAddress { get; set; }
    }
}
