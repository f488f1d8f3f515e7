// Stand-in for Syncfusion's PDF library (Syncfusion.Pdf.Grid), which can't be had here; the PDF work
// is handed to PDFsharp. A grid is measured afresh on every Draw (so drawing twice gives the same
// layout): columns without a width share what the set widths leave, rows grow to their wrapped text
// or nested grid, row spans keep their rows together and rows move whole onto the next page.
using System;
using System.Collections;
using System.Collections.Generic;
using PdfSharp.Drawing;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf.Grid
{
    /// <summary>
    /// Each Draw builds a fresh Layout from the grid's columns and rows. The Layout gives each
    /// column its width, and in a table of anchors it records, for each cell that starts a span,
    /// that cell at its top-left position; positions its span covers are left null. It sums row
    /// heights from wrapped text or nested grids and writes them back to each row's MeasuredHeight.
    /// Draw then takes rows in blocks from BlockEnd and asks the page's owner for the next page
    /// when a block does not fit. DrawRow paints the anchored cells, and a nested grid is laid out
    /// and drawn through DrawNested.
    /// </summary>
    public enum PdfGridBuiltinStyle
    {
        GridTable3Accent6
    }

    public class PdfPaddings
    {
        public PdfPaddings(float left, float right, float top, float bottom)
        {
            Left = left; Right = right; Top = top; Bottom = bottom;
        }

        internal float Left { get; }
        internal float Right { get; }
        internal float Top { get; }
        internal float Bottom { get; }
    }

    /// <summary>Cell border pens; a side left unset takes the grid's default pen.</summary>
    public class PdfBorders
    {
        public PdfPen Left { get; set; }
        public PdfPen Right { get; set; }
        public PdfPen Top { get; set; }
        public PdfPen Bottom { get; set; }

        public PdfPen All
        {
            set { Left = Right = Top = Bottom = value; }
        }
    }

    public class PdfGridStyle
    {
        public PdfFont Font { get; set; }
        public PdfPaddings CellPadding { get; set; }
    }

    public class PdfGridCellStyle
    {
        public PdfFont Font { get; set; }
        public PdfPaddings CellPadding { get; set; }
        public PdfBorders Borders { get; set; }
        /// <summary>Stretched over the whole cell, under its content.</summary>
        public PdfImage BackgroundImage { get; set; }
    }

    public class PdfGridLayoutFormat
    {
        public PdfLayoutType Layout { get; set; }
        public PdfLayoutBreakType Break { get; set; }
    }

    public class PdfGridLayoutResult : PdfLayoutResult
    {
        internal PdfGridLayoutResult(PdfPage page, RectangleF bounds)
            : base(page, bounds)
        {
        }
    }

    public class PdfGridColumn
    {
        private float _width = float.NaN;

        public float Width
        {
            get => _width;
            set => _width = value;
        }

        internal bool HasWidth => !float.IsNaN(_width);
    }

    public class PdfGridColumnCollection
    {
        private readonly List<PdfGridColumn> _columns = new List<PdfGridColumn>();

        public PdfGridColumn this[int index] => _columns[index];

        internal int Count => _columns.Count;

        public void Add(int count)
        {
            for (int i = 0; i < count; i++)
            {
                _columns.Add(new PdfGridColumn());
            }
        }
    }

    public class PdfGridCell
    {
        /// <summary>A string (any other value is shown with ToString) or a nested PdfGrid.</summary>
        public object Value { get; set; }
        public int ColumnSpan { get; set; } = 1;
        public int RowSpan { get; set; } = 1;
        public PdfGridCellStyle Style { get; set; } = new PdfGridCellStyle();
        public PdfStringFormat StringFormat { get; set; }
    }

    public class PdfGridCellCollection : IEnumerable<PdfGridCell>
    {
        private readonly PdfGrid _grid;
        private readonly List<PdfGridCell> _cells = new List<PdfGridCell>();

        internal PdfGridCellCollection(PdfGrid grid)
        {
            _grid = grid;
        }

        public PdfGridCell this[int index] => Cells[index];

        public IEnumerator<PdfGridCell> GetEnumerator() => Cells.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>One cell per column, also for columns added after the row.</summary>
        private List<PdfGridCell> Cells
        {
            get
            {
                while (_cells.Count < _grid.Columns.Count)
                {
                    _cells.Add(new PdfGridCell());
                }

                return _cells;
            }
        }
    }

    public class PdfGridRow
    {
        private float _height = float.NaN;

        internal PdfGridRow(PdfGrid grid)
        {
            Cells = new PdfGridCellCollection(grid);
        }

        public PdfGridCellCollection Cells { get; }

        /// <summary>The height set, else the height found by the last layout of the grid.</summary>
        public float Height
        {
            get => HasHeight ? _height : MeasuredHeight;
            set => _height = value;
        }

        internal bool HasHeight => !float.IsNaN(_height);

        internal float MeasuredHeight { get; set; }
    }

    public class PdfGridRowCollection : IEnumerable<PdfGridRow>
    {
        private readonly PdfGrid _grid;
        private readonly List<PdfGridRow> _rows = new List<PdfGridRow>();

        internal PdfGridRowCollection(PdfGrid grid)
        {
            _grid = grid;
        }

        public PdfGridRow this[int index] => _rows[index];

        internal int Count => _rows.Count;

        public PdfGridRow Add()
        {
            var row = new PdfGridRow(_grid);
            _rows.Add(row);
            return row;
        }

        public IEnumerator<PdfGridRow> GetEnumerator() => _rows.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class PdfGrid
    {
        private static PdfFont _defaultFont;
        private static readonly PdfPaddings DefaultPadding = new PdfPaddings(0.5f, 0.5f, 0.5f, 0.5f);
        private PdfPen _defaultBorder = new PdfPen(XColors.Black, 1);

        public PdfGrid()
        {
            Columns = new PdfGridColumnCollection();
            Rows = new PdfGridRowCollection(this);
        }

        public PdfGridStyle Style { get; } = new PdfGridStyle();

        public PdfGridColumnCollection Columns { get; }

        public PdfGridRowCollection Rows { get; }

        /// <summary>Only the style's border colour (Accent 6, light green) is reproduced, for the
        /// cells whose borders are not set.</summary>
        public void ApplyBuiltinStyle(PdfGridBuiltinStyle style)
        {
            _defaultBorder = new PdfPen(XColor.FromArgb(0xA8, 0xD0, 0x8D), 0.5f);
        }

        public PdfGridLayoutResult Draw(PdfPage page, PointF location)
            => Draw(page, location.X, location.Y, page.Graphics.ClientSize.Width - location.X, null);

        public PdfGridLayoutResult Draw(PdfPage page, PointF location, PdfGridLayoutFormat format)
            => Draw(page, location.X, location.Y, page.Graphics.ClientSize.Width - location.X, format);

        public PdfGridLayoutResult Draw(PdfPage page, float x, float y, float width)
            => Draw(page, x, y, width, null);

        /// <summary>Paginates (Syncfusion's default): a row, or a block of rows joined by a row span,
        /// that doesn't fit below goes to the next page (added when there is none), at its top.
        /// The bounds are those of the part on the last page.</summary>
        public PdfGridLayoutResult Draw(PdfPage page, float x, float y, float width, PdfGridLayoutFormat format)
        {
            // The format argument is never read here, so Layout and Break make no difference and
            // the grid is always paginated with whole rows kept together. Syncfusion's grid acts
            // on the layout format it is given.
            var layout = new Layout(this, width);
            float top = y;
            int row = 0;
            while (row < Rows.Count)
            {
                int last = layout.BlockEnd(row);
                float blockHeight = layout.RowsHeight(row, last + 1);
                if (y > 0.01f && y + blockHeight > page.Graphics.ClientSize.Height + 0.01f)
                {
                    page = page.Owner.NextPage(page);
                    y = top = 0;
                }

                for (; row <= last; row++)
                {
                    layout.DrawRow(page, row, x, y);
                    y += layout.RowHeights[row];
                }
            }

            return new PdfGridLayoutResult(page, new RectangleF(x, top, width, y - top));
        }

        /// <summary>Column widths, row heights and the cells that start a span, for one width.</summary>
        private sealed class Layout
        {
            private readonly PdfGrid _grid;
            private readonly float[] _columnWidths;
            private readonly PdfGridCell[,] _anchors;

            internal Layout(PdfGrid grid, float width)
            {
                _grid = grid;
                int rows = grid.Rows.Count, columns = grid.Columns.Count;

                _columnWidths = new float[columns];
                float setWidth = 0;
                int unset = 0;
                for (int c = 0; c < columns; c++)
                {
                    if (grid.Columns[c].HasWidth) setWidth += grid.Columns[c].Width; else unset++;
                }

                for (int c = 0; c < columns; c++)
                {
                    _columnWidths[c] = grid.Columns[c].HasWidth
                        ? grid.Columns[c].Width
                        : Math.Max(0, (width - setWidth) / unset);
                }

                _anchors = new PdfGridCell[rows, columns];
                var covered = new bool[rows, columns];
                for (int r = 0; r < rows; r++)
                {
                    for (int c = 0; c < columns; c++)
                    {
                        if (covered[r, c]) continue;
                        var cell = grid.Rows[r].Cells[c];
                        _anchors[r, c] = cell;
                        for (int rr = r; rr < r + RowSpan(cell, r); rr++)
                            for (int cc = c; cc < c + ColumnSpan(cell, c); cc++)
                                covered[rr, cc] = true;
                    }
                }

                RowHeights = new float[rows];
                for (int r = 0; r < rows; r++)
                {
                    var row = grid.Rows[r];
                    if (row.HasHeight)
                    {
                        RowHeights[r] = row.Height;
                        continue;
                    }

                    for (int c = 0; c < columns; c++)
                    {
                        var cell = _anchors[r, c];
                        if (cell != null && RowSpan(cell, r) == 1)
                            RowHeights[r] = Math.Max(RowHeights[r], ContentHeight(cell, SpanWidth(cell, c)));
                    }
                }

                // A spanning cell taller than its rows makes the last of them taller.
                for (int r = 0; r < rows; r++)
                {
                    for (int c = 0; c < columns; c++)
                    {
                        var cell = _anchors[r, c];
                        if (cell == null || RowSpan(cell, r) == 1) continue;
                        int end = r + RowSpan(cell, r);
                        float missing = ContentHeight(cell, SpanWidth(cell, c)) - RowsHeight(r, end);
                        if (missing > 0) RowHeights[end - 1] += missing;
                    }
                }

                for (int r = 0; r < rows; r++)
                {
                    grid.Rows[r].MeasuredHeight = RowHeights[r];
                }
            }

            internal float[] RowHeights { get; }

            internal float RowsHeight(int from, int to)
            {
                float sum = 0;
                for (int r = from; r < to; r++) sum += RowHeights[r];
                return sum;
            }

            /// <summary>The last row that a row span starting in rows first..end reaches.</summary>
            internal int BlockEnd(int first)
            {
                int end = first;
                for (int r = first; r <= end; r++)
                    for (int c = 0; c < _columnWidths.Length; c++)
                        if (_anchors[r, c] != null)
                            end = Math.Max(end, r + RowSpan(_anchors[r, c], r) - 1);
                return end;
            }

            internal void DrawRow(PdfPage page, int r, float x, float y)
            {
                for (int c = 0; c < _columnWidths.Length; c++)
                {
                    var cell = _anchors[r, c];
                    if (cell != null)
                    {
                        DrawCell(page, cell, new RectangleF(x, y, SpanWidth(cell, c), RowsHeight(r, r + RowSpan(cell, r))));
                    }

                    x += _columnWidths[c];
                }
            }

            private void DrawCell(PdfPage page, PdfGridCell cell, RectangleF bounds)
            {
                var graphics = page.Graphics;
                if (cell.Style.BackgroundImage != null)
                {
                    graphics.DrawImage(cell.Style.BackgroundImage, bounds.X, bounds.Y, bounds.Width, bounds.Height);
                }

                var padding = Padding(cell);
                var inner = new RectangleF(bounds.X + padding.Left, bounds.Y + padding.Top,
                    bounds.Width - padding.Left - padding.Right, bounds.Height - padding.Top - padding.Bottom);
                if (cell.Value is PdfGrid nested)
                {
                    nested.DrawNested(page, inner.X, inner.Y, inner.Width);
                }
                else
                {
                    var font = Font(cell);
                    var format = cell.StringFormat ?? new PdfStringFormat();
                    var lines = TextLayout.Wrap(cell.Value?.ToString(), font.XFont, inner.Width);
                    float textHeight = lines.Count * font.LineHeight;
                    if (format.LineAlignment == PdfVerticalAlignment.Middle && textHeight < inner.Height)
                    {
                        inner = new RectangleF(inner.X, inner.Y + (inner.Height - textHeight) / 2, inner.Width, textHeight);
                    }

                    TextLayout.Draw(graphics, lines, font, XColors.Black, inner, format.Alignment, format.LineLimit);
                }

                var borders = cell.Style.Borders ?? new PdfBorders();
                var pen = _grid._defaultBorder;
                graphics.DrawLine(borders.Top ?? pen, bounds.X, bounds.Y, bounds.X + bounds.Width, bounds.Y);
                graphics.DrawLine(borders.Bottom ?? pen, bounds.X, bounds.Bottom, bounds.X + bounds.Width, bounds.Bottom);
                graphics.DrawLine(borders.Left ?? pen, bounds.X, bounds.Y, bounds.X, bounds.Bottom);
                graphics.DrawLine(borders.Right ?? pen, bounds.X + bounds.Width, bounds.Y, bounds.X + bounds.Width, bounds.Bottom);
            }

            private float ContentHeight(PdfGridCell cell, float width)
            {
                var padding = Padding(cell);
                float inner = width - padding.Left - padding.Right;
                float content = cell.Value is PdfGrid nested
                    ? new Layout(nested, inner).RowsHeight(0, nested.Rows.Count)
                    : TextLayout.Wrap(cell.Value?.ToString(), Font(cell).XFont, inner).Count * Font(cell).LineHeight;
                return content + padding.Top + padding.Bottom;
            }

            private float SpanWidth(PdfGridCell cell, int c)
            {
                float sum = 0;
                for (int cc = c; cc < c + ColumnSpan(cell, c); cc++) sum += _columnWidths[cc];
                return sum;
            }

            private int RowSpan(PdfGridCell cell, int r) => Math.Max(1, Math.Min(cell.RowSpan, _anchors.GetLength(0) - r));

            private int ColumnSpan(PdfGridCell cell, int c) => Math.Max(1, Math.Min(cell.ColumnSpan, _columnWidths.Length - c));

            private PdfPaddings Padding(PdfGridCell cell) => cell.Style.CellPadding ?? _grid.Style.CellPadding ?? DefaultPadding;

            private PdfFont Font(PdfGridCell cell)
                => cell.Style.Font ?? _grid.Style.Font ?? _defaultFont ?? (_defaultFont = new PdfStandardFont(PdfFontFamily.Helvetica, 8));
        }

        /// <summary>A grid inside a cell: drawn where it is, without pagination.</summary>
        private void DrawNested(PdfPage page, float x, float y, float width)
        {
            var layout = new Layout(this, width);
            for (int r = 0; r < Rows.Count; r++)
            {
                layout.DrawRow(page, r, x, y);
                y += layout.RowHeights[r];
            }
        }
    }
}
