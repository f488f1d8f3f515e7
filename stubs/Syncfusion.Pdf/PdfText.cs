// Stand-in for Syncfusion's PDF library (Syncfusion.Pdf.Graphics: fonts, string format, text
// element), which can't be had here; the PDF work is handed to PDFsharp. Text is wrapped at word
// boundaries and aligned by the code below; PDFsharp draws each line.
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public enum PdfFontFamily
    {
        Helvetica
    }

    public enum PdfFontStyle
    {
        Regular,
        Bold
    }

    public enum PdfTextAlignment
    {
        Left,
        Center
    }

    public enum PdfVerticalAlignment
    {
        Top,
        Middle
    }

    public enum PdfWordWrapType
    {
        WordOnly
    }

    public abstract class PdfFont
    {
        private readonly string _family;
        private readonly float _size;
        private readonly PdfFontStyle _style;
        private XFont _font;

        internal PdfFont(string family, float size, PdfFontStyle style)
        {
            PdfFontResolver.Install();
            _family = family;
            _size = size;
            _style = style;
        }

        internal XFont XFont => _font ?? (_font = new XFont(
            _family, _size, _style == PdfFontStyle.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular));

        internal float LineHeight => (float)XFont.GetHeight();
    }

    /// <summary>One of the PDF standard fonts; drawn with a metric-compatible TTF (Liberation).</summary>
    public class PdfStandardFont : PdfFont
    {
        public PdfStandardFont(PdfFontFamily fontFamily, float size, PdfFontStyle style = PdfFontStyle.Regular)
            : base(fontFamily.ToString(), size, style)
        {
        }
    }

    /// <summary>A TrueType font read from a stream (from its start); bold is simulated.</summary>
    public class PdfTrueTypeFont : PdfFont
    {
        public PdfTrueTypeFont(Stream fontStream, float size, PdfFontStyle style = PdfFontStyle.Regular)
            : base(PdfFontResolver.Register(fontStream), size, style)
        {
        }
    }

    public class PdfStringFormat
    {
        public PdfTextAlignment Alignment { get; set; }

        public PdfVerticalAlignment LineAlignment { get; set; }

        /// <summary>When true, lines that don't fit wholly in a bounded height are left out.</summary>
        public bool LineLimit { get; set; } = true;

        public PdfWordWrapType WordWrap { get; set; }
    }

    public class PdfTextElement
    {
        private readonly string _text;
        private readonly PdfFont _font;
        private readonly PdfPen _pen;
        private readonly PdfBrush _brush;
        private readonly PdfStringFormat _format;

        public PdfTextElement(string text, PdfFont font, PdfPen pen)
            : this(text, font, pen, null, null)
        {
        }

        public PdfTextElement(string text, PdfFont font, PdfPen pen, PdfBrush brush, PdfStringFormat format)
        {
            _text = text;
            _font = font;
            _pen = pen;
            _brush = brush;
            _format = format;
        }

        public PdfLayoutResult Draw(PdfPage page, float x, float y) => Draw(page, new PointF(x, y));

        /// <summary>Lays the text out from the point to the right edge of the client area.</summary>
        public PdfLayoutResult Draw(PdfPage page, PointF location)
        {
            float width = page.Graphics.ClientSize.Width - location.X;
            var lines = TextLayout.Wrap(_text, _font.XFont, width);
            float textWidth = 0;
            foreach (var line in lines)
            {
                textWidth = System.Math.Max(textWidth, TextLayout.Measure(line, _font.XFont));
            }

            float height = Draw(page, lines, new RectangleF(location.X, location.Y, width, float.MaxValue));
            return new PdfLayoutResult(page, new RectangleF(location.X, location.Y, textWidth, height));
        }

        public PdfLayoutResult Draw(PdfPage page, RectangleF bounds)
        {
            var lines = TextLayout.Wrap(_text, _font.XFont, bounds.Width);
            float height = Draw(page, lines, bounds);
            return new PdfLayoutResult(page, new RectangleF(bounds.X, bounds.Y, bounds.Width, height));
        }

        private float Draw(PdfPage page, List<string> lines, RectangleF bounds)
        {
            // The pen's colour fills the glyphs when no brush is given (no outlined text).
            XColor color = _brush?.Color ?? _pen?.Color ?? XColors.Black;
            var format = _format ?? new PdfStringFormat();
            return TextLayout.Draw(page.Graphics, lines, _font, color, bounds, format.Alignment, format.LineLimit);
        }
    }

    internal static class TextLayout
    {
        private static readonly object Gate = new object();
        private static XGraphics _measure;

        internal static float Measure(string text, XFont font)
        {
            lock (Gate)
            {
                if (_measure == null)
                {
                    _measure = XGraphics.CreateMeasureContext(
                        new XSize(10000, 10000), XGraphicsUnit.Point, XPageDirection.Downwards);
                }

                return (float)_measure.MeasureString(text, font).Width;
            }
        }

        /// <summary>Breaks the text into lines no wider than width, at spaces and line breaks.</summary>
        internal static List<string> Wrap(string text, XFont font, float width)
        {
            var lines = new List<string>();
            foreach (var paragraph in (text ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
            {
                string line = string.Empty;
                foreach (var word in paragraph.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && Measure(candidate, font) > width)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else
                    {
                        line = candidate;
                    }
                }

                lines.Add(line);
            }

            return lines;
        }

        /// <summary>Draws the lines from the top of bounds and returns the height they take.</summary>
        internal static float Draw(PdfGraphics graphics, List<string> lines, PdfFont font, XColor color,
            RectangleF bounds, PdfTextAlignment alignment, bool lineLimit)
        {
            float lineHeight = font.LineHeight;
            var brush = new XSolidBrush(color);
            float y = bounds.Y;
            foreach (var line in lines)
            {
                if (lineLimit && y > bounds.Y && y + lineHeight > bounds.Bottom + 0.01f)
                {
                    break;
                }

                if (line.Length > 0)
                {
                    float x = bounds.X;
                    if (alignment == PdfTextAlignment.Center)
                    {
                        x += (bounds.Width - Measure(line, font.XFont)) / 2;
                    }

                    graphics.Gfx.DrawString(line, font.XFont, brush, x, y, XStringFormats.TopLeft);
                }

                y += lineHeight;
            }

            return y - bounds.Y;
        }
    }
}
