/*
 * Builds a Xamarin.Forms page that loads its XAML layout, hides the navigation bar and binds to a
 * new view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Microsoft.AppCenter.Analytics;
using garbeRex.Thyroid.ViewModels;

namespace garbeRex.Thyroid.Views
{
    public partial class PatientPage : ContentPage
    {
        public PatientPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            // Each page instance creates its own view model, so its bound state is not shared with
            // other instances.
            BindingContext = new PatientPageViewModel();
            
        }

       
    }
}
