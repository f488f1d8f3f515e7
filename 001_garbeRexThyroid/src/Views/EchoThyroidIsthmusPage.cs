namespace garbeRex.Thyroid.Views {
    
    
    /// <summary>
    /// EchoThyroidIsthmusPage
    /// </summary>
    public partial class EchoThyroidIsthmusPage : global::Xamarin.Forms.ContentPage {
        
        public EchoThyroidIsthmusPage() {
            this.InitializeComponent();
            // The header image and icon buttons in the XAML stand in for the hidden navigation bar
            // for back and next.
            global::Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            // Each page instance gets its own view model, so values entered here start empty.
            this.BindingContext = new garbeRex.Thyroid.ViewModels.EchoThyroidIsthmusPageViewModel();
        }
    }
}
