/*
 * Runs the settings window: it keeps the user's chosen input languages in Model.LanguageList and
 * the installed system languages not yet chosen in AvailableLanguages. The constructor loads the
 * model through SettingsService, or starts a new one and sets firstTime when no settings file
 * exists. It then fills AvailableLanguages and wires each command to an action and a Can* gate.
 * Adding a language moves a name from AvailableLanguages into LanguageList, and removing one moves
 * it back. IndexOfSelectedLanguage is the state shared by remove, move up and move down: each
 * reads it to find the entry, rebuilds the list with Position renumbered from 1, then sets it
 * again. Saving makes the first entry the current input language, stores the model, closes this
 * window and calls PrepareMenu on MainWindow, so both windows must already be open when the
 * constructor looks them up.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using AltaTia.Settings.Service;
using AltaTia.Settings.Model;
using System.Windows;
using AltaTia.Utilities.BaseClasses;

using System.Windows.Forms;
using AltaTia.Utilities;
using System.Windows.Controls;


namespace AltaTia.Settings.ViewModel
{
    /// <summary>
    /// This class provides the way that the view (SettingsView) interacts with its model (SettingsViwModel).
    /// These classes keeps the information from settings, dispatchers etc.
    /// </summary>
    public class SettingsViewModel : MVVMBaseClass
    {
        /// <summary>
        /// The instance of SettingsModel class that the view works with.
        /// </summary>
        private SettingsModel model;

        /// <summary>
        /// An original instance of SettingsModel class, kept for a later comparison.
        /// </summary>
        private SettingsModel checkModel;

        /// <summary>
        /// A handle to the view that this view model is handling. 
        /// </summary>
        Window settingsWindowRef;

        /// <summary>
        /// A handle to the main window. We use this to fire a method from main window that is used to prepare appropirate
        /// Language menu.
        /// </summary>
        Window mainWindowRef;

        /// <summary>
        /// Index of currently selected language from InstalledLanguages combobox in SettingsView.
        /// </summary>
        int indexOfSelectedLanguage;

        /// <summary>
        /// Contains a list of available languages that are offered to a user.
        /// </summary>
        private ObservableCollection<string> availableLanguages;
        /// <summary>
        /// Contains a list of instelled languages and their locale.
        /// </summary>
        private ObservableCollection<string> installedLanguages;
        /// <summary>
        /// If this static (Service) class indicates this is the first time the aplication
        /// is starting then display appropriate dialog and window.
        /// </summary>
        private bool firstTime;

        /// <summary>
        /// This command is fired when user presses a specified button to add a new language.
        /// </summary>
        private RelayCommand addLanguageCommand;
        /// <summary>
        /// This command is fired when user select a language from currently installed ones.
        /// </summary>
        private RelayCommand installedLanguagesSelectionChangedCommand;
        /// <summary>
        /// This command is fired when user cancels the settings window.
        /// </summary>
        private RelayCommand cancelButtonCommand;
        /// <summary>
        /// This command is fired when user saves the settings i.e. presses the OK button.
        /// </summary>
        private RelayCommand saveButtonCommand;
        /// <summary>
        /// This command is fired when user wants to remove a language from installed languages.
        /// </summary>
        private RelayCommand removeInstalledLanguageCommand;

        private RelayCommand swapLanguagePositionsCommand;

        /// <summary>
        /// Backs MoveLanguageUpCommand, which moves the selected entry one place toward the top of
        /// LanguageList.
        /// </summary>
        private RelayCommand moveLanguageUpCommand;

        /// <summary>
        /// Backs MoveLanguageDownCommand, which moves the selected entry one place toward the end
        /// of LanguageList.
        /// </summary>
        private RelayCommand moveLanguageDownCommand;

        /// <summary>
        /// Backs DragFormCommand, which moves the settings window with the mouse through
        /// Window.DragMove.
        /// </summary>
        private RelayCommand dragFormCommand;


        /// <summary>
        /// SettingsViewModel class constructor. It prepares required objects and populates them
        /// with relevant information.
        /// </summary>
        public SettingsViewModel()
        {
            // Instantiate the available languages collection.
            AvailableLanguages = new ObservableCollection<string>();

            // save the reference to view's screen
            settingsWindowRef = GetWindowRef(typeof(SettingsWindow));

            // save refence to the main window
            mainWindowRef = GetWindowRef(typeof(MainWindow));

            // Subscribe to needed commands 
            AddLanguageCommand = new RelayCommand(
                param => this.AddLanguageCommandAction(param),
                param => this.CanAddLanguageAction
            );

            InstalledLanguagesSelectionChangedCommand = new RelayCommand(
                param => this.InstalledLanguageSelectionChangedAction(param),
                param => this.CanInstalledLanguageSelectionChangeAction
            );

            CancelButtonCommand = new RelayCommand(
                param => this.CancelButtonAction(),
                param => this.CanCancelButtonAction
            );

            // Save stays disabled until LanguageList has at least one entry, and SaveButtonAction
            // relies on that when it reads entry 0.
            SaveButtonCommand = new RelayCommand(
                param => this.SaveButtonAction(),
                param => this.CanSaveButtonAction
            );

            // Remove is enabled only while the list is non-empty and the selection is not -1, so
            // RemoveInstalledLanguageAction never reads index -1.
            RemoveInstalledLanguageCommand = new RelayCommand(
                param => this.RemoveInstalledLanguageAction(),
                param => this.CanRemoveInstalledLanguage
            );

            MoveLanguageUpCommand = new RelayCommand(
                param => this.MoveLanguageUpAction(),
                param => this.CanMoveLanguageUpAction
            );

            MoveLanguageDownCommand = new RelayCommand(
                param => this.MoveLanguageDownAction(),
                param => this.CanMoveLanguageDownAction
            );

            DragFormCommand = new RelayCommand(
                param => this.DragFormAction(),
                param => this.CanDragFormAction
            );

            //Fill the model

            // Check if file exists and if so, instantiate and populate the model from it...
            if (SettingsService.CheckSettingsFileExists())
            {   
                Model = SettingsService.GetServiceModel();

                // get a model for the later comparison
                checkModel = SettingsService.GetServiceModel();

                // add the handler for model changes
                Model.PropertyChanged += new PropertyChangedEventHandler(ModelPropertyChanged);

            }
            else 
            {
                // ...and if not, start with a new model with default values
                firstTime = true;

                // With firstTime set, Cancel offers to shut the whole application down instead of
                // just closing the window.
                Model = new SettingsModel();

                // get a model for the later comparison
                checkModel = new SettingsModel();


                // add the handler for model changes
                Model.PropertyChanged += new PropertyChangedEventHandler(ModelPropertyChanged);
            }

            // Populate available languages from the ones installed on the system
            foreach (InputLanguage language in InputLanguage.InstalledInputLanguages)
            {
                // A system language is offered only when no chosen entry has the same
                // OriginalLanguage, compared with the culture's EnglishName. A name is therefore
                // in one list or the other: if German (Germany) is already chosen, only the other
                // installed languages appear as available.
                if (Model.LanguageList.Where(modelLanguage => modelLanguage.OriginalLanguage == language.Culture.EnglishName).Count() == 0)
                {
                    AvailableLanguages.Add(language.Culture.EnglishName);
                }               
            }

            // Set the currently selected language index
            if (Model.LanguageList.Count() > 0)
            {
                // The field already starts at 0, so this assignment changes nothing and raises no
                // notification. -1 means no selection, and both CanRemoveInstalledLanguage and
                // CanMoveLanguageDownAction treat it as blocking.
                IndexOfSelectedLanguage = 0;
            }
            else 
            {
                IndexOfSelectedLanguage = -1;  // documentation says that this should be set to -1 if no language is selected. Sweet.
            }
        }

        private void DragFormAction()
        {
            // WPF allows DragMove only while the left mouse button is held down, so the view must
            // fire this command from a left-button press.
            settingsWindowRef.DragMove();
        }

        /// <summary>
        /// This mthod searches for the handle to the window that is supplied in the argument.
        /// </summary>
        /// <param name="windowType">Type of the view that is on our search.</param>
        /// <returns></returns>
        private Window GetWindowRef(Type windowType)
        {
            // Returns the first open window whose exact runtime type equals windowType (a derived
            // type does not match), or null when none is open.
            Window window = null;
            // instantiate the list of opened windows within our app...
            foreach (Window _view in System.Windows.Application.Current.Windows)
            {
                // ...and check if they are of needed type
                if (_view.GetType() == windowType)
                {
                    // if so, save the reference to window object in our view model ...
                    window = _view;
                    //... and exit the loop
                    break;
                }
            }

            return window;
        }

        private void MoveLanguageDownAction()
        {
            // The index is saved before the swap, and the new selection is computed from that
            // copy. The result therefore doesn't depend on what IndexOfSelectedLanguage holds
            // after SwapPositions has cleared and refilled LanguageList. Example: [A,B,C] with
            // index 0 becomes [B,A,C] with index 1, so the selection follows the moved entry.
            int currentIndex = IndexOfSelectedLanguage;

            SwapPositions(IndexOfSelectedLanguage, IndexOfSelectedLanguage + 1);

            IndexOfSelectedLanguage = currentIndex + 1;
        }

        private void MoveLanguageUpAction()
        {
            // Same pattern as moving down. CanMoveLanguageUpAction ensures the index is at least
            // 1, so index - 1 is valid. Example: [A,B,C] with index 2 becomes [A,C,B] with index
            // 1.
            int currentIndex = IndexOfSelectedLanguage;
            
            SwapPositions(IndexOfSelectedLanguage, IndexOfSelectedLanguage - 1);

            IndexOfSelectedLanguage = currentIndex - 1;

        }
        /// <summary>
        /// Exchanges the entries at before and after in a copy of LanguageList, then replaces every
        /// model entry with a new Language built from the copy. Both indices must lie inside the
        /// list, otherwise the List indexer throws ArgumentOutOfRangeException.
        /// </summary>
        private void SwapPositions(int before, int after)
        {
            List<Language> backupList = MakeBackupList();

            Language tempLanguage = backupList[after];
            backupList[after] = backupList[before];
            backupList[before] = tempLanguage;

            Model.LanguageList.Clear();

            int pos = 0;
            foreach(Language language in backupList)
            {
                // The pre-increment numbers entries from 1 in their new order, whatever Position
                // they held before. Example: after swapping, [B,A,C] gets positions 1, 2 and 3.
                language.Position = ++pos;

                Model.LanguageList.Add(new Language() { OriginalLanguage = language.OriginalLanguage,
                                                        ButtonText = language.ButtonText,
                                                        Position = language.Position });
            }

            // clear the list since it had been recreated from backupList
            backupList.Clear();
        }
        /// <summary>
        /// Makes a backup of current language list.
        /// </summary>
        /// <returns>List<Language></Language></returns>
        private List<Language> MakeBackupList() 
        {
            // Copies each entry field by field into a new Language. The copy therefore still holds
            // the data after LanguageList.Clear(), and edits to it don't touch the model's
            // objects.
            List<Language> backupList = new List<Language>();
            foreach (Language language in Model.LanguageList)
            {
                backupList.Add(new Language() { OriginalLanguage = language.OriginalLanguage, 
                                                Position = language.Position, 
                                                ButtonText = language.ButtonText });
            }

            return backupList;
        }
        /// <summary>
        /// Handles request to remove a selected language from from the model.
        /// </summary>
        private void RemoveInstalledLanguageAction()
        {
            /// The problem we originally made was this: we removed the item by looping through all the items and 
            /// if we removed an item at one point (i < n) after that it all fell apart because we 
            /// began referencing a nonexisting item in the list so the best way to solve this issue
            /// that we could think of was to make a copy of the list (setting back to original 
            /// was not a good solution) — thats what this method does.

            int removeIndex = IndexOfSelectedLanguage;
            
            // make a backup of the original list 
            List<Language> backupList = MakeBackupList();
                
            // The name is kept before RemoveAt so it can be offered again in AvailableLanguages
            // once the entry is gone.
            string backup = backupList[removeIndex].OriginalLanguage;
            
            // just remove the selected index from backup list
            backupList.RemoveAt(removeIndex);

            // now re-create the model list with the one made above
            Model.LanguageList.Clear();
            // The list is renumbered by index. Example: removing B from A(1), B(2), C(3) leaves
            // A(1), C(2).
            for (int i = 0; i < backupList.Count(); i++)
            {
                Model.LanguageList.Add(new Language() 
                                        { OriginalLanguage  = backupList[i].OriginalLanguage,
                                          ButtonText = backupList[i].ButtonText,
                                          Position = i + 1
                });
            }

            // The returned name is added at the end of AvailableLanguages, not at the place it had
            // before it was chosen.
            AvailableLanguages.Add(backup);

            // after the removal set selection index to zero if any language is left 
            if (Model.LanguageList.Count > 0)
            {
                // Selection goes back to the first entry, not to a neighbour of the removed one.
                // If the index was already 0, the setter sees no change and raises no
                // notification.
                IndexOfSelectedLanguage = 0;
            }
            else
            {
                IndexOfSelectedLanguage = -1; //don't show anything
            }
        }

        /// <summary>
        /// Saves the changes and closes the dialog.
        /// </summary>
        private void SaveButtonAction()
        {
           // Only the first entry becomes the active input. Its name is lowercased because
           // GetInputLanguageByName compares it against lowercased culture names with StartsWith.
           // CanSaveButtonAction ensures entry 0 exists.
           InputLanguage.CurrentInputLanguage = KeyboardLayoutHelper.GetInputLanguageByName(Model.LanguageList[0].OriginalLanguage.ToLower());

           // save the model
           SettingsService.SaveServiceModel(Model);

           // close the dialog
           settingsWindowRef.Close();

           // Prepare the language menu
           (mainWindowRef as MainWindow).PrepareMenu();
        }

        private void InstalledLanguageSelectionChangedAction(object param)
        {
            SelectionChangedEventArgs e = param as SelectionChangedEventArgs;

            if (null != e)
            { 
            }
        }

        /// <summary>
        /// Will close the dialog 
        /// </summary>
        private void CancelButtonAction()
        {
             // On first run, choosing OK in the message box shuts down the application, while
             // Cancel leaves the settings window open. Otherwise the window closes without calling
             // SaveServiceModel.
             if (firstTime)
             {
                 // In the message text, \r starts a new line and \r\r leaves a blank line before
                 // the last sentence.
                 if (System.Windows.Forms.MessageBox.Show("You must choose one of the languages available from " +
                                                          "\rthe list in order for the application to function properly. " +
                                                          "\rIf you don't want to do that now, you can also do it " +
                                                          "\rnext time you start the application. " +
                                                          "\r\rIf you just want to close the application, please press OK button",
                                                            "Settings incoplete", System.Windows.Forms.MessageBoxButtons.OKCancel,
                                                            System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
                 {
                     System.Windows.Application.Current.Shutdown();
                 }
             }
             else
             {
                 settingsWindowRef.Close();
             }
        }


        /// <summary>
        /// Handler for model changes; it does nothing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Method that is fired via a delegate when command is fired.
        /// </summary>
        /// <param name="param">Command parameter</param>
        private void AddLanguageCommandAction(object param)
        {
            // Count is read before Add, so the new entry gets Count + 1 and sits last. Example:
            // with two entries the new one gets Position 3. param must be a boxed int that indexes
            // AvailableLanguages, because the casts below throw otherwise. The chosen name becomes
            // both OriginalLanguage and ButtonText.
            int position = Model.LanguageList.Count; //this verifies that next number will be the "last inserted in place in the list"

            // add the chosen language to the model
            Model.LanguageList.Add(new Language()
            {
                OriginalLanguage = AvailableLanguages[(int)param],
                ButtonText = AvailableLanguages[(int)param],
                Position = position + 1
            });

            // remove the selected language from list of available language
            AvailableLanguages.RemoveAt((int)param);
        }

        /// <summary>
        /// Gets or sets the current instance of SettingsModel.
        /// </summary>
        public SettingsModel Model
        {
            get
            {
                return model;
            }
            set
            {
                // Notification fires only when a different model reference is assigned.
                if (value != model)
                {
                    model = value;
                    NotifyPropertyChanged("Model");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating if it is the first time the program is started by user.
        /// If it is, show a language "form".
        /// </summary>
        public bool FirstTime 
        {
            get { return firstTime;  }
            private set { firstTime = value; }
        }


        private void CurrentLanguagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Console.WriteLine("change");
        }

        /// <summary>
        /// The setter raises no notification. The view sees additions and removals through the
        /// collection's own change events, but not a replacement of the whole collection.
        /// </summary>
        public ObservableCollection<string> AvailableLanguages 
        {
            get 
            {
                return availableLanguages;
            }
            set
            {
                availableLanguages = value;
            }
        }

        public ObservableCollection<string> InstalledLanguages
        {
            get
            {
                return installedLanguages;
            }
            set
            {
                installedLanguages = value;
            }
        }
        public int IndexOfSelectedLanguage 
        {
            get
            {
                return indexOfSelectedLanguage;
            }
            set
            {
                // Notifies only on a real change, which is why assigning the current index, as in
                // the constructor, goes unnoticed by bindings.
                if (indexOfSelectedLanguage != value)
                {
                    indexOfSelectedLanguage = value;
                    NotifyPropertyChanged("IndexOfSelectedLanguage");
                }
            }
        }

        #region RelayCommands
        /// <summary>
        /// Gets or sets the value of AddLanguageCommand.
        /// </summary>
        public RelayCommand AddLanguageCommand 
        {
            get
            {
                return addLanguageCommand;
            }

            private set
            {
                addLanguageCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of InstalledLanguagesSelectionChangedCommand.
        /// </summary>
        public RelayCommand InstalledLanguagesSelectionChangedCommand
        {
            get
            {
                return installedLanguagesSelectionChangedCommand;
            }
            private set
            {
                    installedLanguagesSelectionChangedCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of CancelButtonCommand.
        /// </summary>
        public RelayCommand CancelButtonCommand
        {
            get
            {
                return cancelButtonCommand;
            }
            private set
            {
                cancelButtonCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of SaveButtonCommand.
        /// </summary>
        public RelayCommand SaveButtonCommand
        {
            get
            {
                return saveButtonCommand;
            }
            private set
            {
                saveButtonCommand = value;
            }
        }

        public RelayCommand RemoveInstalledLanguageCommand
        {
            get
            {
                return removeInstalledLanguageCommand;
            }
            private set
            {
                removeInstalledLanguageCommand = value;
            }
        }

        public RelayCommand SwapLanguagePositionsCommand
        {
            get
            {
                return swapLanguagePositionsCommand;
            }
            private set
            {
                swapLanguagePositionsCommand = value;
            }
        }

        public RelayCommand MoveLanguageUpCommand
        {
            get
            {
                return moveLanguageUpCommand;
            }
            private set
            {
                moveLanguageUpCommand = value;
            }
        }

        public RelayCommand MoveLanguageDownCommand
        {
            get
            {
                return moveLanguageDownCommand;
            }
            private set
            {
                moveLanguageDownCommand = value;
            }
        }

        public RelayCommand DragFormCommand
        {
            get
            {
                return dragFormCommand;
            }
            private set
            {
                dragFormCommand = value;
            }
        }
        #endregion

        #region Logic for settings UI

        /// <summary>
        /// Gets a value indicating whether or not a user can add a language to the list of installed languages.
        /// By design, the method e.g. the action cannot execute when no more languages are available for
        /// selection — it simply isn't possible to add available languages.
        /// </summary>
        private bool CanAddLanguageAction 
        {
            get
            {
                // Adding is possible only while at least one installed language is still unchosen.
                return AvailableLanguages.Count > 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not a user can select a language in ComboBox menu.
        /// </summary>
        private bool CanInstalledLanguageSelectionChangeAction 
        {
            get
            {
                // Changing the selection is enabled only when LanguageList has entries.
                return Model.LanguageList.Count > 0;
            }
        }
        /// <summary>
        /// Gets a value indicating whether or not a user can cancel the dalogue.
        /// </summary>
        public bool CanCancelButtonAction 
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Gets a value indicating whether or not a user can save the changes and close the dialogue.
        /// </summary>
        public bool CanSaveButtonAction
        {
            get
            {
                // At least one entry is required, because saving activates entry 0.
                return Model.LanguageList.Count > 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not a user can remove currently selected language from languages list.
        /// Trying to remove a language from the list that is already empty will (obviously?) cause an error.
        /// </summary>
        public bool CanRemoveInstalledLanguage
        {
            get
            {
                // Both conditions are needed: a non-empty list with index -1 still has nothing
                // selected.
                return Model.LanguageList.Count() > 0 && IndexOfSelectedLanguage >= 0;
            }
        }

        public bool CanMoveLanguageUpAction 
        {
            get
            {
                // Greater than 0 rules out both the top entry and -1.
                return IndexOfSelectedLanguage > 0;
            }
        }

        public bool CanMoveLanguageDownAction
        {
            get
            {
                // Example: with three entries, moving down is allowed only for index 0 or 1, so
                // index + 1 is always a valid entry.
                return IndexOfSelectedLanguage >= 0 && IndexOfSelectedLanguage < Model.LanguageList.Count() - 1;
            }
        }

        public bool CanDragFormAction
        {
            get
            {
                // Dragging is always allowed.
                return true;
            }
        }
        
        #endregion

    }
}
