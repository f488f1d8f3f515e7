/*
 * Android print service that sends a file to the system print dialog: Print gets the print manager
 * from the current activity and hands it an adapter holding the file path. The framework then
 * calls the adapter's OnLayout to describe the document and OnWrite to copy the file's bytes into
 * the print destination.
 */
using System;
using garbeRex.Thyroid.DependencyServices;
using garbeRex.Thyroid.Droid.Services;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(PrintService))]
namespace garbeRex.Thyroid.Droid.Services
{
    public class PrintService : IPrintService
    {
        public void Print(string filePath)
        {
            Android.Print.PrintManager printMng = (Android.Print.PrintManager)Platform.CurrentActivity.GetSystemService(Android.Content.Context.PrintService);
            Android.Print.PrintDocumentAdapter printAdapter = new CustomPrintDocumentAdapter(filePath);
            // "Print" is the job name; null attributes leave page size and other settings to the
            // print dialog.
            printMng.Print("Print", printAdapter, null);
        }
    }

    public class CustomPrintDocumentAdapter : Android.Print.PrintDocumentAdapter
    {
        internal string FileToPrint { get; set; }

        internal CustomPrintDocumentAdapter(string filePath)
        {
            this.FileToPrint = filePath;
        }      
        public override void OnLayout(Android.Print.PrintAttributes oldAttributes, Android.Print.PrintAttributes newAttributes, Android.OS.CancellationSignal cancellationSignal, Android.Print.PrintDocumentAdapter.LayoutResultCallback callback, Android.OS.Bundle extras)
        {
            if (cancellationSignal.IsCanceled)
            {
                callback.OnLayoutCancelled();
                return;
            }

            // The file path doubles as the document name; no page count is set, and reporting the
            // layout as changed makes the framework ask for the content.
            Android.Print.PrintDocumentInfo.Builder builder = new Android.Print.PrintDocumentInfo.Builder(FileToPrint);

            builder.SetContentType(Android.Print.PrintContentType.Document);

            Android.Print.PrintDocumentInfo info = builder.Build();

            callback.OnLayoutFinished(info, true);
        }

        public override void OnWrite(Android.Print.PageRange[] pages, Android.OS.ParcelFileDescriptor destination, Android.OS.CancellationSignal cancellationSignal, Android.Print.PrintDocumentAdapter.WriteResultCallback callback)
        {
            Java.IO.InputStream input = null;
            Java.IO.OutputStream output = null;
            
            try
            {
                input = new Java.IO.FileInputStream(FileToPrint);
                output = new Java.IO.FileOutputStream(destination.FileDescriptor);

                // The file is copied whole in 1024-byte chunks, whatever pages were requested;
                // Read returns -1 at end of stream, which ends the loop.
                byte[] buf = new byte[1024];
                int bytesRead;

                while ((bytesRead = input.Read(buf)) > 0)
                {
                    output.Write(buf, 0, bytesRead);
                }

                // OnWriteFinished is reached only after the full copy; a failed open or copy
                // reports the failure instead.
                callback.OnWriteFinished(new Android.Print.PageRange[] { Android.Print.PageRange.AllPages });
            }
            catch (Exception ex)
            {
                callback.OnWriteFailed(ex.Message);
            }
            finally
            {
                // Close errors, including one from a stream that never opened, are swallowed so
                // they don't replace the callback already sent.
                try
                {
                    input.Close();
                    output.Close();
                }
                catch
                {
                }
            }
        }
    }
}
