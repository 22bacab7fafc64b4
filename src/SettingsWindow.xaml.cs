using AltaTia.Settings.Model;
using AltaTia.Settings.ViewModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace AltaTia
{
	/// <summary>
	/// Interaction logic for SettingsWindow.xaml
	/// </summary>
	public partial class SettingsWindow : Window
	{
		public SettingsWindow(SettingsModel Model)
		{
			InitializeComponent();
			DataContext = new SettingsViewModel();

			// AddLanguageCommand indexes AvailableLanguages with this list's SelectedIndex, so an entry stays
			// selected while there is one, also when a removed language refills an empty list.
			((INotifyCollectionChanged)lbAvailableLanguages.Items).CollectionChanged += (sender, e) =>
			{
				if (lbAvailableLanguages.SelectedIndex < 0 && lbAvailableLanguages.Items.Count > 0)
					lbAvailableLanguages.SelectedIndex = 0;
			};
		}
	}
}
