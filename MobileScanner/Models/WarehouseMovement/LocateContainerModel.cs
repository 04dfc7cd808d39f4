/*
 * Holds the three bindable strings of a container location screen: the container, its location and
 * a message, each raising a change notification when set.
 */
namespace MobileScanner.Models.WarehouseMovement
{
    public class LocateContainerModel : ViewModelBase
    {
        private string _Container;
        public string Container
        {
            get => _Container;
            set
            {
                _Container = value;
                OnPropertyChanged("Container");
            }
        }

        private string _Location;
        public string Location
        { 
            get => _Location;
            set
            {
                _Location = value;
                OnPropertyChanged("Location");
            }
        }

        /// <summary>
        /// Setting it, even to the same value, raises a notification that refreshes any bound
        /// label.
        /// </summary>
        private string _Message;
        public string Message
        {
            get => _Message;
            set
            {
                _Message = value;
                OnPropertyChanged("Message");
            }
        }
    }
}
