// Stand-in for Syncfusion's PDF library (Syncfusion.Pdf: document, pages, page settings), which can't
// be had here; the PDF work is handed to PDFsharp. Pages have Syncfusion's default 40 pt margins, so
// the client area of an A4 page is 515 x 762 pt.
using System.Collections.Generic;
using System.IO;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;
using PS = PdfSharp.Pdf;

namespace Syncfusion.Pdf
{
    public static class PdfPageSize
    {
        public static readonly SizeF A4 = new SizeF(595, 842);
    }

    public class PdfPageSettings
    {
        public SizeF Size { get; set; } = PdfPageSize.A4;
    }

    /// <summary>A new document; it is written out by Save.</summary>
    public class PdfDocument
    {
        private readonly PS.PdfDocument _doc = new PS.PdfDocument();

        public PdfDocument()
        {
            Pages = new PdfPageCollection(_doc, () => PageSettings.Size);
        }

        public PdfPageSettings PageSettings { get; } = new PdfPageSettings();

        public PdfPageCollection Pages { get; }

        public void Save(Stream stream)
        {
            Pages.ReleaseGraphics();
            _doc.Save(stream, false);
        }

        public void Close() => Close(false);

        public void Close(bool completely)
        {
            Pages.ReleaseGraphics();
            _doc.Dispose();
        }
    }

    /// <summary>The pages of a new or a loaded document.</summary>
    public class PdfPageCollection
    {
        private readonly PS.PdfDocument _doc;
        private readonly System.Func<SizeF> _newPageSize;
        private readonly List<PdfPage> _pages = new List<PdfPage>();

        internal PdfPageCollection(PS.PdfDocument doc, System.Func<SizeF> newPageSize)
        {
            _doc = doc;
            _newPageSize = newPageSize;
            foreach (PS.PdfPage existing in doc.Pages)
            {
                _pages.Add(new PdfPage(this, existing));
            }
        }

        public int Count => _pages.Count;

        public PdfPage this[int index] => _pages[index];

        /// <summary>Appends a page at the end of the document.</summary>
        public PdfPage Add()
        {
            SizeF size = _newPageSize();
            PS.PdfPage raw = _doc.AddPage();
            raw.Width = PdfSharp.Drawing.XUnit.FromPoint(size.Width);
            raw.Height = PdfSharp.Drawing.XUnit.FromPoint(size.Height);
            var page = new PdfPage(this, raw);
            _pages.Add(page);
            return page;
        }

        public int IndexOf(PdfPage page) => _pages.IndexOf(page);

        /// <summary>The page after the given one, added when it is the last (pagination).</summary>
        internal PdfPage NextPage(PdfPage page)
        {
            int index = IndexOf(page);
            return index >= 0 && index < _pages.Count - 1 ? _pages[index + 1] : Add();
        }

        /// <summary>Ends every page's drawing, so that the content is written on save.</summary>
        internal void ReleaseGraphics()
        {
            foreach (var page in _pages)
            {
                page.Graphics.Release();
            }
        }
    }

    public class PdfPage
    {
        internal const float Margin = 40;
        private PdfGraphics _graphics;

        internal PdfPage(PdfPageCollection owner, PS.PdfPage raw)
        {
            Owner = owner;
            Raw = raw;
        }

        internal PdfPageCollection Owner { get; }

        internal PS.PdfPage Raw { get; }

        public PdfGraphics Graphics => _graphics ?? (_graphics = new PdfGraphics(this));
    }
}
