using System;
using System.Windows.Input;
namespace SilverlightCommands
{
    /// <summary>
    /// A command whose sole purpose is to 
    /// relay its functionality to other
    /// objects by invoking delegates. The
    /// default return value for the CanExecute
    /// method is 'true'.
    /// </summary>
    public class RelayCommand : ICommand
    {
        #region Fields
        /// <summary>
        /// Both delegates are fixed at construction and cannot be swapped afterwards.
        /// </summary>
        readonly Action<Object> _execute;
        readonly Predicate<Object> _canExecute;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new command that can always execute.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// 
        public RelayCommand(Action<Object> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        public RelayCommand(Action<Object> execute, Predicate<Object> canExecute)
        {
            // The execute delegate is required, but the availability predicate may be null.
            if (execute == null)
                throw new ArgumentNullException("execute");
            _execute = execute;
            _canExecute = canExecute;
        }
        #endregion Constructors

        #region Methods
        /// <summary>Defines the method that determines whether the command can execute in its current state.</summary>
        /// <returns>true if this command can be executed; otherwise, false.</returns>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(Object parameter)
        {
            // A null predicate means the command is always available, whatever the parameter.
            return _canExecute == null ? true : _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>Raises CanExecuteChanged, so that bound controls ask CanExecute again once what the predicate reads has changed.</summary>
        public void RaiseCanExecuteChanged()
        {
            EventHandler handler = CanExecuteChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>Defines the method to be called when the command is invoked.</summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        public void Execute(Object parameter)
        {
            // This does not consult CanExecute, so callers that must respect availability have to
            // check it first.
            _execute(parameter);
        }

        #endregion Methods
    }
}
