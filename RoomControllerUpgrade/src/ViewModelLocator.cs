using Navegar.Libs.Interfaces;
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;
using Navegar.Plateformes.Net.WPF;
using UpgradeLibrary.Interfaces;
using UpgradeLibrary.Class;
using System.IO;
using System.Reflection;
using RoomControllerUpgrade.ViewModel.Steps;

namespace RoomControllerUpgrade.ViewModel
{

    public class ViewModelLocator
    {
        public ViewModelLocator()
        {
            // Must run first: every later ServiceLocator.Current call resolves through
            // SimpleIoc.Default.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            // Each registration is guarded because the locator can be constructed more than once,
            // and SimpleIoc rejects a second registration of the same interface.
            if (!SimpleIoc.Default.IsRegistered<INavigationWpf>())
            {
                SimpleIoc.Default.Register<INavigationWpf, Navigation>();
            }

            this.RegisterAdditionalServices();

            // Services are registered before the main view model is created so anything it
            // resolves already exists.
            ServiceLocator.Current.GetInstance<INavigationWpf>().GenerateMainViewModelInstance<MainViewModel>();
            ServiceLocator.Current.GetInstance<INavigationWpf>()
                .NavigateTo<SelectedNetworkInterfaceViewModel>(null, new object[0], "InitData", new object[0], true);
        }

        private void RegisterAdditionalServices()
        {
            if (!SimpleIoc.Default.IsRegistered<INetworkDiscovery>())
            {
                SimpleIoc.Default.Register<INetworkDiscovery>(() => new NetworkDiscovery(new NetworkInterfaceService()));
            }

            if (!SimpleIoc.Default.IsRegistered<IUpdateRoomController>())
            {
                SimpleIoc.Default.Register<IUpdateRoomController>(() => new UpdaterRoomControllerFirstGeneration());
            }

            if (!SimpleIoc.Default.IsRegistered<IFirmwaresStorageOnFiles>())
            {
                // Firmwares are read from a "Firmwares" folder beside the executable, not from the
                // working directory.
                var pathFilesFirmwaresStorage = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Firmwares");
                SimpleIoc.Default.Register<IFirmwaresStorageOnFiles>(() => new FirmwaresStorageOnFiles(pathFilesFirmwaresStorage));
            }

            if (!SimpleIoc.Default.IsRegistered<IFirmwareService>())
            {
                // The JSON is loaded once here, eagerly, so FirmwareService sees the file contents
                // as they were at startup; this depends on the storage registration above it.
                var jsonDataFirmwares = ServiceLocator.Current.GetInstance<IFirmwaresStorageOnFiles>().LoadJsonData();
                SimpleIoc.Default.Register<IFirmwareService>(() => new FirmwareService(jsonDataFirmwares));
            }

            if (!SimpleIoc.Default.IsRegistered<IManufacturingCodes>())
            {
                SimpleIoc.Default.Register<IManufacturingCodes>(() => new ManufacturingCodesService());
            }

            if (!SimpleIoc.Default.IsRegistered<ILoggerApp>())
            {
                SimpleIoc.Default.Register<ILoggerApp, LoggerAppNLog>();
            }
        }

        public MainViewModel Main
        {
            get { return ServiceLocator.Current.GetInstance<INavigationWpf>().GetMainViewModelInstance<MainViewModel>(); }
        }

        public static void Cleanup()
        {
            // The logger is closed before it is unregistered, since after Unregister it can no
            // longer be resolved.
            SimpleIoc.Default.GetInstance<ILoggerApp>().Close();
            SimpleIoc.Default.Unregister<INetworkDiscovery>();
            SimpleIoc.Default.Unregister<IUpdateRoomController>();
            SimpleIoc.Default.Unregister<IFirmwaresStorageOnFiles>();
            SimpleIoc.Default.Unregister<IFirmwareService>();
            SimpleIoc.Default.Unregister<IManufacturingCodes>();
            SimpleIoc.Default.Unregister<ILoggerApp>();
        }
    }
}
