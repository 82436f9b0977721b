// Stands in for MvvmCross (Commands): the asynchronous command.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace MvvmCross.Commands
{
    public interface IMvxAsyncCommand : IMvxCommand
    {
        /// <summary>
        /// Cancels the token of the running execution.
        /// </summary>
        void Cancel();
    }

    /// <summary>
    /// Runs an asynchronous delegate. Unless concurrent executions are allowed, the command cannot
    /// execute while an execution runs; bound views are told when one starts and ends.
    /// </summary>
    public class MvxAsyncCommand : IMvxAsyncCommand
    {
        private readonly Func<CancellationToken, Task> _execute;
        private readonly Func<bool> _canExecute;
        private readonly bool _allowConcurrentExecutions;
        private CancellationTokenSource _cancellation;
        private int _running;

        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null, bool allowConcurrentExecutions = false)
        {
            _execute = token => execute();
            _canExecute = canExecute;
            _allowConcurrentExecutions = allowConcurrentExecutions;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            if (!_allowConcurrentExecutions && _running > 0)
            {
                return false;
            }

            return _canExecute == null || _canExecute();
        }

        /// <summary>
        /// Starts an execution when the command can execute; an exception from the delegate is
        /// rethrown on the caller's context, as from an event handler.
        /// </summary>
        public async void Execute(object parameter)
        {
            if (!CanExecute(parameter))
            {
                return;
            }

            var cancellation = new CancellationTokenSource();
            _cancellation = cancellation;
            Interlocked.Increment(ref _running);
            RaiseCanExecuteChanged();
            try
            {
                await _execute(cancellation.Token);
            }
            finally
            {
                Interlocked.Decrement(ref _running);
                if (_cancellation == cancellation)
                {
                    _cancellation = null;
                }

                RaiseCanExecuteChanged();
            }
        }

        public void Cancel()
        {
            _cancellation?.Cancel();
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
