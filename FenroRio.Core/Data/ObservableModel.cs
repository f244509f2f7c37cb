/*
 * Base for the observable models: each property setter calls Set, which stores the new value and
 * raises PropertyChanged with the property's name only when the value differs.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FenroRio.Core.Data
{
	public abstract class ObservableModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
		{
			// Default equality for a list is reference equality, so assigning the same list
			// instance again raises nothing even if its contents changed.
			if (EqualityComparer<T>.Default.Equals(field, value)) return;
			field = value;
			OnPropertyChanged(name);
		}

		protected void OnPropertyChanged([CallerMemberName] string name = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
	}
}
