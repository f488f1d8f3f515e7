using garbeRex.Thyroid.ViewModels;
using Plugin.Media.Abstractions;
using Syncfusion.SfPdfViewer.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace garbeRex.Thyroid.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PdfPage : ContentPage
    {
        /// <summary>
        /// The view model.
        /// </summary>
        private readonly PdfPageViewModel _vm;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPage" /> class.
        /// </summary>
        public PdfPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The same instance is kept in _vm so it can be disposed when the page is removed.
            BindingContext = _vm = new PdfPageViewModel();
        }
        #endregion

        /// <summary>
        /// Invoked when the parent of the page changes; unloads the viewer and disposes the view model once the page is removed.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();

            // A null parent means the page has been removed from navigation, so release the viewer
            // and view model only then, not when it is first attached.
            if (Parent is null)
            {
                // Unload only when a stream was bound, since the viewer has nothing loaded
                // otherwise; any failure is swallowed so leaving the page never throws.
                this.UnloadPdfViewer();
                _vm.Dispose();
            }
        }

        /// <summary>
        /// Unloads the pdf viewer.
        /// </summary>
        private void UnloadPdfViewer()
        {
            try
            {
                if (this.pdfViewerControl != null
                    && this.pdfViewerControl.InputFileStream != null)
                {
                    this.pdfViewerControl.Unload();
                }
            }
            catch (Exception)
            {
                // do nothing
            }
        }
    }
}
