using System.Threading.Tasks;
using UpgradeLibrary.Class;
namespace UpgradeLibrary.Interfaces
{
    public interface IUpdateRoomController
    {
        event UpdateProgressHandler ProgressUpdate;

        /// <summary>
        /// Every later call targets the controller set here; the steps run bootloader entry,
        /// upload, then reboot.
        /// </summary>
        void SetRoomControllerToUpdate(RoomController roomController);

        Task<bool> EnterInBootLoadMode();

        Task<bool> SendFirmware(string pathFileToSend);

        Task<bool> RebootOnProductiveMode();
    }
}
