// Stand-in for Syncfusion's PDF library (Syncfusion.Pdf.Graphics: graphics, pens, brushes, lines,
// images, layout results), which can't be had here; the PDF work is handed to PDFsharp. Each page
// keeps one XGraphics, opened on first drawing and disposed when the document is saved or closed.
using System;
using System.IO;
using PdfSharp.Drawing;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public class PdfGraphics
    {
        private readonly PdfPage _page;
        private XGraphics _gfx;

        internal PdfGraphics(PdfPage page)
        {
            _page = page;
        }

        /// <summary>The page less its margins; drawing coordinates start at its top left.</summary>
        public SizeF ClientSize => new SizeF(
            (float)_page.Raw.Width.Point - 2 * PdfPage.Margin,
            (float)_page.Raw.Height.Point - 2 * PdfPage.Margin);

        internal XGraphics Gfx
        {
            get
            {
                if (_gfx == null)
                {
                    _gfx = XGraphics.FromPdfPage(_page.Raw, XGraphicsPdfPageOptions.Append);
                    _gfx.TranslateTransform(PdfPage.Margin, PdfPage.Margin);
                }

                return _gfx;
            }
        }

        public void DrawLine(PdfPen pen, float x1, float y1, float x2, float y2)
        {
            if (pen.IsVisible)
            {
                Gfx.DrawLine(new XPen(pen.Color, pen.Width), x1, y1, x2, y2);
            }
        }

        public void DrawImage(PdfImage image, float x, float y, float width, float height)
        {
            Gfx.DrawImage(image.XImage, x, y, width, height);
        }

        internal void Release()
        {
            _gfx?.Dispose();
            _gfx = null;
        }
    }

    public class PdfBrush
    {
        internal PdfBrush(XColor color)
        {
            Color = color;
        }

        internal XColor Color { get; }
    }

    public static class PdfBrushes
    {
        public static PdfBrush Black => new PdfBrush(XColors.Black);
    }

    public class PdfPen
    {
        public PdfPen(PdfBrush brush, float width)
            : this(brush.Color, width)
        {
        }

        internal PdfPen(XColor color, float width)
        {
            Color = color;
            Width = width;
        }

        internal XColor Color { get; }

        internal float Width { get; }

        internal bool IsVisible => Color.A > 0 && Width > 0;
    }

    public static class PdfPens
    {
        public static PdfPen Transparent => new PdfPen(XColor.FromArgb(0, 0, 0, 0), 1);
    }

    public class PdfLine
    {
        private readonly float _x1, _y1, _x2, _y2;

        public PdfLine(float x1, float y1, float x2, float y2)
        {
            _x1 = x1; _y1 = y1; _x2 = x2; _y2 = y2;
        }

        public PdfPen Pen { get; set; }

        public void Draw(PdfGraphics graphics)
        {
            graphics.DrawLine(Pen ?? new PdfPen(XColors.Black, 1), _x1, _y1, _x2, _y2);
        }
    }

    /// <summary>An image read from a stream; Width and Height are in pixels.</summary>
    public abstract class PdfImage
    {
        private XImage _image;

        internal PdfImage(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // XImage.FromStream needs a seekable stream: read it whole into memory.
            var copy = new MemoryStream();
            if (stream.CanSeek)
            {
                stream.Position = 0;
            }

            stream.CopyTo(copy);
            copy.Position = 0;
            _image = XImage.FromStream(copy);
        }

        public int Width => XImage.PixelWidth;

        public int Height => XImage.PixelHeight;

        internal XImage XImage => _image ?? throw new ObjectDisposedException(GetType().Name);

        public static PdfImage FromStream(Stream stream) => new PdfBitmap(stream);

        /// <summary>Forgets the image; pages it was already drawn on keep their copy.</summary>
        protected void Release() => _image = null;
    }

    public class PdfBitmap : PdfImage
    {
        public PdfBitmap(Stream stream)
            : base(stream)
        {
        }

        public void Dispose() => Release();
    }

    public class PdfLayoutResult
    {
        internal PdfLayoutResult(PdfPage page, RectangleF bounds)
        {
            Page = page;
            Bounds = bounds;
        }

        /// <summary>The page where the element ended.</summary>
        public PdfPage Page { get; }

        /// <summary>Where the element lies on that page (its last part when it was paginated).</summary>
        public RectangleF Bounds { get; }
    }

    public enum PdfLayoutType
    {
        Paginate
    }

    public enum PdfLayoutBreakType
    {
        FitElement
    }
}
