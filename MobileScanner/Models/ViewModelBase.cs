using System.ComponentModel;

namespace MobileScanner.Models
{
	/// <summary>
	/// Base of the page models: raises PropertyChanged for the bindings.
	/// </summary>
	public class ViewModelBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		private bool _Busy;
		public bool Busy
		{
			get => _Busy;
			set
			{
				_Busy = value;
				OnPropertyChanged("Busy");
			}
		}

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
