using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Kopigi.Utils.Extensions;
using CommonServiceLocator;
using Navegar.Libs.Interfaces;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using UpgradeLibrary.Class;
using UpgradeLibrary.Interfaces;

namespace RoomControllerUpgrade.ViewModel.Steps
{
    /// <summary>
    /// Step that scans the subnet of the chosen network interface for room controllers and lets the
    /// user pick one.
    /// </summary>
    public class SearchRoomControllersViewModel : ViewModelBase
    {
        private NetworkPhysicalInterface _physicalInterfaceSelected;
        private readonly IPingTool _pingTool;
        private readonly IArpTool _arpTool;
        private bool _searchRoomControllersInProgress;
        private bool _helpVisible;

        public bool SearchRoomControllersInProgress
        {
            get { return this._searchRoomControllersInProgress; }
            set
            {
                this._searchRoomControllersInProgress = value;
                RaisePropertyChanged(() => this.SearchRoomControllersInProgress);
            }
        }

        public bool HelpVisible
        {
            get { return this._helpVisible; }
            set
            {
                this._helpVisible = value;
                RaisePropertyChanged(() => this.HelpVisible);
            }
    
        }

        public RoomController SelectedRoomController { get; set; }
        public ObservableCollection<RoomController> RoomControllers { get; set; }

        public RelayCommand BackStepToSelectedNetworkInterface { get; set; }
        public RelayCommand NextStepToSelectedRoomControllers { get; set; }
        public RelayCommand RefreshSearchRoomControllers { get; set; }

        public SearchRoomControllersViewModel(IPingTool pingTool,
            IArpTool arpTool)
        {
            _pingTool = pingTool;
            _arpTool = arpTool;
            RoomControllers = new ObservableCollection<RoomController>();
            BackStepToSelectedNetworkInterface = new RelayCommand(ToStepSelectedNetworkInterface);
            RefreshSearchRoomControllers = new RelayCommand(SearchRoomControllers);
            NextStepToSelectedRoomControllers = new RelayCommand(ToStepSelectedRoomController, CanGoToStepSelectedRoomController);
        }

        /// <summary>
        /// Parameterless constructor used when the view model is created by navigation; it wires
        /// the real ping and ARP tools.
        /// </summary>
        public SearchRoomControllersViewModel() : this(new PingTool(), new ArpTool()){}

        private bool CanGoToStepSelectedRoomController()
        {
            return SelectedRoomController != null;
        }

        private void ToStepSelectedRoomController()
        {
            // Passes the interface and controller to the next view model's constructor, then calls
            // its InitData method once it is created.
            ServiceLocator.Current.GetInstance<INavigationWpf>()
                .NavigateTo<SelectedRoomControllerViewModel>
                (this, new object[] { _physicalInterfaceSelected, SelectedRoomController }, "InitData", new object[0], true);
        }

        private void ToStepSelectedNetworkInterface()
        {
            ServiceLocator.Current.GetInstance<INavigationWpf>().GoBack();
        }

        /// <summary>
        /// Entry point from the previous step; the interface must be stored before searching
        /// because refresh reuses it.
        /// </summary>
        public void SearchRoomControllers(NetworkPhysicalInterface physicalInterfaceSelected)
        {
            _physicalInterfaceSelected = physicalInterfaceSelected;
            this.SearchRoomControllers();
        }

        private void SearchRoomControllers()
        {
            this.SearchRoomControllersInProgress = true;
            // The scan runs on a worker thread so the UI stays responsive; completion is raised
            // back on the UI thread, where the collection may be touched.
            var worker = new BackgroundWorker();
            worker.DoWork += SearchBackgroundWorkerWork;
            worker.RunWorkerCompleted += SearchBackgroundWorkerRunCompleted;
            worker.RunWorkerAsync(_physicalInterfaceSelected); 
        }

        private void SearchBackgroundWorkerWork(object sender, DoWorkEventArgs e)
        {
            var roomControllerDiscovery = new RoomControllerDiscovery(_pingTool, _arpTool);
            e.Result = roomControllerDiscovery
                .Search(((NetworkPhysicalInterface)e.Argument).IpAddress.ToString());
        }

        private void SearchBackgroundWorkerRunCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An empty or failed result leaves the previous list in place rather than clearing it.
            if(e.Error == null && e.Result != null && ((List<RoomController>)e.Result).Any())
            {
                RoomControllers.Clear();
                RoomControllers.AddRange((List<RoomController>)e.Result);
            }
            // Reset in every case, including when no controller was found.
            this.SearchRoomControllersInProgress = false;
        }
    }
}
