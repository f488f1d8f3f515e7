/*
 * Contract for dialogs: a one-button alert with no result, and a two-button alert and an action
 * sheet that each return a bool.
 */
using System.Threading.Tasks;

namespace garbeRex.Thyroid.Services
{
    public interface IAlertDialogService
    {
        Task DisplayAlertAsync(string title, string message, string closeText);
        Task<bool> DisplayAlertAsync(string title, string message, string acceptText, string rejectText);
        Task<bool> DisplayActionSheet(string message, string acceptText, string rejectText);
    }
}
