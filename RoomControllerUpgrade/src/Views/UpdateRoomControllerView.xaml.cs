using System.Windows.Controls;

namespace RoomControllerUpgrade.Views
{
    public partial class UpdateRoomControllerView : UserControl
    {
        public UpdateRoomControllerView()
        {
            // Loads the XAML; named elements are null before this call.
            InitializeComponent();
        }
    }
}
