/*
 * Holds one language entry as three bindable values, and each setter raises PropertyChanged only
 * when its value really changes. Equality compares all three values, while the hash uses only
 * OriginalLanguage, so equal entries still share a hash.
 */
using System.ComponentModel;

namespace AltaTia.Settings.Model
{
	public class Language : INotifyPropertyChanged
	{
		#region Private Fields

		int position;
		string originalLanguage;
		string buttonText;

		#endregion Private Fields

		#region Public Events

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion Public Events

		#region Public Fields

		public string OriginalLanguage
		{
			get => originalLanguage;
			set
			{
				// Assigning the same string again returns early, so bound views get no event for a
				// no-op; the other two setters follow the same rule.
				if (value == originalLanguage)
				{
					return;
				}

				originalLanguage = value;
				NotifyPropertyChanged(nameof(OriginalLanguage));
			}
		}

		public int Position
		{
			get => position;
			set
			{
				if (value == position)
				{
					return;
				}

				position = value;

				NotifyPropertyChanged(nameof(Position));
			}
		}

		public string ButtonText
		{
			get => buttonText;
			set
			{
				if (value == buttonText)
				{
					return;
				}

				buttonText = value;
				NotifyPropertyChanged(nameof(ButtonText));
			}
		}

		#endregion Public Fields

		#region Public Methods

		public override int GetHashCode()
		{
			int hash = 17;

			// With a null OriginalLanguage the hash is 17 * 23 + 0 = 391.
			hash = hash * 23 + ((originalLanguage != null) ? originalLanguage.GetHashCode() : 0x00);

			return hash;
		}

		public bool Equals(Language value)
		{
			if (object.ReferenceEquals(null, value))
			{
				return false;
			}

			if (object.ReferenceEquals(this, value))
			{
				return true;
			}

			// Each matching field adds one, and only all three matching gives 3. The same Position
			// and ButtonText with a different OriginalLanguage sums to 2 and returns false.
			int result = 0;
			result += position == value.position ? 1 : 0;
			result += object.Equals(originalLanguage, value.originalLanguage) ? 1 : 0;
			result += object.Equals(buttonText, value.buttonText) ? 1 : 0;

			return result == 3 ? true : false;
		}

		public override bool Equals(object obj)
		{
			Language value = obj as Language;

			if (value == null)
			{
				return false;
			}

			return Equals(value);
		}

		public override string ToString()
		{
			return buttonText;
		}

		#endregion Public Methods

		#region Protected Methods

		protected void NotifyPropertyChanged(string info)
		{
			// Copying the delegate first keeps it from turning null between the check and the call
			// if the last handler unsubscribes.
			PropertyChangedEventHandler handler = PropertyChanged;

			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(info));
			}
		}

		#endregion Protected Methods
	}
}
