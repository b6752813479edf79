using System.Windows.Controls;

namespace RoomControllerUpgrade.Views
{
    public partial class SelectedRoomControllerView : UserControl
    {
        public SelectedRoomControllerView()
        {
            // InitializeComponent must run first; before it the control has no content.
            InitializeComponent();
        }
    }
}
