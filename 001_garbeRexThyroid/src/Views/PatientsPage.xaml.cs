/*
 * Builds the patients screen by loading its XAML layout, hiding the navigation bar and binding the
 * page to a new view model.
 */
using Xamarin.Forms;

using garbeRex.Thyroid.ViewModels;

namespace garbeRex.Thyroid.Views
{
    /// <summary>
    /// Mit Patienten
    /// </summary>
    public partial class PatientsPage
    {
        /// <summary>
        /// Kontruktor
        /// </summary>
        public PatientsPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar( this, false );

            // Each page instance gets its own view model, so XAML bindings resolve against fresh
            // state every time the page is constructed.
            BindingContext = new PatientsPageViewModel();
        }
    }
}
