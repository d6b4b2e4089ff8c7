/*
 * Wraps typed delegates as a WPF command: the object parameter is cast to T before either runs,
 * and enablement is re-evaluated on CommandManager.RequerySuggested or after OnCanExecuteChanged.
 */
using System;
using System.Windows.Input;

namespace JSON.GTA.Commands
{
    /// <summary>
    /// RelayCommand whose parameter is typed: Execute/CanExecute get the command parameter as T.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            // A missing execute delegate fails here, at construction, not at first use.
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers join the global RequerySuggested event, so the command raises no event of
            // its own.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Asks WPF to query CanExecute again.
        /// </summary>
        public void OnCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }

        public bool CanExecute(object parameter)
        {
            // The cast throws when the parameter isn't a T, including null with a value-type T.
            return _canExecute == null || _canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }
    }
}
