using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using CommonServiceLocator;
using Navegar.Libs.Interfaces;
using RoomControllerUpgrade.Properties;
using System;
using System.Threading.Tasks;
using UpgradeLibrary.Class;
using UpgradeLibrary.Interfaces;

namespace RoomControllerUpgrade.ViewModel.Steps
{
    /// <summary>
    /// Step that sends the chosen firmware to the controller: bootloader entry, upload, then reboot
    /// into productive mode.
    /// </summary>
    public class UpdateRoomControllerViewModel : ViewModelBase
    {
        private readonly RoomController _roomController;
        private readonly Firmware _firmware;
        private bool _updateInProgress;
        private int _progress;
        private string _message;

        public int Progress
        {
            get { return this._progress; }
            set
            {
                this._progress = value;
                RaisePropertyChanged(() => this.Progress);
            }
        }

        public string Message
        {
            get { return this._message; }
            set
            {
                this._message = value;
                RaisePropertyChanged(() => this.Message);
            }
        }

        public RelayCommand BackToSelectedRoomController { get; set; }

        /// <summary>
        /// Arguments come from the controller step in this order: interface, controller, firmware;
        /// the update only needs the controller and the firmware.
        /// </summary>
        public UpdateRoomControllerViewModel(NetworkPhysicalInterface networkInterface, RoomController roomController, Firmware firmware)
        {
            this._roomController = roomController;
            this._firmware = firmware;
            this.BackToSelectedRoomController = new RelayCommand(BackToRoomController, CanBackToRoomController);
        }

        private bool CanBackToRoomController()
        {
            return !this._updateInProgress;
        }

        private void BackToRoomController()
        {
            ServiceLocator.Current.GetInstance<INavigationWpf>().GoBack();
        }

        /// <summary>
        /// Invoked by name through navigation after construction. Each step must answer true for
        /// the next one to run.
        /// </summary>
        public async Task Update()
        {
            this._updateInProgress = true;
            var updater = ServiceLocator.Current.GetInstance<IUpdateRoomController>();
            updater.ProgressUpdate += UpdaterProgressUpdate;
            try
            {
                updater.SetRoomControllerToUpdate(this._roomController);
                var succeeded = await RunStep(Resources.MessageEnterInBootLoadMode, updater.EnterInBootLoadMode)
                    && await RunStep(Resources.MessageSendFirmware, () => updater.SendFirmware(this._firmware.Path))
                    && await RunStep(Resources.MessageRebootOnProductiveMode, updater.RebootOnProductiveMode);
                this.Message = succeeded ? Resources.MessageUpdateSucceeded : Resources.MessageUpdateFailed;
            }
            catch (Exception e)
            {
                this.Message = Resources.MessageUpdateFailed + " " + e.Message;
                ServiceLocator.Current.GetInstance<ILoggerApp>().LogError(e.ToString());
            }
            finally
            {
                // The updater is shared, so this step stops listening once it is done.
                updater.ProgressUpdate -= UpdaterProgressUpdate;
                this._updateInProgress = false;
            }
        }

        private async Task<bool> RunStep(string message, Func<Task<bool>> step)
        {
            this.Message = message;
            return await step();
        }

        private void UpdaterProgressUpdate(object sender, int progressPercentage, long bytesTransferred, long? totalBytes)
        {
            this.Progress = progressPercentage;
        }
    }
}
