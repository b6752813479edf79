using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;
using Navegar.Libs.Interfaces;
using RoomControllerUpgrade.Properties;
using RoomControllerUpgrade.ViewModel;
using RoomControllerUpgrade.ViewModel.Steps;
using UpgradeLibrary.Class;
using UpgradeLibrary.Interfaces;
using Xunit;

namespace RoomControllerUpgrade.Tests
{
    /// <summary>
    /// The application's steps as ViewModelLocator joins them; SimpleIoc.Default is process-wide.
    /// </summary>
    [Collection("SimpleIoc")]
    public class StepsTests
    {
        [Fact]
        public void StartShowsTheNetworkInterfaceStepWithoutLoopback()
        {
            // SimpleIoc.Default is shared by the whole process, so each test resets it before
            // building the locator; the collection keeps these tests from running in parallel.
            SimpleIoc.Default.Reset();

            var main = new ViewModelLocator().Main;

            var step = Assert.IsType<SelectedNetworkInterfaceViewModel>(main.ContentToLoad);
            // Built from the machine's own adapters: the first IPv4 address of each, skipping
            // adapters without one and 127.0.0.1.
            var expected = NetworkInterface.GetAllNetworkInterfaces()
                .Select(i => i.GetIPProperties().UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork))
                .Where(a => a != null && a.Address.ToString() != "127.0.0.1")
                .Select(a => a.Address);
            Assert.Equal(expected, step.NetworkInterfaces.Select(i => i.IpAddress));
            Assert.Equal(new[] { "Generic" }, ServiceLocator.Current.GetInstance<IFirmwareService>().GetProfiles());
        }

        [Fact]
        public async Task SearchStepListsTheControllersFound()
        {
            var step = new SearchRoomControllersViewModel(new RecordingPingTool(), new WindowsArpTable());

            // The search runs in a worker, so the test polls the progress flag rather than
            // awaiting it.
            step.SearchRoomControllers(new NetworkPhysicalInterface { Name = "eth", IpAddress = IPAddress.Parse("192.168.1.10") });

            await WaitUntil(() => !step.SearchRoomControllersInProgress);
            Assert.Equal(new[] { "192.168.1.20" }, step.RoomControllers.Select(c => c.IpAddress));

            // A search that fails in the worker ends the progress and keeps the list.
            step.SearchRoomControllers(new NetworkPhysicalInterface { Name = "down" });

            await WaitUntil(() => !step.SearchRoomControllersInProgress);
            Assert.Equal(new[] { "192.168.1.20" }, step.RoomControllers.Select(c => c.IpAddress));
        }

        [Fact]
        public void ControllerStepClearCriteriaShowsTheReferenceCleared()
        {
            var step = new SelectedRoomControllerViewModel(new NetworkPhysicalInterface(), new RoomController { IpAddress = "127.0.0.1" });
            step.SelectedReference = "R1";
            var changed = new List<string>();
            step.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            // Clearing must raise PropertyChanged for SelectedReference, or a bound view would
            // keep showing R1.
            step.ClearCriteria.Execute(null);

            Assert.Null(step.SelectedReference);
            Assert.Contains(nameof(step.SelectedReference), changed);
        }

        [Fact]
        public async Task UpdateStepEntersBootloaderSendsTheFirmwareThenReboots()
        {
            var handler = new RecordingHttpHandler();

            var step = await UpdateThrough(handler);

            Assert.Equal(new[]
            {
                "GET http://127.0.0.1/upload.cgi?maj=UP",
                "POST http://127.0.0.1/upload.cgi",
                "GET http://127.0.0.1/resetmcu.cgi"
            }, handler.Requests);
            Assert.Equal(Resources.MessageUpdateSucceeded, step.Message);
        }

        [Fact]
        public async Task UpdateStepStopsWhenTheUploadIsRefused()
        {
            // Only the firmware POST fails, so the reboot GET must never be sent.
            var handler = new RecordingHttpHandler(request => request.Method == HttpMethod.Post ? HttpStatusCode.InternalServerError : HttpStatusCode.OK);

            var step = await UpdateThrough(handler);

            Assert.Equal(new[] { "GET http://127.0.0.1/upload.cgi?maj=UP", "POST http://127.0.0.1/upload.cgi" }, handler.Requests);
            Assert.Equal(Resources.MessageUpdateFailed, step.Message);
        }

        /// <summary>
        /// Navigates from the start to the update step as the controller step's GoToUpdateStep does,
        /// with the updater talking to handler, and waits for the update to end.
        /// </summary>
        private static async Task<UpdateRoomControllerViewModel> UpdateThrough(HttpMessageHandler handler)
        {
            SimpleIoc.Default.Reset();
            // Registered after the reset so that the update step's updater sends its requests
            // through handler.
            SimpleIoc.Default.Register<IUpdateRoomController>(() => new UpdaterRoomControllerFirstGeneration(handler));
            var main = new ViewModelLocator().Main;
            // GetTempFileName creates an empty file, so the firmware path exists.
            var firmware = new Firmware { Name = "fw.bin", Path = Path.GetTempFileName() };
            var roomController = new RoomController { IpAddress = "127.0.0.1", MacAddress = "00:04:74:09:0a:1b" };

            ServiceLocator.Current.GetInstance<INavigationWpf>().NavigateTo<UpdateRoomControllerViewModel>(
                main.ContentToLoad, new object[] { new NetworkPhysicalInterface(), roomController, firmware }, "Update", new object[0], true);

            var step = Assert.IsType<UpdateRoomControllerViewModel>(main.ContentToLoad);
            // The back command becomes executable once the update ends, which is the signal waited
            // for.
            await WaitUntil(() => step.BackToSelectedRoomController.CanExecute(null));
            return step;
        }

        private static async Task WaitUntil(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Fails after 20 seconds instead of hanging; the condition is checked every 20 ms.
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(20), "timed out");
                await Task.Delay(20);
            }
        }
    }
}
