using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UpgradeLibrary.Class;
using UpgradeLibrary.Exceptions;
using Xunit;

namespace RoomControllerUpgrade.Tests
{
    public class UpdaterTests
    {
        /// <summary>
        /// Fails every request as a socket error with the given code would, and counts them.
        /// </summary>
        private class SocketFailure : HttpMessageHandler
        {
            private readonly int _errorCode;
            /// <summary>
            /// Counts every attempt, retries included, for the tests to assert on.
            /// </summary>
            public int Calls;

            public SocketFailure(int errorCode)
            {
                _errorCode = errorCode;
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Calls++;
                // The inner SocketException carries the code the retry handler decides on.
                throw new IOException("socket failure", new SocketException(_errorCode));
            }
        }

        [Fact]
        public async Task UpdaterEntersBootloaderUploadsAndReboots()
        {
            var firmware = Path.GetTempFileName();
            File.WriteAllText(firmware, "firmware image");
            var handler = new RecordingHttpHandler();
            var updater = new UpdaterRoomControllerFirstGeneration(handler);
            updater.SetRoomControllerToUpdate(new RoomController { IpAddress = "127.0.0.1" });

            Assert.True(await updater.EnterInBootLoadMode());
            Assert.True(await updater.SendFirmware(firmware));
            // The body must carry the field name datafile and the file's text.
            Assert.Contains("name=datafile", handler.LastBody);
            Assert.Contains("firmware image", handler.LastBody);
            Assert.True(await updater.RebootOnProductiveMode());
            Assert.Equal(new[]
            {
                "GET http://127.0.0.1/upload.cgi?maj=UP",
                "POST http://127.0.0.1/upload.cgi",
                "GET http://127.0.0.1/resetmcu.cgi"
            }, handler.Requests);
        }

        [Fact]
        public async Task UpdaterRefusesToGoWithoutAddressOrFileAndWrapsNetworkErrors()
        {
            var updater = new UpdaterRoomControllerFirstGeneration(new RecordingHttpHandler(request => throw new HttpRequestException("refused")));

            // Without SetRoomControllerToUpdate there is no address, so the first step throws
            // before any request.
            await Assert.ThrowsAsync<NoIpAddressUpdaterException>(() => updater.EnterInBootLoadMode());
            updater.SetRoomControllerToUpdate(new RoomController { IpAddress = "127.0.0.1" });
            // An empty path counts as no firmware to send.
            await Assert.ThrowsAsync<NoFirmwareToSendException>(() => updater.SendFirmware(""));
            // An HttpRequestException from the handler comes back as NetworkUpdateException.
            await Assert.ThrowsAsync<NetworkUpdateException>(() => updater.RebootOnProductiveMode());
        }

        [Fact]
        public async Task RetryHandlerRetriesASocketTimeoutOnceAndTurnsAnAbortIntoATimeOut()
        {
            // 10060 is the Windows socket timeout code and 995 the aborted-operation code.
            var timedOut = new SocketFailure(10060);
            var aborted = new SocketFailure(995);

            await Assert.ThrowsAsync<GeneralUpdaterException>(
                () => new HttpClient(new RetryEnterInBootloadModeHandler { InnerHandler = timedOut }).GetAsync("http://127.0.0.1/upload.cgi?maj=UP"));
            await Assert.ThrowsAsync<TimeOutUpdaterException>(
                () => new HttpClient(new RetryEnterInBootloadModeHandler { InnerHandler = aborted }).GetAsync("http://127.0.0.1/upload.cgi?maj=UP"));
            // A timeout is tried twice, one retry, then fails as GeneralUpdaterException; an abort
            // is never retried and becomes TimeOutUpdaterException.
            Assert.Equal(2, timedOut.Calls);
            Assert.Equal(1, aborted.Calls);
        }
    }
}
