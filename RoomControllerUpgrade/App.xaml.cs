using System.Windows;
using RoomControllerUpgrade.ViewModel;

namespace RoomControllerUpgrade
{
    public partial class App : Application
    {
        protected override void OnExit(ExitEventArgs e)
        {
            // Cleanup runs before base.OnExit raises the Exit event to handlers.
            ViewModelLocator.Cleanup();
            base.OnExit(e);
        }
    }
}
