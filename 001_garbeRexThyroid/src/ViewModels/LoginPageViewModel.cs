/*
 * Signs the user in. Username and Password are bound from the page, and each change to either
 * re-evaluates whether the login command may run. LoginAsync checks connectivity, encrypts the
 * password and calls the authentication service. It then stores the returned token and user name
 * in the application store and pops back to the root page. The constructor reads the stored user
 * name again, so the field is prefilled on the next visit.
 */
using garbeRex.Shared.Commands;
using garbeRex.Thyroid.Services;
using garbeRex.Thyroid.Services.Authentication;
using garbeRex.Thyroid.Translations;
using garbeRex.Thyroid.Views;
using System.Threading.Tasks;
using TinyIoC;

namespace garbeRex.Thyroid.ViewModels
{
    public class LoginPageViewModel : ViewModelBase
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IConnectivityService _connectivityService;
        private readonly IApplicationStore _applicationStore;
        private readonly IAlertDialogService _alertDialogService;

        private string _username;
        private string _password;

        private bool _isBusy;

        private AsyncTapCommand _loginCommand;

        public LoginPageViewModel()
        {
            _authenticationService = TinyIoCContainer.Current.Resolve<IAuthenticationService>();
            _connectivityService = TinyIoCContainer.Current.Resolve<IConnectivityService>();
            _applicationStore = TinyIoCContainer.Current.Resolve<IApplicationStore>();
            _alertDialogService = TinyIoCContainer.Current.Resolve<IAlertDialogService>();

            // Assigning through the property raises the change notice and creates LoginCommand
            // early through ChangeCanExecute.
            Username = _applicationStore.GetUsername();
        }

        public string Username
        {
            get => _username;
            set
            {
                if (_username != value)
                {
                    _username = value;
                    RaisePropertyChanged(nameof(Username));
                    LoginCommand.ChangeCanExecute();
                }
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                if (_password != value)
                {
                    _password = value;
                    RaisePropertyChanged(nameof(Password));
                    LoginCommand.ChangeCanExecute();
                }
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
            }
        }

        public AsyncTapCommand LoginCommand => _loginCommand ?? (_loginCommand = new AsyncTapCommand(async () => { await LoginAsync(); }, CanLogin, 1000));

        private async Task LoginAsync() 
        {
            if (!_connectivityService.IsConnected)
            {
                await _alertDialogService.DisplayAlertAsync(TextResource.Warning, TextResource.MessageNoInternetConnection, TextResource.Close);
                return;
            }

            // IsBusy is cleared on the failure path below, before the alert is shown.
            IsBusy = true;

            // Only the encrypted form of the password is passed to the authentication service.
            string encriptedPassword = EncriptionService.Encript(Password);

            AuthenticationResponse authenticationResponse = await _authenticationService.LoginAsync(Username, encriptedPassword);
          
            if (!authenticationResponse.IsSuccess)
            {
                IsBusy = false;
                await _alertDialogService.DisplayAlertAsync(TextResource.Warning, TextResource.AuthenticationFailed, TextResource.Close);
                return;
            }
            
            // Both values come from the successful response; the saved user name is the one in the
            // response rather than the typed text.
            await _applicationStore.StoreAuthorizationTokenAsync(authenticationResponse.SuccessValue);
            await _applicationStore.StoreUsernameAsync(authenticationResponse.SuccessValue.UserName);

            await NavigationService.PopToRootPageAsync();
        }

        /// <summary>
        /// Both fields must contain a non-whitespace character; for example, a password of three
        /// spaces keeps the command disabled.
        /// </summary>
        private bool CanLogin() => !string.IsNullOrWhiteSpace(Username) && !string.IsNullOrWhiteSpace(Password);
    }
}
