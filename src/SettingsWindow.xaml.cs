using AltaTia.Settings.Model;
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
		}
	}
}
