/*
 * Home screen commands that each push one page (the menu, the patient list or the echography list)
 * onto the navigation stack without parameters.
 */
using garbeRex.Shared.Commands;
using garbeRex.Thyroid.Views;
using System.Threading.Tasks;

namespace garbeRex.Thyroid.ViewModels
{
    public class HomePageViewModel : ViewModelBase
    {
        private AsyncTapCommand _navigateToMenuCommand;
        private AsyncTapCommand _navigateToPatientsCommand;
        private AsyncTapCommand _navigateToEchographiesCommand;

        /// <summary>
        /// Each command is created on first read and cached in its field, so bindings that read the
        /// property repeatedly share one instance.
        /// </summary>
        public AsyncTapCommand NavigateToMenuCommand => _navigateToMenuCommand ?? (_navigateToMenuCommand = new AsyncTapCommand(async () => { await NavigateToMenuPageAsync(); }, 1000));

        private async Task NavigateToMenuPageAsync()
        {
            await NavigationService.PushAsync<MenuPage>();
        }

        public AsyncTapCommand NavigateToPatientsCommand => _navigateToPatientsCommand ?? (_navigateToPatientsCommand = new AsyncTapCommand(async () => { await NavigateToPatientsPageAsync(); }, 1000));

        private async Task NavigateToPatientsPageAsync()
        {
            await NavigationService.PushAsync<PatientsPage>();
        }

        public AsyncTapCommand NavigateToEchographiesCommand => _navigateToEchographiesCommand ?? (_navigateToEchographiesCommand = new AsyncTapCommand(async () => { await NavigateToEchographiesPageAsync(); }, 1000));

        private async Task NavigateToEchographiesPageAsync()
        {
            await NavigationService.PushAsync<EchographiesPage>();
        }
    }
}
