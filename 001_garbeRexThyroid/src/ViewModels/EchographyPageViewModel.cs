using System;
using System.IO;
using System.Threading.Tasks;
using garbeRex.Shared.Commands;
using garbeRex.Thyroid.Helpers;
using garbeRex.Thyroid.Models;
using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Services;
using garbeRex.Thyroid.Translations;
using garbeRex.Thyroid.Views;
using Plugin.Media.Abstractions;
using TinyIoC;

namespace garbeRex.Thyroid.ViewModels
{
    /// <summary>
    /// Shows one saved exam; builds its PDF report on demand and appends gallery photos to it as
    /// extra pages.
    /// </summary>
    public class EchographyPageViewModel : ViewModelBase
    {
        private readonly IDatabaseRepository _databaseRepository;
        private readonly IFileSystemService _fileSystemService;
        private readonly IAlertDialogService _alertDialogService;
        private readonly ILoggingService _loggingService;
        private readonly IPermissionsService _permissionsService;
        private readonly IFilePickerService _filePickerService;

        private Echography _echography;
        private AsyncTapCommand _viewPdfCommand;
        private AsyncTapCommand _addImageCommand;
        private AsyncTapCommand _goToMainPageCommand;

        public EchographyPageViewModel()
        {
            _databaseRepository = TinyIoCContainer.Current.Resolve<IDatabaseRepository>();
            _fileSystemService = TinyIoCContainer.Current.Resolve<IFileSystemService>();
            _alertDialogService = TinyIoCContainer.Current.Resolve<IAlertDialogService>();
            _loggingService = TinyIoCContainer.Current.Resolve<ILoggingService>();
            _permissionsService = TinyIoCContainer.Current.Resolve<IPermissionsService>();
            _filePickerService = TinyIoCContainer.Current.Resolve<IFilePickerService>();
        }

        public Echography Echography
        {
            get
            {
                return _echography;
            }
            set
            {
                _echography = value;
                RaisePropertyChanged();
                // The report commands need a loaded exam.
                ViewPdfCommand.ChangeCanExecute();
                AddImageCommand.ChangeCanExecute();
            }
        }

        internal override async Task InitializeAsync(NavigationParameters parameters)
        {
            // The exam is read again from the database, with its patient, combos and nodules.
            int echographyId = (int)parameters[NavigationParameters.ECHOGRAPHY_ID_KEY];
            Echography = await _databaseRepository.GetEchographyAsync(echographyId);
        }

        #region Commands

        public AsyncTapCommand ViewPdfCommand
        {
            get
            {
                return _viewPdfCommand ?? (_viewPdfCommand = new AsyncTapCommand(async () => await ViewPdfAsync(), HasEchography));
            }
        }

        private async Task ViewPdfAsync()
        {
            try
            {
                await GetOrCreatePdfAsync();
            }
            catch (Exception ex)
            {
                _loggingService.LogException(ex);
                await _alertDialogService.DisplayAlertAsync(string.Empty, TextResource.ErrorMessage, TextResource.Close);
                return;
            }

            var navParam = new NavigationParameters
            {
                { NavigationParameters.ECHOGRAPHY_PDF_NAME_KEY, Echography.PdfName },
            };

            await NavigationService.PushAsync<PdfPage>(navParam);
        }

        public AsyncTapCommand AddImageCommand
        {
            get
            {
                return _addImageCommand ?? (_addImageCommand = new AsyncTapCommand(async () => await AddImageAsync(), HasEchography));
            }
        }

        private async Task AddImageAsync()
        {
            try
            {
                bool isPermissionGranted = await _permissionsService.CheckIsPhotosPermissionGrantedAsync()
                    || await _permissionsService.RequestPhotosPermissionAsync();
                if (!isPermissionGranted)
                {
                    await _alertDialogService.DisplayAlertAsync(string.Empty, TextResource.PhotosPermissionRequired, TextResource.Close);
                    return;
                }

                if (!_filePickerService.CheckIsSupported() || !_filePickerService.CheckIsPickPhotoSupported())
                {
                    await _alertDialogService.DisplayAlertAsync(string.Empty, TextResource.MessageCanNotAddImage, TextResource.Close);
                    return;
                }

                // A cancelled picker returns null and leaves the report as it is.
                MediaFile photo = await _filePickerService.PickPhotoAsync(new PickMediaOptions());
                if (photo == null)
                {
                    return;
                }

                // The report is built and saved first when it does not exist yet.
                byte[] pdfBytes = await GetOrCreatePdfAsync();

                using (photo)
                using (var imageStream = new MemoryStream())
                {
                    // The photo is copied to memory, since the PDF image needs a seekable stream.
                    using (Stream photoStream = photo.GetStream())
                    {
                        photoStream.CopyTo(imageStream);
                    }
                    imageStream.Position = 0;

                    // The report's own builder marks the document on its first image page, so the
                    // images title is drawn only once however many photos are added.
                    Stream pdfStream = new PdfGenerator().AddImage(new MemoryStream(pdfBytes), imageStream);

                    using (pdfStream)
                    {
                        SavePdf(Echography.PdfName, pdfStream);
                    }
                }
            }
            catch (Exception ex)
            {
                _loggingService.LogException(ex);
                await _alertDialogService.DisplayAlertAsync(string.Empty, TextResource.UploadImageFailMessage, TextResource.Close);
            }
        }

        public AsyncTapCommand GoToMainPageCommand
        {
            get
            {
                return _goToMainPageCommand ?? (_goToMainPageCommand = new AsyncTapCommand(async () => await GoToMainPageAsync()));
            }
        }

        private async Task GoToMainPageAsync()
        {
            await NavigationService.PopToRootPageAsync();
        }

        #endregion

        #region Private Methods

        private bool HasEchography()
        {
            return Echography != null;
        }

        /// <summary>
        /// Returns the saved report. A report already built (PdfName set) and still on disk is used
        /// as it is; otherwise it is built from the exam, saved, and its name stored on the exam.
        /// </summary>
        private async Task<byte[]> GetOrCreatePdfAsync()
        {
            if (!string.IsNullOrEmpty(Echography.PdfName))
            {
                // Read gives null for a missing file.
                byte[] savedPdf = _fileSystemService.Read(Echography.PdfName);
                if (savedPdf != null)
                {
                    return savedPdf;
                }
            }

            // PdfGenerator loads the embedded report font itself.
            using (Stream pdfStream = new PdfGenerator().Create(Echography))
            {
                // One file per exam: a rebuilt report replaces the previous one.
                Echography.PdfName = SavePdf($"Echography_{Echography.Id}.pdf", pdfStream);
                await _databaseRepository.UpdateEchographyAsync(Echography);

                var pdfCopy = new MemoryStream();
                pdfStream.Position = 0;
                pdfStream.CopyTo(pdfCopy);
                return pdfCopy.ToArray();
            }
        }

        /// <summary>
        /// Saves the stream under the app data directory and returns the file name; Save logs its
        /// own failure and returns null, which is turned into an exception here.
        /// </summary>
        private string SavePdf(string pdfName, Stream pdfStream)
        {
            string savedName = _fileSystemService.Save(pdfName, pdfStream);
            if (savedName == null)
            {
                throw new IOException($"The report {pdfName} could not be saved.");
            }

            return savedName;
        }

        #endregion
    }
}
