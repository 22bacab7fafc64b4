/*
 * Base for view models that raise PropertyChanged. Derived classes pass a property name, and
 * nothing is raised while no handler is subscribed.
 */
using System.ComponentModel;

namespace AltaTia.Utilities.BaseClasses
{
	public class MVVMBaseClass : INotifyPropertyChanged
	{
		#region Public Events

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion Public Events

		#region Protected Methods

		protected void NotifyPropertyChanged(string info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

		#endregion Protected Methods
	}
}
