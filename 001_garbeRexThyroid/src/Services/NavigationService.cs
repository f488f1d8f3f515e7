/*
 * Drives page navigation on one NavigationPage rooted at HomePage, which InitializeNavigation must
 * install as MainPage before any push or pop. A push creates the page through its parameterless
 * constructor, shows it without animation, and then awaits InitializeAsync, with or without
 * parameters, on the view model held in the page's BindingContext. Pops are unanimated too.
 */
using garbeRex.Thyroid.Models;
using garbeRex.Thyroid.ViewModels;
using garbeRex.Thyroid.Views;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Services
{
    public class NavigationService : INavigationService
    {
        public void InitializeNavigation()
        {
            Application.Current.MainPage = new NavigationPage(new HomePage());
        }

        public ViewModelBase PreviousPageViewModel
        {
            get
            {
                var mainPage = Application.Current.MainPage;
                var navigationStacks = mainPage.Navigation.NavigationStack;
                // Takes the page just below the top of the stack, so at least two pages must be on
                // it.
                var previousPage = navigationStacks[navigationStacks.Count - 2];
                // Null when that page's BindingContext is not a ViewModelBase.
                return previousPage.BindingContext as ViewModelBase;
            }
        }

        public async Task PopAsync()
        {
            await Application.Current.MainPage.Navigation.PopAsync(false);
        }

        public async Task PopToRootPageAsync()
        {
            await Application.Current.MainPage.Navigation.PopToRootAsync(false);
        }

        public async Task PushAsync<T>() where T : Page
        {
            var page = (Page)System.Activator.CreateInstance(typeof(T));
            await Application.Current.MainPage.Navigation.PushAsync(page, false);
            // Initialization starts only after the push completes, so the page is already on
            // screen while its view model loads. The new page's BindingContext must be a
            // ViewModelBase or this line throws.
            await (page.BindingContext as ViewModelBase).InitializeAsync();
        }

        public async Task PushAsync<T>(NavigationParameters parameters) where T : Page
        {
            var page = (Page)System.Activator.CreateInstance(typeof(T));
            await Application.Current.MainPage.Navigation.PushAsync(page, false);
            await (page.BindingContext as ViewModelBase).InitializeAsync(parameters);
        }
    }
}
