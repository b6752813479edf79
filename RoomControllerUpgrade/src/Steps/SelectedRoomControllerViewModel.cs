/*
 * Drives the page for one chosen room controller: it can send the controller a reboot into
 * productive mode, or build a list of firmwares and navigate to the update step with the
 * interface, controller and chosen firmware. Firmware candidates come from one of three paths: the
 * Generic profile intersects a reference filter with a manufacturing-week filter, any other
 * profile lists that profile's firmwares, and dragged .bin files replace the list directly.
 * Property setters chain into one another, so setting the profile or reference clears the week,
 * and clearing the week empties the firmware list. A collection handler then recomputes
 * SelectFirmwareMode from the list's count. Services are resolved through ServiceLocator on each
 * use, and InitData must run after construction before any profile exists to choose.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GongSolutions.Wpf.DragDrop;
using Kopigi.Utils.Extensions;
using CommonServiceLocator;
using Navegar.Libs.Interfaces;
using RoomControllerUpgrade.Properties;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using UpgradeLibrary.Class;
using UpgradeLibrary.Interfaces;

namespace RoomControllerUpgrade.ViewModel.Steps
{
    /// <summary>
    /// Step for one controller: reboot it into productive mode, or pick a firmware and go to the
    /// update step.
    /// </summary>
    public class SelectedRoomControllerViewModel : ViewModelBase, IDropTarget
    {
        /// <summary>
        /// Only this profile exposes reference and manufacturing week criteria; any other profile
        /// lists its firmwares directly.
        /// </summary>
        private const string GenericProfile = "Generic";
        /// <summary>
        /// Set once in the constructor and used only to pass on to the update step.
        /// </summary>
        private readonly NetworkPhysicalInterface _networkInterface;
        /// <summary>
        /// Holds the caution message from construction and after each week reset, and the
        /// unsupported-product message when a week code below 4 is chosen.
        /// </summary>
        private string _informationFirmwareMessage;
        private bool _helpVisible;
        private bool _helpResetVisible;
        private bool _helpUpdateVisible;
        private bool _enableCriteria;
        private string _selectedProfile;
        private string _selectedReference;
        private ManufacturingCode _selectedManufacturingCode;
        /// <summary>
        /// HelpVisible reads this when help is turned on to decide which overlay to show;
        /// ChangeModeToUpdate sets it and GoToUpdateStep clears it.
        /// </summary>
        private bool _updateRoomControllerMode;
        private Firmware _selectedFirmware;
        private bool _selectFirmwareMode;
        /// <summary>
        /// True while the firmware list holds dropped files rather than filtered ones.
        /// </summary>
        private bool _dragAndDropMode;


        #region Public Properties

        /// <summary>
        /// CanReset and CanUpdate read its IpAddress, so it is expected to be non-null; an empty
        /// IpAddress disables both Reset and Update.
        /// </summary>
        public RoomController RoomController { get; set; }
        public RelayCommand ResetRoomController { get; set; }
        public RelayCommand ClearCriteria { get; set; }
        public RelayCommand BackToRoomControllerList { get; set; }
        public RelayCommand UpdateRoomController { get; set; }

        
        public RelayCommand ToUpdateRoomControllerMode { get; set; }
        public RelayCommand DeleteDropFirmware { get; set; }

        /// <summary>
        /// Each of FilterFirmwares, FilterFirmwaresForAnotherProfileThanGeneric and Drop clears
        /// this list before adding to it, so entries from an earlier source never mix with new
        /// ones.
        /// </summary>
        public ObservableCollection<Firmware> FirmwaresToChooseForUpdate { get; set; }
        public ObservableCollection<string> Profiles { get; set; }
        public ObservableCollection<string> References { get; set; }
        public string InformationFirmwaresMessage
        {
            get { return this._informationFirmwareMessage; }
            set
            {
                this._informationFirmwareMessage = value;
                RaisePropertyChanged(() => this.InformationFirmwaresMessage);
            }
        }
        

        public bool HelpVisible
        {
            get { return this._helpVisible; }
            set
            {
                this._helpVisible = value;
                // Turning help on shows the overlay matching the current mode; turning it off
                // hides both.
                if(this._helpVisible == false)
                {
                    this.CollapsedHelpOverlays();
                }
                else
                {
                    // The mode is read only at the moment help is turned on; changing
                    // UpdateRoomControllerMode later does not switch the visible overlay.
                    if (this.UpdateRoomControllerMode)
                    {
                        this.ShowHelpUpdateOverlay();
                    }
                    else
                    {
                        this.ShowHelpResetOverlay();
                    }
                    
                }
                RaisePropertyChanged(() => this.HelpVisible);
            }
        }

        public bool HelpResetVisible
        {
            get { return this._helpResetVisible; }
            set
            {
                this._helpResetVisible = value;
                RaisePropertyChanged(() => this.HelpResetVisible);
            }
        }

        public bool HelpUpdateVisible
        {
            get { return this._helpUpdateVisible; }
            set
            {
                this._helpUpdateVisible = value;
                RaisePropertyChanged(() => this.HelpUpdateVisible);
            }
        }

        public bool EnableCriteria
        {
            get { return this._enableCriteria; }
            set
            {
                this._enableCriteria = value;
                RaisePropertyChanged(() => this.EnableCriteria);
            }
        }

        public string SelectedProfile
        {
            get { return this._selectedProfile; }
            set
            {
                this._selectedProfile = value;

                // Null or empty keeps the current lists, so clearing the combo box does not reset
                // criteria.
                if (!string.IsNullOrEmpty(this._selectedProfile))
                {
                    // Any earlier week and firmware choice belonged to the old profile, so both
                    // are dropped before reloading.
                    this.ClearSelectedWeekDate();
                    // This also re-evaluates the Update command, which becomes disabled until a
                    // new firmware is picked.
                    this.SelectedFirmware = null;

                    // For example, choosing "Generic" clears the week (which empties the firmware
                    // list), reloads references and week codes and enables criteria; choosing any
                    // other name disables criteria and fills the list with that profile's
                    // firmwares, newest first.
                    if (this.IsGenericProfile(this._selectedProfile))
                    {
                        this.LoadReferences();
                        this.LoadWeekManufacturingDate();
                        this.EnableCriteria = true;
                    }
                    else
                    {
                        this.EnableCriteria = false;
                        this.FilterFirmwaresForAnotherProfileThanGeneric();
                    }
                }

                RaisePropertyChanged(() => this.SelectedProfile);
            }
        }

        public string SelectedReference
        {
            get { return this._selectedReference; }
            set
            {
                this._selectedReference = value;
                // The firmware list is not refiltered here; it stays empty until a week is chosen
                // again, because clearing the week sets the code to null.
                RaisePropertyChanged(() => this.SelectedReference);

                // A new reference invalidates the week filter, so the week and the firmware list
                // are cleared.
                this.ClearSelectedWeekDate();
            }
        }

        public ObservableCollection<ManufacturingCode> ManufacturingCodes { get; set; }

        public ManufacturingCode SelectedManufacturingCode
        {
            get { return this._selectedManufacturingCode; }
            set
            {
                this._selectedManufacturingCode = value;
                RaisePropertyChanged(() => this.SelectedManufacturingCode);
                // Each week change rebuilds the firmware list; setting it to null just empties the
                // list.
                this.FilterFirmwares();
            }
        }

        public bool UpdateRoomControllerMode
        {
            get { return this._updateRoomControllerMode; }
            set
            {
                this._updateRoomControllerMode = value;
                RaisePropertyChanged(() => this.UpdateRoomControllerMode);
            }
        }

        /// <summary>
        /// Only this setter raises CanExecuteChanged for Update, so any path that changes the
        /// selection must go through the property rather than the field.
        /// </summary>
        public Firmware SelectedFirmware
        {
            get { return this._selectedFirmware; }
            set
            {
                this._selectedFirmware = value;
                RaisePropertyChanged(() => this.SelectedFirmware);

                // The Update command's enabled state depends on the selection, so it is
                // re-evaluated here.
                this.UpdateRoomController.RaiseCanExecuteChanged();
            }
        }

        public bool SelectFirmwareMode
        {
            get { return this._selectFirmwareMode; }
            set
            {
                this._selectFirmwareMode = value;
                RaisePropertyChanged(() => this.SelectFirmwareMode);
            }
        }

        public bool DragAndDropMode
        {
            get { return this._dragAndDropMode; }
            set
            {
                this._dragAndDropMode = value;
                // Entering or leaving drag-and-drop always leaves firmware selection mode.
                this.SelectFirmwareMode = false;
                RaisePropertyChanged(() => this.DragAndDropMode);
            }
        }

        #endregion

        /// <summary>
        /// Arguments come from the search step in this order: interface, then controller.
        /// </summary>
        public SelectedRoomControllerViewModel(NetworkPhysicalInterface networkInterface, RoomController roomController)
        {
            this._networkInterface = networkInterface;
            this.RoomController = roomController;

            this.ResetRoomController = new RelayCommand(Reset, CanReset);
            // Commands are built before anything else because the SelectedFirmware setter calls
            // UpdateRoomController.RaiseCanExecuteChanged and would fail if this command did not
            // exist yet.
            this.UpdateRoomController = new RelayCommand(Update, CanUpdate);
            this.ToUpdateRoomControllerMode = new RelayCommand(ChangeModeToUpdate);
            this.BackToRoomControllerList = new RelayCommand(BackToRoomcontrollerOnNetwork, CanBackToRoomcontrollerOnNetwork);
            this.ClearCriteria = new RelayCommand(ResetCriteria);
            this.DeleteDropFirmware = new RelayCommand(ClearDropFirmware);

            this.FirmwaresToChooseForUpdate = new ObservableCollection<Firmware>();
            // Attached before any fill, so SelectFirmwareMode follows every change including each
            // Clear.
            this.FirmwaresToChooseForUpdate.CollectionChanged += FirmwaresToChooseForUpdateCollectionChanged;
            this.Profiles = new ObservableCollection<string>();
            this.References = new ObservableCollection<string>();
            this.ManufacturingCodes = new ObservableCollection<ManufacturingCode>();
            this.ShowInformationMesageOnFirmwares(RoomControllerUpgrade.Properties.Resources.MessageCautionForFirmware);
        }

        private void FirmwaresToChooseForUpdateCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Selection mode is on exactly while at least one firmware is listed.
            this.SelectFirmwareMode = this.FirmwaresToChooseForUpdate.Count > 0;
        }

        /// <summary>
        /// Setting the reference to null cascades through ClearSelectedWeekDate, emptying the week
        /// and firmware list; the profile and the selected firmware are left as they are.
        /// </summary>
        private void ResetCriteria()
        {
            this.SelectedReference = null;
            this.EnableCriteria = false;
            this.DragAndDropMode = false;
            this.SelectFirmwareMode = false;
        }

        private bool CanBackToRoomcontrollerOnNetwork()
        {
            // Back is enabled only while the navigation history has a page to return to.
            return ServiceLocator.Current.GetInstance<INavigationWpf>().CanGoBack();
        }

        private void BackToRoomcontrollerOnNetwork()
        {
            ServiceLocator.Current.GetInstance<INavigationWpf>().GoBack();
        }

        private void ClearDropFirmware()
        {
            this.FirmwaresToChooseForUpdate.Clear();
            // Going through the property disables Update, since no firmware is selected after the
            // dropped files are removed.
            this.SelectedFirmware = null;
            this.DragAndDropMode = false;
        }

        private void ChangeModeToUpdate()
        {
            // With a configured profile that maps to exactly one firmware, the choice screen is
            // skipped and the update starts directly.
            if (!string.IsNullOrEmpty(Properties.Settings.Default.Profile))
            {
                var firmwaresFromProfile = ServiceLocator.Current.GetInstance<IFirmwareService>().FilterByProfile(Settings.Default.Profile);
                // Only an exact count of one skips the choice screen; a configured profile
                // matching zero or two firmwares falls through to update mode instead.
                if (firmwaresFromProfile.Count() == 1)
                {
                    this.GoToUpdateStep(firmwaresFromProfile.First());
                }
                else
                {
                    this.UpdateRoomControllerMode = true;
                }
            }
            else
            {
                this.UpdateRoomControllerMode = true;
            }
        }

        private bool CanUpdate()
        {
            // Both conditions are needed: a controller without an IP address cannot be updated
            // even with a firmware selected.
            return IsRoomControllerValid() && SelectedFirmware != null;
        }

        private void Update()
        {
            this.GoToUpdateStep(this.SelectedFirmware);
        }

        private void GoToUpdateStep(Firmware firmware)
        {
            this.ResetCriteria();
            this.UpdateRoomControllerMode = false;
            // The array goes to UpdateRoomControllerViewModel's constructor in the order
            // interface, controller, firmware, and the method named Update is then invoked on the
            // new instance.
            ServiceLocator.Current.GetInstance<INavigationWpf>()
                .NavigateTo<UpdateRoomControllerViewModel>(this, new object[] { _networkInterface, RoomController, firmware }, "Update", new object[0], true);
        }

        private bool CanReset()
        {
            return IsRoomControllerValid();
        }

        private void Reset()
        {
            // Runs on the thread pool so the UI does not wait for the reboot; the result is not
            // observed here.
            Task.Run(()=>SendReset());
        }

        /// <summary>
        /// Public and returning the reboot result, although Reset discards the returned task.
        /// </summary>
        public async Task<bool> SendReset()
        {
            var updater = ServiceLocator.Current.GetInstance<IUpdateRoomController>();
            // The controller must be set on the shared updater before any command is sent to it.
            updater.SetRoomControllerToUpdate(this.RoomController);

            return await updater.RebootOnProductiveMode();
        }

        private bool IsRoomControllerValid()
        {
            // An empty or null address counts as invalid, disabling both Reset and Update.
            return !string.IsNullOrEmpty(this.RoomController.IpAddress);
        }

        /// <summary>
        /// Invoked by name through navigation after construction, not called from this class.
        /// </summary>
        private void InitData()
        {
            this.LoadProfiles();
        }

        private void LoadProfiles()
        {
            this.Profiles.Clear();
            var profilesFind = ServiceLocator.Current.GetInstance<IFirmwareService>().GetProfiles();
            this.Profiles.AddRange(profilesFind);

            // With a single profile it is selected automatically, which also fills the criteria or
            // firmware list.
            if(profilesFind.Count() == 1)
            {
                this.SelectedProfile = profilesFind.First();
            }
        }

        private void LoadReferences()
        {
            // Cleared first so that selecting Generic a second time does not duplicate the
            // references.
            this.References.Clear();

            this.References.AddRange(ServiceLocator.Current.GetInstance<IFirmwareService>().GetReferences());
        }

        private void LoadWeekManufacturingDate()
        {
            // Cleared first for the same reason as the references, since this runs on each Generic
            // selection.
            this.ManufacturingCodes.Clear();

            // Newest code first; Enumerable.Reverse leaves the list owned by the service as it is.
            this.ManufacturingCodes.AddRange(Enumerable.Reverse(ServiceLocator.Current.GetInstance<IManufacturingCodes>().ManufacturingCodes));
        }

        /// <summary>
        /// For example, a week code whose Value() is 3 leaves the list empty and shows the
        /// unsupported message, while a value of 10 lists the firmwares matching both the reference
        /// and that week.
        /// </summary>
        private void FilterFirmwares()
        {
            this.FirmwaresToChooseForUpdate.Clear();

            if (this.SelectedManufacturingCode != null)
            {
                // Week codes below 4 are refused and only a message is shown.
                if(this.SelectedManufacturingCode.Value() >= 4)
                {
                    var firmwaresFindWithRef = ServiceLocator.Current.GetInstance<IFirmwareService>().FilterByReference(this._selectedReference);
                    var firmwaresFindWithManufacturingCode = ServiceLocator.Current.GetInstance<IFirmwareService>().FilterByManufacturingCode(this.SelectedManufacturingCode);
                    // Keeps only firmwares that match both the reference and the week.
                    var firmwaresFindFinal = firmwaresFindWithRef.Intersect(firmwaresFindWithManufacturingCode);

                    this.FirmwaresToChooseForUpdate.AddRange(this.OrderFirmwares(firmwaresFindFinal));
                    this.AutomaticallySelectFirmwareIfOnlyOneFirmwareEnableWithCriteria();
                }
                else
                {
                    this.ShowInformationMesageOnFirmwares(RoomControllerUpgrade.Properties.Resources.MessageProductUnsupported);
                }
            }
        }

        private void FilterFirmwaresForAnotherProfileThanGeneric()
        {
            this.FirmwaresToChooseForUpdate.Clear();
            // Reference and week criteria play no part here; the profile alone decides the list.
            this.FirmwaresToChooseForUpdate.AddRange(this.OrderFirmwares(ServiceLocator.Current.GetInstance<IFirmwareService>().FilterByProfile(this.SelectedProfile)));
            this.AutomaticallySelectFirmwareIfOnlyOneFirmwareEnableWithCriteria();
        }

        private void AutomaticallySelectFirmwareIfOnlyOneFirmwareEnableWithCriteria()
        {
            // A single candidate is selected automatically so Update can be enabled without a
            // click.
            if(this.FirmwaresToChooseForUpdate.Count == 1)
            {
                // Going through the property also enables Update when the controller has an
                // address.
                this.SelectedFirmware = this.FirmwaresToChooseForUpdate.First();
            }
        }

        private void ClearSelectedWeekDate()
        {
            this.SelectedManufacturingCode = null;
            this.FirmwaresToChooseForUpdate.Clear();
            // Restores the caution text, replacing any unsupported-product message from an earlier
            // week.
            this.ShowInformationMesageOnFirmwares(RoomControllerUpgrade.Properties.Resources.MessageCautionForFirmware);
        }

        /// <summary>
        /// OrderByDescending is stable, so firmwares with equal versions keep their source order,
        /// and ToList fixes the sorted result before it is added.
        /// </summary>
        private List<Firmware> OrderFirmwares(IEnumerable<Firmware> firmwares)
        {
            // Newest first by Version.
            return firmwares.OrderByDescending(f => f.Version).ToList();
        }

        private bool IsGenericProfile(string profile)
        {
            // The string comparison is ordinal and case-sensitive, so "generic" is treated as
            // another profile.
            return profile == GenericProfile;
        }

        private bool ContainsAllowFiles(IDropInfo dropInfo)
        {
            // Expects the dragged data to be a WPF DataObject carrying a file drop list.
            return ((DataObject)dropInfo.Data)
                .GetFileDropList()
                .Cast<string>()
                .Any(item =>
                {
                    var extension = Path.GetExtension(item);
                    // Comparison is case-sensitive: "FW.BIN" does not count, and one matching file
                    // among many is enough.
                    return extension != null && extension.Equals(".bin");
                });
        }

        public void DragOver(IDropInfo dropInfo)
        {
            // Copy lets the drop happen; None refuses it when no dragged file ends in .bin.
            dropInfo.Effects = this.ContainsAllowFiles(dropInfo) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// Dropped .bin files become the firmwares to choose from, in drag-and-drop mode.
        /// </summary>
        public void Drop(IDropInfo dropInfo)
        {
            // Uses the same case-sensitive extension test as DragOver, so other files in a mixed
            // drop are skipped without a message.
            var files = ((DataObject)dropInfo.Data).GetFileDropList().Cast<string>().Where(item => Path.GetExtension(item) == ".bin");
            this.FirmwaresToChooseForUpdate.Clear();
            // Only Name and Path are filled; for example "C:\fw\a.bin" gives the name "a.bin".
            this.FirmwaresToChooseForUpdate.AddRange(files.Select(file => new Firmware { Name = Path.GetFileName(file), Path = file }));
            // Set after the list is filled, so this setter's reset of SelectFirmwareMode overrides
            // the true the collection handler may have set, leaving SelectFirmwareMode false after
            // a drop.
            this.DragAndDropMode = true;
            // A single dropped file is selected at once, just as a single filtered firmware would
            // be.
            this.AutomaticallySelectFirmwareIfOnlyOneFirmwareEnableWithCriteria();
        }

        private void ShowHelpResetOverlay()
        {
            // The two help overlays are kept mutually exclusive: each show method turns one on and
            // the other off.
            this.HelpUpdateVisible = false;
            this.HelpResetVisible = true;
        }

        private void ShowHelpUpdateOverlay()
        {
            this.HelpUpdateVisible = true;
            this.HelpResetVisible = false;
        }

        private void CollapsedHelpOverlays()
        {
            this.HelpResetVisible = false;
            this.HelpUpdateVisible = false;
        }

        private void ShowInformationMesageOnFirmwares(string message)
        {
            // Routed through the property so the view is notified of each message change.
            this.InformationFirmwaresMessage = message;
        }
    }
}
