namespace garbeRex.Thyroid.Views {
    public partial class EchoExtraInfoPage : global::Xamarin.Forms.ContentPage {
        public EchoExtraInfoPage() {
            InitializeComponent();
            // Hides the navigation bar; the page draws its own back and next buttons.
            global::Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            // Set after InitializeComponent so the compiled bindings attach to this view model.
            BindingContext = new garbeRex.Thyroid.ViewModels.EchoExtraInfoPageViewModel();
        }
    }
}
