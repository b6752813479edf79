using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Kopigi.Utils.Extensions;
using CommonServiceLocator;
using Navegar.Libs.Interfaces;
using System.Collections.ObjectModel;
using UpgradeLibrary.Class;
using UpgradeLibrary.Interfaces;

namespace RoomControllerUpgrade.ViewModel.Steps
{
    /// <summary>
    /// First step: lists the machine's network interfaces, loopback left out, and lets the user
    /// pick the one whose subnet is searched.
    /// </summary>
    public class SelectedNetworkInterfaceViewModel : ViewModelBase
    {
        public NetworkPhysicalInterface SelectedNetworkInterface { get; set; }
        public ObservableCollection<NetworkPhysicalInterface> NetworkInterfaces { get; set; }

        public RelayCommand NextStepToSearchRoomControllers { get; set; }

        public SelectedNetworkInterfaceViewModel()
        {
            NetworkInterfaces = new ObservableCollection<NetworkPhysicalInterface>();
            NextStepToSearchRoomControllers = new RelayCommand(ToStepSearchRoomControllers, CanGoToStepSearchRoomControllers);
        }

        private bool CanGoToStepSearchRoomControllers()
        {
            return SelectedNetworkInterface != null;
        }

        private void ToStepSearchRoomControllers()
        {
            // The parameterless constructor wires the real tools; the search starts on the
            // selected interface once the view model is created.
            ServiceLocator.Current.GetInstance<INavigationWpf>()
                .NavigateTo<SearchRoomControllersViewModel>
                (this, new object[0], "SearchRoomControllers", new object[] { SelectedNetworkInterface }, true);
        }

        /// <summary>
        /// Invoked by name through navigation after construction, not called from this class.
        /// </summary>
        private void InitData()
        {
            NetworkInterfaces.AddRange(ServiceLocator.Current.GetInstance<INetworkDiscovery>().GetNetworkInterfaces(true));
        }
    }
}
