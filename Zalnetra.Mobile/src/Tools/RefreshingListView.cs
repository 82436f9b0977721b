/*
 * Tracks a busy flag for a refreshable list and starts a reload through either a bindable command
 * or an awaitable method. Both paths run RefreshAsync, which raises the flag, waits one second,
 * then awaits the RefreshEvent handler if one is attached. IsRefreshing raises PropertyChanged on
 * each set, so bound views see both transitions.
 */
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Zalnetra.Mobile.Tools
{
    public class RefreshingListView : INotifyPropertyChanged
    {
        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                _isRefreshing = value;
                NotifyPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private ICommand _refreshListClickCommand;

        public ICommand RefreshListCommand
        {
            get
            {
                // Created on first access, so bindings share one command instance; it runs the
                // same reload that InvokeRefreshCommand awaits.
                if (_refreshListClickCommand == null)
                {
                    _refreshListClickCommand = new MvxCommand(async () =>
                    {
                        // Exceptions are caught here because the async lambda has no caller to
                        // observe them; they only reach debug output.
                        try
                        {
                            await RefreshAsync();
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Debug.WriteLine(ex);
                        }
                    });
                }

                return _refreshListClickCommand;
            }
        }

        /// <summary>
        /// Unlike the command, this lets exceptions from the handler reach the awaiting caller.
        /// </summary>
        public async Task InvokeRefreshCommand()
        {
            await RefreshAsync();
        }

        private async Task RefreshAsync()
        {
            IsRefreshing = true;
            try
            {
                await Task.Delay(1000);

                // With no subscriber, a refresh just shows the flag for the delay.
                if (RefreshEvent != null)
                    await RefreshEvent.Invoke();
            }
            finally
            {
                // Cleared in finally so the flag drops even when the handler throws.
                IsRefreshing = false;
            }
        }

        public event Func<Task> RefreshEvent;
    }
}
