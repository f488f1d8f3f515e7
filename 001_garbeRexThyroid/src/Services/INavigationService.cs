/*
 * Page navigation contract: push a page type with or without parameters, pop once or back to the
 * root, and read the previous page's view model.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Services
{
    public interface INavigationService
    {
        ViewModels.ViewModelBase PreviousPageViewModel { get; }

        Task PushAsync<T>() where T : Page;
        Task PushAsync<T>(Models.NavigationParameters parameters) where T : Page;
        Task PopAsync();
        Task PopToRootPageAsync();
        void InitializeNavigation();
    }
}
