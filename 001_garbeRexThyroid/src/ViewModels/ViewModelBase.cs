/*
 * Supplies the shared base for the view models. Each one resolves the navigation service from the
 * TinyIoC container, gets no-op lifecycle hooks to override, raises PropertyChanged by member
 * name, and gets a lazily created back command.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using garbeRex.Shared.Commands;
using garbeRex.Thyroid.Models;
using garbeRex.Thyroid.Services;
using TinyIoC;

namespace garbeRex.Thyroid.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        protected readonly INavigationService NavigationService;

        private TapCommand _goBackCommand;

        public ViewModelBase()
        {
            NavigationService = TinyIoCContainer.Current.Resolve<INavigationService>();
        }


        /// <summary>
        /// The default hooks do nothing; subclasses override the overload that matches how they are
        /// opened, with or without navigation parameters.
        /// </summary>
        internal virtual Task InitializeAsync()
        {
            return Task.CompletedTask;
        }

        internal virtual Task InitializeAsync(NavigationParameters parameters)
        {
            return Task.CompletedTask;
        }

        internal virtual void Dispose()
        {
        }

        internal virtual Task DisposeAsync()
        {
            return Task.CompletedTask;
        }

        #region INotifyPropertyChanged

        /// <summary>
        /// Event handler pentru notificarea modificării proprietăților.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Raise property changed event.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            // With CallerMemberName, a setter calling this without arguments reports its own
            // property name; with no subscribers nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region GoBack command

        public TapCommand GoBackCommand
        {
            get
            {
                // The command calls the virtual GoBackAsync, so overrides such as the settings
                // page's discard step run before the pop.
                return _goBackCommand ?? (_goBackCommand =
                    new TapCommand(async () => await GoBackAsync()));
            }
        }

        protected virtual async Task GoBackAsync()
        {
            await NavigationService.PopAsync();
        }

        #endregion
    }
}
