/*
 * Saves and loads SettingsModel as JSON in settings.json, inside a nested subfolder of the user's
 * roaming application data folder. Saving creates the folders first. Loading assumes the file
 * exists, and CheckSettingsFileExists lets callers test that.
 */
using AltaTia.Settings.Model;
using ServiceStack.Text;
using System;
using System.IO;

namespace AltaTia.Settings.Service
{
	public class SettingsService
	{
		#region Private Fields

		static string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
		static string evnetecFolder = Path.Combine(folder, "Evnetec");
		static string evnetecNotepadLanguageFolder = Path.Combine(folder, "Evnetec/AltaTia");
		static string settingsFile = Path.Combine(evnetecNotepadLanguageFolder, "settings.json");

		#endregion Private Fields

		#region Public Methods

		public static bool CheckSettingsFileExists()
		{
			return File.Exists(settingsFile);
		}

		#endregion Public Methods

		#region Internal Methods

		internal static void SaveServiceModel(SettingsModel model)
		{
			CreateServiceFolder();

			// Both branches replace any earlier content: a missing file is written whole, and an
			// existing one is opened with append set to false.
			if (!CheckSettingsFileExists())
			{
				File.WriteAllText(settingsFile, JsonSerializer.SerializeToString<SettingsModel>(model));
				return;
			}

			using (StreamWriter writer = new StreamWriter(settingsFile, false))
			{
				writer.Write(JsonSerializer.SerializeToString<SettingsModel>(model));
			}
		}

		internal static SettingsModel GetServiceModel()
		{
			SettingsModel output = null;
			
			// StreamReader throws if settings.json is missing, so this needs a prior save or an
			// existence check.
			using (StreamReader file = new StreamReader(settingsFile))
			{
				output = (SettingsModel) JsonSerializer.DeserializeFromString(file.ReadToEnd(), typeof(SettingsModel));
			}

			return output;
		}

		#endregion Internal Methods

		#region Private Methods

		static void CreateServiceFolder()
		{
			// The parent folder is created before the subfolder that sits inside it.
			if (!Directory.Exists(evnetecFolder))
			{
				Directory.CreateDirectory(evnetecFolder);
			}

			if (!Directory.Exists(evnetecNotepadLanguageFolder))
			{
				Directory.CreateDirectory(evnetecNotepadLanguageFolder);
			}
		}

		#endregion Private Methods
	}
}
