/*
 * Wraps an execute delegate and an optional canExecute predicate as a WPF ICommand. The view calls
 * CanExecute to enable controls and Execute to run the action, and WPF re-queries CanExecute
 * through CommandManager.
 */
using System;
using System.Windows.Input;

namespace AltaTia.Utilities.BaseClasses
{
    public class RelayCommand : ICommand
    {
        readonly Action<object> execute;
        readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {

        }



        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // Only execute is required; a null canExecute means the command is always enabled.
            if (null == execute)
            {
                throw new ArgumentNullException("execute");
            }

            this.execute = execute;
            this.canExecute = canExecute;


        }

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers are passed to CommandManager.RequerySuggested, so WPF re-evaluates
            // CanExecute after input and focus changes without explicit raising.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }


        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
