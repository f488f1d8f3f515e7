/*
 * Builds the menu's commands. Two of them push the settings or login page, and one opens the phone
 * dialer with the configured support number.
 */
using garbeRex.Shared.Commands;
using garbeRex.Thyroid.Services;
using garbeRex.Thyroid.Translations;
using garbeRex.Thyroid.Views;
using System;
using System.Threading.Tasks;
using TinyIoC;

namespace garbeRex.Thyroid.ViewModels
{
    /// <summary>
    /// Menu page commands.
    /// </summary>
    public class MenuPageViewModel: ViewModelBase
    {
        private AsyncTapCommand _navigateToSettingsCommand;
        private AsyncTapCommand _callCommand;
        private AsyncTapCommand _navigateToLoginCommand;

        /// <summary>
        /// The method group is passed straight to the command instead of being wrapped in a lambda;
        /// each command is created once, on first read.
        /// </summary>
        public AsyncTapCommand NavigateToSettingsCommand => _navigateToSettingsCommand ?? (_navigateToSettingsCommand = new AsyncTapCommand(NavigateToSettingsAsync, 1000));

        private async Task NavigateToSettingsAsync()
        {
            await NavigationService.PushAsync<SettingsPage>();
        }

        public AsyncTapCommand CallCommand => _callCommand ?? (_callCommand = new AsyncTapCommand(CallAsync, 1000));

        private async Task CallAsync()
        {
            try
            {
                // Opens the device dialer with the support number; devices without phone support get
                // a general error alert.
                TinyIoCContainer.Current.Resolve<IPhoneDialerService>().Open(Configs.AppConfig.MELNETIX_SUPPORT_PHONE_NUMBER);
            }
            catch (PhoneFeatureNotSupportedException phoneFeatureNotSupportedException)
            {
                // Only the unsupported-phone exception is handled: it is logged first, then a
                // general warning is shown. Any other exception from the dialer propagates out of
                // the command.
                TinyIoCContainer.Current.Resolve<ILoggingService>().LogException(phoneFeatureNotSupportedException);
                await TinyIoCContainer.Current.Resolve<IAlertDialogService>().DisplayAlertAsync(TextResource.Warning, TextResource.ErrorMessage, TextResource.Close);
            }
        }

        public AsyncTapCommand NavigateToLoginCommand => _navigateToLoginCommand ?? (_navigateToLoginCommand = new AsyncTapCommand(NavigateToLoginAsync, 1000));

        private async Task NavigateToLoginAsync()
        {
            // After a successful sign-in, LoginPageViewModel pops back to the root page rather
            // than returning here.
            await NavigationService.PushAsync<LoginPage>();
        }
    }
}
