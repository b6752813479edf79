using GalaSoft.MvvmLight;
using UpgradeLibrary.Class;
using System.Reflection;
using Navegar.Libs.Class;

namespace RoomControllerUpgrade.ViewModel
{
    /// <summary>
    /// Shell view model; Navegar swaps the displayed step by assigning ContentToLoad, so the window
    /// binds its content to it.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        private ViewModelBase _contentToLoad;
        public string ApplicationVersion { get; set; }

        [CurrentViewNavigation]
        public ViewModelBase ContentToLoad
        {
            get { return this._contentToLoad; }
            set
            {
                this._contentToLoad = value;
                RaisePropertyChanged(() => this.ContentToLoad);
            }
        }

        public MainViewModel()
        {
            this.ApplicationVersion = GetApplicationVersion();        
        }

        private string GetApplicationVersion()
        {
            var v = Assembly.GetExecutingAssembly().GetName().Version;
            return $"v. {v.Major}.{v.Minor}.{v.Build}";
        }
    }
}
