using System;
using System.Reflection;
using System.Threading;
using System.Windows.Input;

namespace garbeRex.Shared.Commands
{
    /// <summary>
    /// A command whose sole purpose is to relay its functionality to other
    /// objects by invoking delegates. The default return value for the CanExecute
    /// method is 'true'.
    /// </summary>
    public sealed class TapCommand<T> : TapCommand
    {
        /// <summary>
        /// A parameter of the wrong type is silently ignored instead of throwing.
        /// </summary>
        public TapCommand(Action<T> execute) : base(o =>
        {
            if (IsValidParameter(o))
            {
                execute((T)o);
            }
        }, 1000)
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
        }

        /// <summary>
        /// CanExecute also reports false for a parameter of the wrong type.
        /// </summary>
        public TapCommand(Action<T> execute, Func<T, bool> canExecute) : base(o =>
        {
            if (IsValidParameter(o))
            {
                execute((T)o);
            }
        }, o => IsValidParameter(o) && canExecute((T)o), 1000)
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));

            if (canExecute == null)
                throw new ArgumentNullException(nameof(canExecute));
        }

        /// <summary>
        /// Null counts as valid only when T can hold null: reference types and Nullable types.
        /// </summary>
        private static bool IsValidParameter(object o)
        {
            // Check if the parameter is of the correct type.
            if (o != null)
                return o is T;

            // The parameter is null. Check if the type can be null.
            var t = typeof(T);
            if (Nullable.GetUnderlyingType(t) != null)
                return true; // We're dealing with Nullable<T>.

            // Find out if the type is a reference type
            return !t.GetTypeInfo().IsValueType;
        }
    }

    /// <summary>
    /// A command whose sole purpose is to relay its functionality to other
    /// objects by invoking delegates. The default return value for the CanExecute
    /// method is 'true'.
    /// </summary>
    public class TapCommand : ICommand
    {
        /// <summary>
        /// Null means the command can always execute.
        /// </summary>
        private readonly Func<object, bool> _canExecute;
        private readonly Action<object> _execute;
        private DateTime _lastExecution = DateTime.MinValue;
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;
        private readonly int _delayMiliseconds = 1000;

        /// <summary>
        /// Taps within delayMiliseconds of the last accepted one are dropped; the default is one
        /// second.
        /// </summary>
        public TapCommand(Action<object> execute, int delayMiliseconds = 1000)
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));

            _delayMiliseconds = delayMiliseconds;
            _execute = execute;
        }

        /// <summary>
        /// The null check runs after the wrapping lambda is built, which is fine because the lambda
        /// only calls execute later.
        /// </summary>
        public TapCommand(Action execute, int delayMiliseconds = 1000) : this(o => execute(), delayMiliseconds)
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
        }

        public TapCommand(Action<object> execute, Func<object, bool> canExecute, int delayMiliseconds = 1000) : this(execute, delayMiliseconds)
        {
            if (canExecute == null)
                throw new ArgumentNullException(nameof(canExecute));

            _canExecute = canExecute;
        }

        public TapCommand(Action execute, Func<bool> canExecute, int delayMiliseconds = 1000) : this(o => execute(), o => canExecute(), delayMiliseconds)
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));

            if (canExecute == null)
                throw new ArgumentNullException(nameof(canExecute));
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);

        public void Execute(object parameter)
        {
            // Example: with 1000 ms, taps at 0, 300 and 1100 ms run the action at 0 and 1100 ms
            // only.
            if ((DateTime.Now - _lastExecution) < TimeSpan.FromMilliseconds(_delayMiliseconds))
                return;

            // The time is stored before the action runs, so an action that throws still blocks
            // taps during the window.
            _lastExecution = DateTime.Now;
            _execute(parameter);
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Raises the CanExecuteChanged event for this command.
        /// </summary>
        public void ChangeCanExecute()
        {
            // Copying the delegate first means a handler removed at the same moment cannot cause a
            // null call.
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                // When called from another thread, the event is posted to the captured context and
                // raised later, not right away.
                if (_synchronizationContext != null && _synchronizationContext != SynchronizationContext.Current)
                {
                    _synchronizationContext.Post(o => handler(this, EventArgs.Empty), null);
                    return;
                }

                handler(this, EventArgs.Empty);
            }
        }
    }
}
