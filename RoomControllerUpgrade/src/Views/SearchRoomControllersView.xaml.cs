using System.Windows.Controls;

namespace RoomControllerUpgrade.Views
{
    public partial class SearchRoomControllersView : UserControl
    {
        public SearchRoomControllersView()
        {
            // InitializeComponent loads the XAML; named elements stay null until it runs.
            InitializeComponent();
        }
    }
}
