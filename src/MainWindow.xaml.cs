/*
 * Shows one toggle radio button per language from the saved settings and switches the system input
 * language whenever one is checked. At startup the menu is built from the settings file, or, if
 * there is none, the settings dialog opens modally with the model, which has not been assigned
 * yet. PrepareMenu must run before any button is checked, because the handler finds the language
 * by the button's position in radioButtons, which follows Model.LanguageList order. Every edit of
 * the text box is copied to the clipboard.
 */
namespace AltaTia {

    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Linq;
    using AltaTia.Settings.Model;
    using AltaTia.Settings.Service;
    using Utilities;
    using InputLanguage = System.Windows.Forms.InputLanguage;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window {
        private SettingsModel model;
        private StackPanel menuPanel;
        private List<RadioButton> radioButtons;

        public MainWindow() {
            InitializeComponent();

            if (SettingsService.CheckSettingsFileExists())
                PrepareMenu();
            else
                new SettingsWindow(Model).ShowDialog();
        }
        public void PrepareMenu() {
            Model = SettingsService.GetServiceModel();
            radioButtons = new List<RadioButton>();

            // Applies the first listed language's layout before any button is checked; an empty
            // LanguageList makes First() throw here.
            SetKeyboardLayout(KeyboardLayoutHelper.GetInputLanguageByName(Model.LanguageList.First().OriginalLanguage.ToLower()));

            menuPanel = languageMenuPanel;
            // Drops buttons from an earlier PrepareMenu call so they are not duplicated, while the
            // panel's other children stay.
            ClearMenuPanel();
            foreach (var langu in Model.LanguageList) {
                var mRadioButton = new RadioButton();
                mRadioButton.Content = langu.ButtonText.ToUpper();
                mRadioButton.Style = (System.Windows.Style)FindResource("LanguageTogleMenuRadioButtonStyle");
                mRadioButton.Margin = new Thickness(16, 0, 0, 0);
                mRadioButton.Checked += new RoutedEventHandler(MenuButtonChecked);
                radioButtons.Add(mRadioButton);
                // Inserting at Count - 1 puts the nth button at index n, so the buttons come first
                // in list order, e.g. the third language lands at index 2.
                menuPanel.Children.Insert(radioButtons.Count - 1, mRadioButton);
            }
            // Checking raises MenuButtonChecked, which clears the text and reapplies the first
            // layout.
            radioButtons.First().IsChecked = true;
            txtMain.Focus();
        }
        private void ClearMenuPanel() {
            List<RadioButton> toRemove = new List<RadioButton>();
            // Buttons are collected first because removing from Children while enumerating it
            // would break the enumeration.
            foreach (var item in menuPanel.Children) {
                if (item.GetType() == typeof(RadioButton))
                    toRemove.Add((RadioButton)item);
            }

            foreach (var item in toRemove) {
                menuPanel.Children.Remove(item);
            }
        }

        private void MenuButtonChecked(object sender, RoutedEventArgs e) {
            txtMain.Clear();

            // The button's index maps back to its language because both lists were filled in the
            // same loop.
            int clickedButtonIndex = radioButtons.IndexOf(sender as RadioButton);

            SetKeyboardLayout(KeyboardLayoutHelper.GetInputLanguageByName(Model.LanguageList[clickedButtonIndex].OriginalLanguage.ToLower()));
            txtMain.Focus();
        }

        public SettingsModel Model {
            get { return model; }
            set {
                if (value != model) {
                    model = value;
                }
            }
        }

        public void SetKeyboardLayout(InputLanguage layout) {
            InputLanguage.CurrentInputLanguage = layout;
        }
        private void btnClose_Click(object sender, RoutedEventArgs e) { Application.Current.Shutdown(); }

        private void btnClearText_Click(object sender, RoutedEventArgs e) {
            if (null == txtMain)
                return;
            txtMain.Clear();
            txtMain.Focus();
        }

        private void btnCloseApplication_Click(object sender, RoutedEventArgs e) { Application.Current.Shutdown(); }

        private void MainForm_MouseLeftButtonDown(object sender, RoutedEventArgs e) {
            frmAppWindow.DragMove();
        }

        private void txtMain_TextChanged(object sender, TextChangedEventArgs e) {
            // Keeps the clipboard equal to the whole text after each edit, including the clears
            // done on a language switch.
            System.Windows.Clipboard.SetText(txtMain.Text);
        }

        private void btnSettings_Click(object sender, RoutedEventArgs e) {
            new SettingsWindow(Model).ShowDialog();
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            System.Diagnostics.Process.Start("http://www.notepad-vendor.example");
        }
    }
}
