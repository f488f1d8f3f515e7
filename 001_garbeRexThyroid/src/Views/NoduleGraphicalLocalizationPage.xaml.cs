/*
 * Shows a page without a navigation bar, binds a new view model and passes it the NodulePartImage
 * controls placed in ImagesGrid.
 */
using System.Linq;
using Xamarin.Forms;
using garbeRex.Thyroid.ViewModels;
using garbeRex.Thyroid.Models;

namespace garbeRex.Thyroid.Views
{
    public partial class NoduleGraphicalLocalizationPage : ContentPage
    {
        private readonly NoduleGraphicalLocalizationPageViewModel _vm;

        public NoduleGraphicalLocalizationPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            BindingContext = _vm = new NoduleGraphicalLocalizationPageViewModel();
            // Only direct children of type NodulePartImage are kept; this runs after
            // InitializeComponent, which creates ImagesGrid.
            _vm.NodulePartImages = ImagesGrid.Children.Where(c => c is NodulePartImage).Select(c => c as NodulePartImage).ToList();
        }
    }
}
