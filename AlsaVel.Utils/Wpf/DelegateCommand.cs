/*
 * Wraps a delegate as a WPF ICommand whose availability is a single flag, toggled by
 * DisableExecution and EnableExecution, each of which raises CanExecuteChanged so bound controls
 * query CanExecute again.
 */
using System;
using System.Windows.Input;

namespace AlsaVel.Utils.Wpf
{
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> _action;

        public DelegateCommand(Action actionWithoutParameter)
        {
            // The parameterless action is adapted to the Action<object> shape, so Execute discards
            // whatever parameter the binding passes.
            _action = unusedParameter => actionWithoutParameter();
            _canExecute = true;
        }

        private bool _canExecute = true;

        public DelegateCommand(Action<object> action)
        {
            _action = action;
        }

        /// <summary>
        /// The parameter is ignored; the answer comes only from the flag, which starts true for
        /// both constructors.
        /// </summary>
        public bool CanExecute(Object parameter)
        {
            return _canExecute;
        }

        public void Execute(object parameter)
        {
            _action(parameter);
        }

        public void DisableExecution()
        {
            _canExecute = false;
            RaiseCanExecuteChanged();
        }

        public void EnableExecution()
        {
            _canExecute = true;
            RaiseCanExecuteChanged();
        }

        private void RaiseCanExecuteChanged()
        {
            EventHandler handler = CanExecuteChanged;
            if (handler != null) handler(this, new EventArgs());
        }

        public event EventHandler CanExecuteChanged;
    }
}
