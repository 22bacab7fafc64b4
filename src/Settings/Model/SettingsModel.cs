/*
 * Wraps the list of Language entries as one bindable value, and is the object that SettingsService
 * writes to and reads from JSON. Replacing the whole list raises PropertyChanged, while changes
 * inside the list are reported by the ObservableCollection itself.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace AltaTia.Settings.Model
{
	public class SettingsModel : INotifyPropertyChanged
	{
		#region Private Fields

		ObservableCollection<Language> languageList = new ObservableCollection<Language>();


		#endregion Private Fields

		#region Constructor

		public SettingsModel()
		{
			// This replaces the collection from the field initializer. The setter sees a new
			// reference and notifies, but no handler can be subscribed yet.
			LanguageList = new ObservableCollection<Language>();
		}

		#endregion Constructor

		#region Public Events

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion Public Events

		#region Public Fields

		public ObservableCollection<Language> LanguageList
		{
			get => languageList;
			set
			{
				if (value == languageList)
				{
					return;
				}

				languageList = value;
				NotifyPropertyChanged(nameof(LanguageList));
			}
		}

		#endregion Public Fields

		#region Public Methods

		public override int GetHashCode()
		{
			int hash = 17;

			// Hashes the list instance, which agrees with Equals below comparing the list by
			// reference.
			hash = hash * 23 + ((languageList != null) ? languageList.GetHashCode() : 0x00);
			
			return hash;
		}

		public bool Equals(SettingsModel value)
		{
			if (object.ReferenceEquals(null, value))
			{
				return false;
			}

			if (object.ReferenceEquals(this, value))
			{
				return true;
			}

			int result = 0;
			// ObservableCollection does not override Equals, so two models are equal only when
			// they hold the same list instance, not merely lists with equal entries.
			result += object.Equals(languageList, value.languageList) ? 1 : 0;

			return result == 1 ? true : false;
		}

		public override bool Equals(object obj)
		{
			SettingsModel value = obj as SettingsModel;

			if (value == null)
			{
				return false;
			}

			return Equals(value);
		}

		public override string ToString()
		{
			return $"languageList: {languageList}, LanguageList: {LanguageList}";
		}

		#endregion Public Methods

		#region Protected Methods

		protected void NotifyPropertyChanged(string info)
		{
			PropertyChangedEventHandler handler = PropertyChanged;

			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(info));
			}
		}

		#endregion Protected Methods
	}
}
