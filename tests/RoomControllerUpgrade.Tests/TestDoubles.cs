/*
 * Test doubles for the ping, ARP and HTTP tools, so tests run without a network. Each records what
 * it was asked: the ping tool collects addresses and sends nothing, the ARP double returns a fixed
 * table, and the HTTP handler logs each request and answers with a status chosen by the test.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using UpgradeLibrary.Interfaces;

namespace RoomControllerUpgrade.Tests
{
    /// <summary>
    /// Records the addresses asked for and sends nothing.
    /// </summary>
    internal class RecordingPingTool : IPingTool
    {
        /// <summary>
        /// ConcurrentBag takes adds from several threads at once, but its enumeration order is not
        /// call order, so tests should check contents, not order.
        /// </summary>
        public readonly ConcurrentBag<string> Pinged = new ConcurrentBag<string>();

        public Task<PingReply> Execute(string ipToPing, params string[] arguments)
        {
            Pinged.Add(ipToPing);
            return Task.FromResult<PingReply>(null);
        }
    }

    /// <summary>
    /// Answers arp -a with a Windows ARP table holding one room controller, 192.168.1.20.
    /// </summary>
    internal class WindowsArpTable : IArpTool
    {
        public List<string> Execute(params string[] arpArguments)
        {
            // Only the exact argument list "-a" gets the table; "-a" with "-v", or no arguments,
            // gives an empty list.
            return arpArguments.SequenceEqual(new[] { "-a" })
                ? new List<string>
                {
                    "",
                    "Interface: 192.168.1.10 --- 0x4",
                    "Internet Address      Physical Address      Type",
                    "192.168.1.1           00-11-22-33-44-55     dynamic",
                    "192.168.1.20          00-04-74-09-0a-1b     dynamic",
                    "192.168.1.255         ff-ff-ff-ff-ff-ff     static",
                }
                : new List<string>();
        }
    }

    /// <summary>
    /// Records each request as "METHOD URL" and the last body, and answers with the status that
    /// answer gives (200 by default).
    /// </summary>
    internal class RecordingHttpHandler : HttpMessageHandler
    {
        private readonly Func<HttpRequestMessage, HttpStatusCode> _answer;
        public readonly List<string> Requests = new List<string>();
        public string LastBody;

        public RecordingHttpHandler(Func<HttpRequestMessage, HttpStatusCode> answer = null)
        {
            // With no answer function given, every request gets 200 OK.
            _answer = answer ?? (request => HttpStatusCode.OK);
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Requests.Add(request.Method + " " + request.RequestUri);
            // A request without content, such as a plain GET, leaves LastBody holding the previous
            // body.
            if (request.Content != null)
            {
                LastBody = await request.Content.ReadAsStringAsync();
            }

            // The answer function sees the whole request, so a test can choose the status by URL
            // or method.
            return new HttpResponseMessage(_answer(request));
        }
    }
}
