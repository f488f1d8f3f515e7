/*
 * On each call, looks up the platform's IPrintService through the Xamarin.Forms DependencyService
 * and asks it to print the file at the given path.
 */
using garbeRex.Thyroid.DependencyServices;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Services
{
    public class PrintServiceWrapper : IPrintServiceWrapper
    {
        public void Print(string filePath)
        {
#pragma warning disable CS0618 // Type or member is obsolete
            var printService = DependencyService.Get<IPrintService>();
#pragma warning restore CS0618 // Type or member is obsolete

            // Get returns null when no platform implementation is registered, and this call then
            // throws.
            printService.Print(filePath);
        }
    }
}
