// Stand-in for Syncfusion's PDF viewer control: a View that holds the document stream it is
// given; the stand-in phone's screen shows the document's page count and the licence warning.
using System.IO;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : View
    {
        public static readonly BindableProperty InputFileStreamProperty =
            BindableProperty.Create(nameof(InputFileStream), typeof(Stream), typeof(SfPdfViewer));

        public Stream InputFileStream
        {
            get => (Stream)GetValue(InputFileStreamProperty);
            set => SetValue(InputFileStreamProperty, value);
        }

        public bool EnableScrollHead { get; set; }

        public bool IsToolbarVisible { get; set; }

        /// <summary>
        /// The licence warning the viewer shows while no valid licence is registered: always here,
        /// as the licensing stand-in counts no key as valid.
        /// </summary>
        public string LicenseWarning => "Licence warning: no valid Syncfusion licence is registered";

        public void Unload()
        {
            InputFileStream = null;
        }
    }
}
