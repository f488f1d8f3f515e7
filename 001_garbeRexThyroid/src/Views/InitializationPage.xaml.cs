/*
 * Shows a startup page with no navigation bar and bounces a down-arrow image while the view model
 * initializes. The flag set on appearing and cleared when the page leaves its parent controls the
 * background animation loop.
 */
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using garbeRex.Thyroid.ViewModels;

namespace garbeRex.Thyroid.Views
{
    // https://docs.microsoft.com/en-us/xamarin/xamarin-forms/xaml/xamlc

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InitializationPage
    {
        private readonly InitializationPageViewModel _vm;
        private bool _keepRunningAnimation;

        public InitializationPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            BindingContext = _vm = new InitializationPageViewModel();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Set before the loop starts, or the while check fails and the arrow never moves.
            _keepRunningAnimation = true;
            RunDownArrowAnimation();
            await _vm.InitializeAsync();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // A null Parent means the page has been removed, so the view model is disposed and the
            // loop is told to end.
            if (Parent is null)
            {
                // Stop possible attached events;

                _vm.Dispose();
                _keepRunningAnimation = false;
            }
        }

        private void RunDownArrowAnimation() => Task.Run(async () =>
        {
            // The flag is read only between full cycles, so the arrow finishes its current 500 ms
            // bounce (250 ms down 20 units, 250 ms back) before stopping.
            while (_keepRunningAnimation)
            {
                await DownArrowImage.TranslateTo(0, 20, 250, Easing.CubicInOut);
                await DownArrowImage.TranslateTo(0, 0, 250, Easing.CubicInOut);
            }
        });
    }
}
