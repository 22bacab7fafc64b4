/*
 * Saves a settings model holding a language list, reads it back from the user's settings file,
 * then saves a second model and checks that it replaces the first.
 */
using System;
using System.IO;
using AltaTia.Settings.Model;
using AltaTia.Settings.Service;
using Xunit;

namespace AltaTia.Tests
{
    public class SettingsServiceTests
    {
        /// <summary>
        /// Positions are 1-based in argument order and button text is the first two characters, so
        /// each name needs at least two characters; for example, "German (Germany)" gets "Ge" and
        /// Position 1.
        /// </summary>
        static SettingsModel ModelOf(params string[] names)
        {
            var model = new SettingsModel();
            for (int i = 0; i < names.Length; i++)
                model.LanguageList.Add(new Language { OriginalLanguage = names[i], ButtonText = names[i].Substring(0, 2), Position = i + 1 });
            return model;
        }

        [Fact]
        public void SavedLanguagesComeBackInOrderAndASecondSaveReplacesThem()
        {
            // The service always uses the user's settings file, so a file left by an earlier run goes first.
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Evnetec/AltaTia", "settings.json");
            if (File.Exists(file))
                File.Delete(file);

            var first = ModelOf("German (Germany)", "English (United States)");
            SettingsService.SaveServiceModel(first);

            Assert.True(SettingsService.CheckSettingsFileExists());
            // Compares the lists element by element in order.
            Assert.Equal(first.LanguageList, SettingsService.GetServiceModel().LanguageList);

            var second = ModelOf("Croatian (Croatia)");
            SettingsService.SaveServiceModel(second);

            // The one-element result shows that the second save leaves neither earlier entry
            // behind.
            Assert.Equal(second.LanguageList, SettingsService.GetServiceModel().LanguageList);
        }
    }
}
