using System.Collections.Generic;
using System.Linq;
using System.Net;
using UpgradeLibrary.Class;
using UpgradeLibrary.Interfaces;
using Xunit;

namespace RoomControllerUpgrade.Tests
{
    public class DiscoveryTests
    {
        private class Adapters : INetworkInterface
        {
            public IEnumerable<AdapterInterface> GetAllAdapters()
            {
                // The adapter without an address must always be skipped; loopback is dropped only
                // when asked.
                return new[]
                {
                    new AdapterInterface { IpAddress = IPAddress.Parse("127.0.0.1"), Description = "lo" },
                    new AdapterInterface { IpAddress = null, Description = "down" },
                    new AdapterInterface { IpAddress = IPAddress.Parse("192.168.1.10"), Description = "eth" },
                };
            }
        }

        [Fact]
        public void SearchPingsTheSubnetThenKeepsTheControllersOfTheArpTable()
        {
            var pingTool = new RecordingPingTool();

            // Search takes the adapter's address and pings every host of its /24.
            var found = new RoomControllerDiscovery(pingTool, new WindowsArpTable()).Search("192.168.1.10");

            // Pings may arrive in any order, so they are sorted by last octet; .0 and .255 are
            // never pinged.
            Assert.Equal(Enumerable.Range(1, 254).Select(i => "192.168.1." + i), pingTool.Pinged.OrderBy(ip => int.Parse(ip.Split('.')[3])));
            var controller = Assert.Single(found);
            Assert.Equal("192.168.1.20", controller.IpAddress);
            Assert.Equal("00:04:74:09:0a:1b", controller.MacAddress);
        }

        [Fact]
        public void SearchOnALinkLocalAddressPingsThe169_254_254Subnet()
        {
            var pingTool = new RecordingPingTool();

            new RoomControllerDiscovery(pingTool, new WindowsArpTable()).Search("169.254.7.9");

            Assert.Equal(254, pingTool.Pinged.Count);
            Assert.All(pingTool.Pinged, ip => Assert.StartsWith("169.254.254.", ip));
        }

        [Fact]
        public void NetworkDiscoverySkipsAdaptersWithoutAddressAndLeavesLoopbackOutOnlyWhenAsked()
        {
            var discovery = new NetworkDiscovery(new Adapters());

            // Passing true leaves loopback out; the adapter without an address is skipped either
            // way.
            Assert.Equal(new[] { "eth" }, discovery.GetNetworkInterfaces(true).Select(i => i.Name));
            Assert.Equal(new[] { "lo", "eth" }, discovery.GetNetworkInterfaces().Select(i => i.Name));
        }
    }
}
