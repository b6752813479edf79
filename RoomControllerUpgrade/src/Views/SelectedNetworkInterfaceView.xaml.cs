using System.Windows.Controls;

namespace RoomControllerUpgrade.Views
{
    public partial class SelectedNetworkInterfaceView : UserControl
    {
        public SelectedNetworkInterfaceView()
        {
            // Loads the XAML markup; bindings and named elements exist only afterwards.
            InitializeComponent();
        }
    }
}
