/*
 * Checks that an installed input language can be found from the lowercased first three letters of
 * its English culture name, and that an unknown name gives null.
 */
using System.Windows.Forms;
using AltaTia.Utilities;
using Xunit;

namespace AltaTia.Tests
{
    public class KeyboardLayoutHelperTests
    {
        [Fact]
        public void FindsAnInstalledLanguageByTheLowercasedStartOfItsName()
        {
            // Needs at least one installed input language on the machine running the test.
            InputLanguage installed = InputLanguage.InstalledInputLanguages[0];
            string name = installed.Culture.EnglishName.ToLower();

            Assert.Equal(installed, KeyboardLayoutHelper.GetInputLanguageByName(name.Substring(0, 3)));
            Assert.Null(KeyboardLayoutHelper.GetInputLanguageByName("no such language"));
        }
    }
}
