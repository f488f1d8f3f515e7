/*
 * Shows a stored echography PDF and lets the user print or share it. The file name arrives under
 * the "echographyPdf" navigation key, and its bytes are read into a memory stream that the view
 * binds to through PdfStream. Print and share both depend on that stream having loaded, yet act on
 * the file path in the app data directory rather than on the stream. Dispose releases the stream.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using garbeRex.Shared.Commands;
using garbeRex.Thyroid.Models;
using garbeRex.Thyroid.Services;
using garbeRex.Thyroid.Translations;
using TinyIoC;

namespace garbeRex.Thyroid.ViewModels
{
    public class PdfPageViewModel : ViewModelBase
    {
        private readonly IFileSystemService _fileSystemService;
        private readonly ILoggingService _loggingService;
        private readonly IAlertDialogService _alertDialogService;
        private readonly IShareService _shareService;
        private readonly IPrintServiceWrapper _printServiceWrapper;

        private string _pdfName;
        /// <summary>
        /// Null until loading succeeds and again after Dispose; CanPrint and CanShare use it as the
        /// loaded flag.
        /// </summary>
        private Stream _pdfStream;
        private TapCommand _printCommand;
        private TapCommand _shareCommand;

        public PdfPageViewModel()
        {
            _fileSystemService = TinyIoCContainer.Current.Resolve<IFileSystemService>();
            _loggingService = TinyIoCContainer.Current.Resolve<ILoggingService>();
            _alertDialogService = TinyIoCContainer.Current.Resolve<IAlertDialogService>();
            _shareService = TinyIoCContainer.Current.Resolve<IShareService>();
            _printServiceWrapper = TinyIoCContainer.Current.Resolve<IPrintServiceWrapper>();
        }

        public Stream PdfStream
        {
            get
            {
                return _pdfStream;
            }
            set
            {
                _pdfStream = value;
                RaisePropertyChanged();
            }
        }

        internal override async Task InitializeAsync(NavigationParameters parameters)
        {
            _pdfName = (string)parameters["echographyPdf"];

            try
            {
                byte[] pdfBytes = _fileSystemService.Read(_pdfName);
                PdfStream = new MemoryStream(pdfBytes);
            }
            catch (Exception ex)
            {
                _loggingService.LogException(ex);
                // On a read failure the stream stays null, so printing and sharing stay disabled
                // after the alert.
                await _alertDialogService.DisplayAlertAsync(string.Empty, TextResource.MessagePdfNotFound, TextResource.Close);
            }
            finally
            {
                // Runs whether or not reading succeeded, so both commands re-evaluate their
                // can-execute state against the final value of PdfStream.
                PrintCommand.ChangeCanExecute();
                ShareCommand.ChangeCanExecute();
            }
        }

        internal override void Dispose()
        {
            if (PdfStream != null)
            {
                PdfStream.Dispose();
                // Clearing the property also raises PropertyChanged, so bindings are notified that
                // no stream is available.
                PdfStream = null;
            }
        }

        public TapCommand PrintCommand
        {
            get
            {
                return _printCommand ?? (_printCommand = new TapCommand(async () => await Print(), CanPrint));
            }
        }

        private async Task Print()
        {
            try
            {
                // Printing uses the full path under the app data directory, built from the same
                // name passed to Read; any exception is logged and reported by an alert.
                string filePath = Path.Combine(_fileSystemService.GetAppDataDirectory(), _pdfName);
                _printServiceWrapper.Print(filePath);
            }
            catch (Exception ex)
            {
                _loggingService.LogException(ex);
                await _alertDialogService.DisplayAlertAsync(string.Empty, TextResource.ErrorMessage, TextResource.Close);
            }
        }

        private bool CanPrint()
        {
            return PdfStream != null;
        }

        public TapCommand ShareCommand
        {
            get
            {
                return _shareCommand ?? (_shareCommand = new TapCommand(async () => await ShareAsync(), CanShare));
            }
        }

        private async Task ShareAsync()
        {
            try
            {
                string filePath = Path.Combine(_fileSystemService.GetAppDataDirectory(), _pdfName);
                // Shares the file from the same app data path as Print, with failures logged and
                // reported the same way.
                await _shareService.ShareFileAsync("garbeRex", filePath);
            }
            catch (Exception ex)
            {
                _loggingService.LogException(ex);
                await _alertDialogService.DisplayAlertAsync(string.Empty, TextResource.ErrorMessage, TextResource.Close);
            }
        }
        private bool CanShare()
        {
            return PdfStream != null;
        }
    }
}
