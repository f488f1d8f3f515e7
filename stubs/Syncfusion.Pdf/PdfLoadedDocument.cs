// Stand-in for Syncfusion's PDF library (Syncfusion.Pdf.Parsing: an existing document read from a
// stream), which can't be had here; the PDF work is handed to PDFsharp. Pages can be appended and
// custom metadata is kept in the document's Info dictionary (e.g. /containsImages).
using System.IO;
using PdfSharp.Pdf.IO;
using PS = PdfSharp.Pdf;

namespace Syncfusion.Pdf.Parsing
{
    public class PdfLoadedDocument
    {
        private readonly PS.PdfDocument _doc;

        /// <summary>Reads the whole stream, from its start when it can seek.</summary>
        public PdfLoadedDocument(Stream file)
        {
            var copy = new MemoryStream();
            if (file.CanSeek)
            {
                file.Position = 0;
            }

            file.CopyTo(copy);
            copy.Position = 0;
            _doc = PdfReader.Open(copy, PdfDocumentOpenMode.Modify);
            Pages = new PdfPageCollection(_doc, () => PdfPageSize.A4);
            DocumentInformation = new PdfDocumentInformation(_doc);
        }

        public PdfPageCollection Pages { get; }

        public PdfDocumentInformation DocumentInformation { get; }

        public void Save(Stream stream)
        {
            Pages.ReleaseGraphics();
            _doc.Save(stream, false);
        }

        public void Close(bool completely)
        {
            Pages.ReleaseGraphics();
            _doc.Dispose();
        }
    }
}

namespace Syncfusion.Pdf
{
    public class PdfDocumentInformation
    {
        internal PdfDocumentInformation(PS.PdfDocument doc)
        {
            CustomMetadata = new CustomMetadata(doc);
        }

        public CustomMetadata CustomMetadata { get; }
    }

    /// <summary>Custom entries of the Info dictionary, named without the leading slash.</summary>
    public class CustomMetadata
    {
        private readonly PS.PdfDocument _doc;

        internal CustomMetadata(PS.PdfDocument doc)
        {
            _doc = doc;
        }

        public bool ContainsKey(string key) => _doc.Info.Elements.ContainsKey("/" + key);

        public string this[string key]
        {
            set => _doc.Info.Elements["/" + key] = new PS.PdfString(value);
        }
    }
}
