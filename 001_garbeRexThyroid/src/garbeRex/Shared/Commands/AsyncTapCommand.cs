/*
 * Wraps an asynchronous delegate as a command that drops executions arriving within a set number
 * of milliseconds of the last accepted one. Typed and parameterless constructors only adapt their
 * delegates to the object-based one. ChangeCanExecute raises CanExecuteChanged, posting it to the
 * context captured at construction when called from another.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace garbeRex.Shared.Commands
{
    public class AsyncTapCommand<T> : AsyncTapCommand
    {
        /// <summary>
        /// The cast to T runs inside the lambda, so a wrong-typed parameter, or null for a
        /// non-nullable value type, throws when the command runs, not when it is built.
        /// </summary>
        public AsyncTapCommand(Func<T, Task> executeAsync, Func<object, bool> canExecute, int delayMiliseconds = 1000) : base(a => executeAsync((T)a), canExecute, delayMiliseconds)
        {
        }

        public AsyncTapCommand(Func<T, Task> executeAsync, Func<bool> canExecute, int delayMiliseconds = 1000) : base(a => executeAsync((T)a), a => canExecute(), delayMiliseconds)
        {
        }

        public AsyncTapCommand(Func<T, Task> executeAsync, int delayMiliseconds = 1000) : base(a => executeAsync((T)a), a => true, delayMiliseconds)
        {
        }
    }

    public class AsyncTapCommand : ICommand
    {
        private readonly Func<object, Task> _executeAsync;
        private readonly Func<object, bool> _canExecute;
        /// <summary>
        /// Null when the constructing thread had no context; ChangeCanExecute then raises the event
        /// on the calling thread.
        /// </summary>
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;
        private readonly int _delayMiliseconds = 1000;
        private DateTime _lastExecution = DateTime.MinValue;

        public AsyncTapCommand(Func<object, Task> executeAsync, Func<object, bool> canExecute, int delayMiliseconds = 1000)
        {
            _executeAsync = executeAsync;
            _canExecute = canExecute;
            _delayMiliseconds = delayMiliseconds;
        }

        public AsyncTapCommand(Func<Task> executeAsync, Func<bool> canExecute, int delayMiliseconds = 1000) : this(o => executeAsync(), b => canExecute(), delayMiliseconds)
        {
        }

        public AsyncTapCommand(Func<Task> executeAsync, int delayMiliseconds = 1000) : this(executeAsync, () => true, delayMiliseconds)
        {
        }

        public event EventHandler CanExecuteChanged;

        public void ChangeCanExecute()
        {
            if (CanExecuteChanged != null)
            {
                if (_synchronizationContext != null && _synchronizationContext != SynchronizationContext.Current)
                {
                    // The posted call reads the event again when it runs, when the last handler may
                    // be gone.
                    _synchronizationContext.Post(o => CanExecuteChanged?.Invoke(this, EventArgs.Empty), null);
                    return;
                }

                CanExecuteChanged(this, EventArgs.Empty);
            }
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);

        public Task ExecuteAsync()
        {
            return ExecuteAsync(null);
        }

        public Task ExecuteAsync(object parameter)
        {
            // With the default 1000 ms and calls at 0 and 600 ms, the second gets a completed task
            // without running; a call at 1200 ms runs. MinValue lets the first call through.
            if ((DateTime.Now - _lastExecution) < TimeSpan.FromMilliseconds(_delayMiliseconds))
                return Task.CompletedTask;

            // Stamped before the delegate starts, so the window counts from a run's start, not its
            // end.
            _lastExecution = DateTime.Now;
            return _executeAsync(parameter);
        }

        async void ICommand.Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }
    }
}
