using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Services
{
    /// <summary>
    /// Shows platform dialogs on the current main page, always marshalled to the UI thread so
    /// callers may invoke it from background tasks.
    /// </summary>
    public class AlertDialogService : IAlertDialogService
    {
        public Task DisplayAlertAsync(string title, string message, string cancel)
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await Application.Current.MainPage.DisplayAlert(title, message, cancel);
            });
        }

        /// <summary>
        /// Returns true when the user taps the accept button and false for the cancel button.
        /// </summary>
        public Task<bool> DisplayAlertAsync(string title, string message, string accept, string cancel)
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                return await Application.Current.MainPage.DisplayAlert(title, message, accept, cancel);
            });
        }

        /// <summary>
        /// The sheet returns the text of the tapped button; the reject text is its cancel button,
        /// so dismissing it, or tapping the reject button, gives false.
        /// </summary>
        public async Task<bool> DisplayActionSheet(string message, string acceptText, string rejectText)
        {
            var result = await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                return await Application.Current.MainPage.DisplayActionSheet(message, rejectText, null, acceptText);
            });

            // A plain string comparison, so the accept and reject texts must differ or a reject
            // tap also reads as accept.
            return result == acceptText;
        }
    }
}
