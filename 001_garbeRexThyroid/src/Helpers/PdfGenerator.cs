/*
 * Builds a thyroid ultrasound report as an A4 PDF from one Echography record using Syncfusion, and
 * can also append image pages to a report that was already saved. Create starts a new document and
 * calls the section builders in a fixed order. Each builder draws a bold numbered title with rules
 * on either side, a borderless grid below it and a frame of lines, then moves the shared _currentY
 * cursor down. The two lobe sections and the two nodule sections sit side by side in half-width
 * columns and record their bottoms in _left and _right; SetCurrentY then moves the cursor below
 * the lower column before the full-width sections begin. Later sections start a new page when too
 * little height remains, and fonts and cell styles are built once in the constructor and reused by
 * every grid.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using garbeRex.Thyroid.Converters;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Translations;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Parsing;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Helpers
{
    /// <summary>
    /// One instance keeps each report's state in fields: the document, the exam, the cursor and the
    /// two column bottoms. Create overwrites all of them, so reports on one instance are built one
    /// after another, and AddImage also reads the cursor and the title font from the same fields.
    /// </summary>
    public class PdfGenerator
    {
        #region initialization
        /// <summary>
        /// Vertical gap in points left below a section before the next one starts. SetCurrentY adds
        /// it only when the two columns end on different pages.
        /// </summary>
        private const float ROW_SPACING = 3;
        /// <summary>
        /// Left inset of every section title within its column. Title rules and frame sides are
        /// placed relative to this value.
        /// </summary>
        private const float PARAGHAPH_TITLE_MARGIN = 32;
        /// <summary>
        /// Length of the rule drawn left of each title. With the 32-point title inset it leaves a
        /// 4-point gap, the same as the +4 added after the title's width where the long rule
        /// starts.
        /// </summary>
        private const float PARAGHAPH_TITLE_SHORT_LINE_WIDTH = 28;

        /// <summary>
        /// Fonts and cell styles are created once here. Every grid of every report from this
        /// instance reuses them, and AddImage uses the title font.
        /// </summary>
        public PdfGenerator()
        {
            InitializeFonts();
            InitializeGridStyles();
        }

        private void InitializeFonts()
        {
            // The font comes from a resource embedded in the assembly that holds App. This one
            // stream backs all three font objects below, and it is kept in a field, not disposed.
            _fontStream = IntrospectionExtensions
                .GetTypeInfo(typeof(App))
                .Assembly
                .GetManifestResourceStream("garbeRex.Thyroid.Assets.OpenSans-Regular.ttf");

            // Body text uses 7.5-point regular and bold. Section titles use a larger 8.5-point
            // bold.
            _boldFont = new PdfTrueTypeFont(_fontStream, 7.5f, PdfFontStyle.Bold);
            _normalFont = new PdfTrueTypeFont(_fontStream, 7.5f);
            _paragraphHeaderFont = new PdfTrueTypeFont(_fontStream, 8.5f, PdfFontStyle.Bold);

            // Pen handed to every section title text element in this class, apart from the image
            // title, which builds its own pen of the same width.
            _paragraphHeaderPen = new PdfPen(PdfBrushes.Black, 0.2f);
        }

        private void InitializeGridStyles()
        {
            // Transparent pens on all four sides. Applied cell by cell, they hide the borders that
            // the built-in table style from CreateGrid would draw, so only the frame lines drawn
            // by hand show.
            _noBorderCellStyle = new PdfBorders
            {
                Left = PdfPens.Transparent,
                Bottom = PdfPens.Transparent,
                Top = PdfPens.Transparent,
                Right = PdfPens.Transparent
            };

            // Shared by every formatted cell. Text wraps at word boundaries with no line limit, so
            // a long value makes the row taller instead of being cut off. Text sits vertically
            // centred and left aligned.
            _rowStringFormat = new PdfStringFormat
            {
                LineLimit = false,
                WordWrap = PdfWordWrapType.WordOnly,
                LineAlignment = PdfVerticalAlignment.Middle,
                Alignment = PdfTextAlignment.Left
            };
        }

        #endregion

        #region public methods
        /// <summary>
        /// Builds the whole report for one exam and returns it in a new stream. The order of the
        /// steps matters: every builder reads _currentY, and the lobe pair and the nodule pair both
        /// read the same cursor before SetCurrentY merges their column bottoms.
        /// </summary>
        public Stream Create(Echography echography)
        {
            // Stored in a field so every builder reads the same exam without it being passed
            // around.
            _echography = echography;
            // A fresh document on each call. The previous one was closed at the end of the last
            // Create.
            _pdfDocument = new PdfDocument();
            _pdfDocument.PageSettings.Size = PdfPageSize.A4;
            // Page 0 must exist before its client size is read, and before AddTitle and the lobe
            // and nodule sections, which draw on Pages[0] directly.
            _pdfDocument.Pages.Add();

            _pageClientWidth = _pdfDocument.Pages[0].Graphics.ClientSize.Width;
            _pageClientHeight = _pdfDocument.Pages[0].Graphics.ClientSize.Height;

            
            // The page splits into two columns with a 4-point gutter between them. For a client
            // width of 515, the left column ends at 255.5 and the right column begins at 261.5.
            _leftSideRightBorder = (_pageClientWidth / 2) - 2;
            _rightSideLeftBorder = (_pageClientWidth / 2) + 2;

            AddTitle();
            AddPatient();
            // Both lobe sections start at the same _currentY and are drawn side by side, without
            // pagination. Each records its page and bottom in _left or _right.
            AddRightLobe();
            AddLeftLobe();
            // Moves the cursor below whichever lobe column ends lower, so the nodule titles start
            // beneath both lobes.
            SetCurrentY();
            // Nodule grids may paginate, so the column bottoms recorded afterwards can lie on
            // later pages. The second SetCurrentY then follows the column that ends on the later
            // page.
            AddRightLobeNodules();
            AddLeftLobeNodules();
            SetCurrentY();
            // From here on, each section draws on the last page and may first add a new page
            // through CheckAvailableHeight.
            AddThyroidIstmus();
            AddThyroidVolume();
            AddIntimaThickness();
            AddTirads();
            AddAcrTirads();
            AddEuTirads();
            AddIacobScore();

            // The stream is returned as Save left it; its Position is not reset here.
            MemoryStream documentStream = new MemoryStream();
            _pdfDocument.Save(documentStream);
            // Close(true) disposes the document. The saved bytes stay in documentStream, which
            // passes to the caller.
            _pdfDocument.Close(true);

            return documentStream;
        }

        /// <summary>
        /// Appends one page holding a single image to a report that was already generated, scaling
        /// the image down if it is too large, and returns the result in a new stream. The input
        /// streams are read here but neither closed nor rewound.
        /// </summary>
        public Stream AddImage(Stream pdfStream, Stream imageStream)
        {
            //Load a PDF document
            PdfLoadedDocument loadedDocument = new PdfLoadedDocument(pdfStream);

            //Add a new empty page to the PDF document
            PdfPage page = (PdfPage)loadedDocument.Pages.Add();

            // The custom metadata key marks that an images section already exists in this report.
            // Only the first image page gets the numbered "12." title; later calls find the key
            // and draw just a top rule.
            bool hasImagesInPdf = false;

            if (loadedDocument.DocumentInformation.CustomMetadata.ContainsKey("containsImages"))
            {
                hasImagesInPdf = true;
            }
            else
            {
                // A value is written only so that the key exists; the code tests only whether the
                // key is present.
                loadedDocument.DocumentInformation.CustomMetadata["containsImages"] = "image";
            }

            float drawingY;

            if (!hasImagesInPdf)
            {
                // A local pen with the same 0.2 width as _paragraphHeaderPen.
                PdfPen paragraphHeaderPen = new PdfPen(PdfBrushes.Black, 0.2f);

                //Draw the images title on the new page of the loaded document
                PdfLayoutResult titleResult = new PdfTextElement("12." + TextResource.EchographyPdf_ImagesTitle, _paragraphHeaderFont, paragraphHeaderPen).Draw(page, new PointF(PARAGHAPH_TITLE_MARGIN, 0));

                // The image box starts below the title. drawingY is the title's mid-height, where
                // the rules and the frame sides begin.
                _currentY = titleResult.Bounds.Bottom;
                drawingY = titleResult.Bounds.Bottom - (titleResult.Bounds.Height / 2);

                DrawLine(page.Graphics, 0, drawingY, PARAGHAPH_TITLE_SHORT_LINE_WIDTH, drawingY);
                // The long rule starts 4 points past the title's right edge and runs to the right
                // edge of the page.
                DrawLine(page.Graphics, PARAGHAPH_TITLE_MARGIN + titleResult.Bounds.Width + 4, drawingY, page.Graphics.ClientSize.Width, drawingY);
            }
            else
            {
                // With no title, the frame starts at the very top of the page with a full-width
                // top rule.
                drawingY = 0;
                DrawLine(page.Graphics, 0, 0, page.Graphics.ClientSize.Width, 0);
            }
            
            // The left, right and bottom sides of the frame run from the top rule's height down to
            // the bottom of the page.
            DrawLine(page.Graphics, 0, drawingY, 0, page.Graphics.ClientSize.Height);
            DrawLine(page.Graphics, page.Graphics.ClientSize.Width, drawingY, page.Graphics.ClientSize.Width, page.Graphics.ClientSize.Height);
            DrawLine(page.Graphics, 0, page.Graphics.ClientSize.Height, page.Graphics.ClientSize.Width, page.Graphics.ClientSize.Height);

            //Get page width and height
            float pageWidth = page.Graphics.ClientSize.Width - 4;
            // The box is inset 2 points on every side inside the frame, which is why 4 is
            // subtracted from each dimension. _currentY is the title's bottom when this call drew
            // the title; otherwise it keeps the last value this instance stored.
            float pageHeight = page.Graphics.ClientSize.Height - _currentY - 4;

            //Load an image
            PdfImage image = PdfImage.FromStream(imageStream);

            // An image that already fits keeps its own size. Only larger images are scaled, and
            // only down, never up.
            float height = image.Height;
            float width = image.Width;

            //Check the width and height for resize and maintain the aspect ratio
            if (height > pageHeight || width > pageWidth)
            {
                // Scale factors are taken against the inset area, the box the image is drawn in.
                // For example, a 1200x800 image in a 511x700 box gives ratio ≈ 2.35 and ratio2 ≈
                // 1.14. Width wins, so it is drawn 511 wide and 800/2.35 ≈ 341 high.
                float ratio = image.Width / pageWidth;
                float ratio2 = image.Height / pageHeight;

                // The side that overflows more decides the scale. Dividing both dimensions by that
                // one ratio makes both sides fit and keeps the aspect ratio.
                if (ratio2 > ratio)
                {
                    height = pageHeight;
                    width = image.Width / ratio2;//resizing
                }
                else
                {
                    width = pageWidth;
                    height = image.Height / ratio;//resizing
                }
            }

            //Calculate image location
            float x = (pageWidth - width) / 2 + 2;
            // Centres the image in the box and adds the 2-point inset. With the 511x700 box and
            // the 511x341 result from the example above, x is 2 and y is 179.5 + _currentY + 2.
            float y = (pageHeight - height) / 2 + _currentY + 2;

            //Draw loaded image on the PDF page
            page.Graphics.DrawImage(image, x, y, width, height);

            MemoryStream documentStream = new MemoryStream();

            // The loaded document is saved into a new stream and then closed. The returned stream
            // is left as Save left it.
            loadedDocument.Save(documentStream);
            loadedDocument.Close(true);

            return documentStream;
        }

        #endregion

        #region helpers
        private void DrawLine(PdfGraphics graphics, float x, float y, float x2, float y2)
        {
            PdfPen pen = new PdfPen(PdfBrushes.Black, 0.5f);
            PdfLine line = new PdfLine(x, y, x2, y2);
            line.Pen = pen;
            line.Draw(graphics);
        }

        /// <summary>
        /// Formats a value cell: hidden borders, the shared wrapping format and the regular font.
        /// </summary>
        private void ApplyPdfGridCellFormat(PdfGridCell gridCell)
        {
            gridCell.Style.Borders = _noBorderCellStyle;
            gridCell.StringFormat = _rowStringFormat;
            gridCell.Style.Font = _normalFont;
        }

        /// <summary>
        /// Formats a label cell: the same as ApplyPdfGridCellFormat, but with the bold font.
        /// </summary>
        private void ApplyPdfGridCellFormatBold(PdfGridCell gridCell)
        {
            gridCell.Style.Borders = _noBorderCellStyle;
            gridCell.StringFormat = _rowStringFormat;
            gridCell.Style.Font = _boldFont;
        }

        #endregion

        #region fonts
        /// <summary>
        /// Set by InitializeFonts. AddImage draws its title with _paragraphHeaderFont, which the
        /// constructor always sets.
        /// </summary>
        PdfTrueTypeFont _paragraphHeaderFont;
        PdfTrueTypeFont _normalFont;
        PdfTrueTypeFont _boldFont;
        PdfPen _paragraphHeaderPen;

        #endregion

        #region static grid styles
        /// <summary>
        /// Set by InitializeGridStyles. The same two instances are assigned to many cells across
        /// all grids.
        /// </summary>
        PdfBorders _noBorderCellStyle;
        PdfStringFormat _rowStringFormat;
        #endregion

        #region content
        /// <summary>
        /// The embedded font stream behind all three fonts.
        /// </summary>
        private Stream _fontStream;
        /// <summary>
        /// Client size of page 0, read in Create. It serves as the size of every page, because all
        /// pages share the document's A4 setting.
        /// </summary>
        private float _pageClientWidth;
        private float _pageClientHeight;
        /// <summary>
        /// Right edge of the left column and left edge of the right column, both set in Create.
        /// </summary>
        private float _leftSideRightBorder;
        private float _rightSideLeftBorder;
        /// <summary>
        /// Vertical cursor on the current last page, marking where the next section title is drawn.
        /// Builders set it to their bottom plus ROW_SPACING, and CheckAvailableHeight resets it to
        /// 0 when it adds a page.
        /// </summary>
        private float _currentY = 0;

        /// <summary>
        /// Item1 is a page index and Item2 the y of the bottom of the left column's last grid;
        /// _right holds the same for the right column. SetCurrentY compares the two to place
        /// whatever follows both columns.
        /// </summary>
        private Tuple<int, float> _left = new Tuple<int, float>(0, 0);
        private Tuple<int, float> _right = new Tuple<int, float>(0, 0);

        private Echography _echography;
        private PdfDocument _pdfDocument;


        #endregion

        #region build PDF content
        /// <summary>
        /// Draws the fixed heading in 12-point Helvetica, centred across the full client width at
        /// the top of page 0, then moves the cursor just below it.
        /// </summary>
        private void AddTitle()
        {
            PdfPage page = _pdfDocument.Pages[0];
            string text = "Thyroid Ultrasound Exam";

            PdfLayoutResult result =
                new PdfTextElement(
                    text,
                    new PdfStandardFont(PdfFontFamily.Helvetica, 12),
                    new PdfPen(PdfBrushes.Black, 0.6f),
                    PdfBrushes.Black,
                    new PdfStringFormat { Alignment = PdfTextAlignment.Center })
                .Draw(
                    page,
                    new RectangleF(
                        0,
                        0, //start drawing from the top of the page
                        _pageClientWidth,
                        _pageClientHeight));

            _currentY = result.Bounds.Bottom + ROW_SPACING;
        }

        /// <summary>
        /// Four rows of label and value pairs across six columns. Columns 0, 2 and 4 hold bold
        /// labels, and columns 1, 3 and 5 hold the values.
        /// </summary>
        private PdfGrid CreatePatientGrid()
        {
            PdfGrid grid = CreateGrid();

            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();

            // Column 1 is the only column left without a fixed width. The other five take 360
            // points in all.
            grid.Columns.Add(6);
            grid.Columns[0].Width = 90;
            grid.Columns[5].Width = 50;
            grid.Columns[4].Width = 60;
            grid.Columns[3].Width = 100;
            grid.Columns[2].Width = 60;

            ApplyPdfGridCellFormatBold(grid.Rows[0].Cells[0]);
            grid.Rows[0].Cells[0].Value = TextResource.LastName;
            ApplyPdfGridCellFormat(grid.Rows[0].Cells[1]);
            grid.Rows[0].Cells[1].Value = _echography.Patient.LastName;

            ApplyPdfGridCellFormatBold(grid.Rows[0].Cells[2]);
            grid.Rows[0].Cells[2].Value = TextResource.PhoneNumber;
            ApplyPdfGridCellFormat(grid.Rows[0].Cells[3]);
            grid.Rows[0].Cells[3].Value = _echography.Patient.PhoneNumber;

            ApplyPdfGridCellFormatBold(grid.Rows[0].Cells[4]);
            grid.Rows[0].Cells[4].Value = TextResource.Gender;
            ApplyPdfGridCellFormat(grid.Rows[0].Cells[5]);
            // A Sex value of 0 (a man, as the patient form stores it) prints "M". Any other value
            // prints "F".
            grid.Rows[0].Cells[5].Value = _echography.Patient.Sex == 0 ? "M" : "F";

            ApplyPdfGridCellFormatBold(grid.Rows[1].Cells[0]);
            grid.Rows[1].Cells[0].Value = TextResource.FirstName;
            ApplyPdfGridCellFormat(grid.Rows[1].Cells[1]);
            grid.Rows[1].Cells[1].Value = _echography.Patient.FirstName;

            ApplyPdfGridCellFormatBold(grid.Rows[1].Cells[2]);
            grid.Rows[1].Cells[2].Value = TextResource.BirthDate;
            ApplyPdfGridCellFormat(grid.Rows[1].Cells[3]);
            // Dates print as day, month and four-digit year separated by dots.
            grid.Rows[1].Cells[3].Value = _echography.Patient.BirthDate.ToString("dd.MM.yyyy");

            ApplyPdfGridCellFormatBold(grid.Rows[1].Cells[4]);
            grid.Rows[1].Cells[4].Value = TextResource.Weigth_kg;
            ApplyPdfGridCellFormat(grid.Rows[1].Cells[5]);
            // Weight, height and IMC are converted with ToString and no format string.
            grid.Rows[1].Cells[5].Value = _echography.Weight.ToString();


            ApplyPdfGridCellFormatBold(grid.Rows[2].Cells[0]);
            grid.Rows[2].Cells[0].Value = TextResource.EchoPersonalData_MedicalHistory;
            ApplyPdfGridCellFormat(grid.Rows[2].Cells[1]);
            grid.Rows[2].Cells[1].Value = _echography.PersonalPatologicHistoryText;

            ApplyPdfGridCellFormatBold(grid.Rows[2].Cells[2]);
            grid.Rows[2].Cells[2].Value = TextResource.Date;
            ApplyPdfGridCellFormat(grid.Rows[2].Cells[3]);
            grid.Rows[2].Cells[3].Value = _echography.EchographyDate.ToString("dd.MM.yyyy");

            ApplyPdfGridCellFormatBold(grid.Rows[2].Cells[4]);
            grid.Rows[2].Cells[4].Value = TextResource.Height_cm;
            ApplyPdfGridCellFormat(grid.Rows[2].Cells[5]);
            grid.Rows[2].Cells[5].Value = _echography.Height.ToString();

            // The last row leaves columns 2 and 3 empty.
            ApplyPdfGridCellFormatBold(grid.Rows[3].Cells[0]);
            grid.Rows[3].Cells[0].Value = TextResource.EchoPersonalData_ClinicalExam;
            ApplyPdfGridCellFormat(grid.Rows[3].Cells[1]);
            grid.Rows[3].Cells[1].Value = _echography.ClinicalExamText;

            ApplyPdfGridCellFormatBold(grid.Rows[3].Cells[4]);
            grid.Rows[3].Cells[4].Value = TextResource.Imc;
            ApplyPdfGridCellFormat(grid.Rows[3].Cells[5]);
            grid.Rows[3].Cells[5].Value = _echography.Imc.ToString();

            return grid;
        }

        /// <summary>
        /// A full-width section: the title, then the grid drawn from the title's bottom at the page
        /// width, then the frame. Sections 5 to 11 repeat this pattern. At this point in Create the
        /// last page is page 0.
        /// </summary>
        private void AddPatient()
        {
            PdfPage page = _pdfDocument.Pages[_pdfDocument.Pages.Count - 1];

            PdfLayoutResult titleResult = DrawParagraphTitle(page, TextResource.PatientInformations);
            PdfGridLayoutResult gridResult = CreatePatientGrid().Draw(page, new PointF(0, titleResult.Bounds.Bottom));

            DrawParagraphBottom(page, titleResult, gridResult);

            _currentY = gridResult.Bounds.Bottom + ROW_SPACING;
        }

        /// <summary>
        /// Draws section 1 in the left column of page 0 at the current cursor, with no pagination,
        /// and frames it with lines drawn by hand.
        /// </summary>
        private void AddRightLobe()
        {
            PdfPage page = _pdfDocument.Pages[0];
            PdfLayoutResult startResult = new PdfTextElement("1. " + TextResource.EchoRightThyroidLobe_Title, _paragraphHeaderFont, _paragraphHeaderPen).Draw(page, new PointF(PARAGHAPH_TITLE_MARGIN, _currentY));

            // Mid-height of the title. Both title rules and the frame sides start here, so the
            // frame meets the title at its middle.
            float startY = startResult.Bounds.Bottom - (startResult.Bounds.Height / 2);

            DrawLine(page.Graphics, 0, startY, PARAGHAPH_TITLE_SHORT_LINE_WIDTH, startY);
            // This rule stops at the left column's right edge instead of the page edge.
            DrawLine(page.Graphics, PARAGHAPH_TITLE_MARGIN + startResult.Bounds.Width + 4, startY, _leftSideRightBorder, startY);

            float y = startResult.Bounds.Bottom;

            PdfGrid grid = CreateGrid();

            // Seven rows in three columns. Rows with a single value span columns 1 and 2, while
            // the Dimensions and Doppler labels span three rows and two rows, with their
            // sub-labels in column 1.
            grid.Columns.Add(3);

            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();

            ApplyPdfGridCellFormatBold(grid.Rows[0].Cells[0]);
            grid.Rows[0].Cells[0].Value = TextResource.EchoThyroidLobe_Density;
            ApplyPdfGridCellFormat(grid.Rows[0].Cells[1]);
            grid.Rows[0].Cells[1].ColumnSpan = 2;
            grid.Rows[0].Cells[1].Value = _echography.RightEchoDensity?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[1].Cells[0]);
            grid.Rows[1].Cells[0].Value = TextResource.EchoThyroidLobe_Structure;
            ApplyPdfGridCellFormat(grid.Rows[1].Cells[1]);
            grid.Rows[1].Cells[1].ColumnSpan = 2;
            grid.Rows[1].Cells[1].Value = _echography.RightEchoStructure?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[2].Cells[0]);
            grid.Rows[2].Cells[0].Value = TextResource.EchoThyroidLobe_Dimensions;
            // RowSpan 3 covers rows 2 to 4, so rows 3 and 4 leave column 0 unset.
            grid.Rows[2].Cells[0].RowSpan = 3;
            ApplyPdfGridCellFormatBold(grid.Rows[2].Cells[1]);
            grid.Rows[2].Cells[1].Value = TextResource.Length_cm;
            ApplyPdfGridCellFormat(grid.Rows[2].Cells[2]);
            grid.Rows[2].Cells[2].Value = _echography.RightLobeLength.ToString();

            ApplyPdfGridCellFormatBold(grid.Rows[3].Cells[1]);
            grid.Rows[3].Cells[1].Value = TextResource.Width_cm;
            ApplyPdfGridCellFormat(grid.Rows[3].Cells[2]);
            grid.Rows[3].Cells[2].Value = _echography.RightLobeWidth.ToString();

            ApplyPdfGridCellFormatBold(grid.Rows[4].Cells[1]);
            grid.Rows[4].Cells[1].Value = TextResource.Thickness_cm;
            ApplyPdfGridCellFormat(grid.Rows[4].Cells[2]);
            grid.Rows[4].Cells[2].Value = _echography.RightThickness.ToString();

            ApplyPdfGridCellFormatBold(grid.Rows[5].Cells[0]);
            grid.Rows[5].Cells[0].Value = TextResource.EchoThyroidLobe_DopplerInformations;
            grid.Rows[5].Cells[0].RowSpan = 2;
            ApplyPdfGridCellFormatBold(grid.Rows[5].Cells[1]);
            grid.Rows[5].Cells[1].Value = TextResource.EchoThyroidLobe_DopplerColorTitle;
            ApplyPdfGridCellFormat(grid.Rows[5].Cells[2]);
            grid.Rows[5].Cells[2].Value = _echography.RightEchoDopplerColor?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[6].Cells[1]);
            grid.Rows[6].Cells[1].Value = TextResource.EchoThyroidLobe_PowerDopplerTitle;
            ApplyPdfGridCellFormat(grid.Rows[6].Cells[2]);
            grid.Rows[6].Cells[2].Value = _echography.RightEchoPowerDoppler?.Name;

            // Drawn at the left column's width. The result's bottom closes the frame and is
            // recorded for SetCurrentY.
            PdfGridLayoutResult drawResult = grid.Draw(page, 0, y, _leftSideRightBorder);

            DrawLine(page.Graphics, 0, startY, 0, drawResult.Bounds.Bottom);
            DrawLine(page.Graphics, _leftSideRightBorder, startY, _leftSideRightBorder, drawResult.Bounds.Bottom);
            DrawLine(page.Graphics, 0, drawResult.Bounds.Bottom, _leftSideRightBorder, drawResult.Bounds.Bottom);

            // Page 0 and the grid's bottom. SetCurrentY compares this with _right once AddLeftLobe
            // has run.
            _left = new Tuple<int, float>(0, drawResult.Bounds.Bottom);
        }
        /// <summary>
        /// Mirrors AddRightLobe for section 2 in the right column. Every x is shifted by
        /// _rightSideLeftBorder, and the right edge is the page's client width.
        /// </summary>
        private void AddLeftLobe()
        {
            PdfPage page = _pdfDocument.Pages[0];
            PdfLayoutResult startResult = new PdfTextElement("2. " + TextResource.EchoLeftThyroidLobe_Title, _paragraphHeaderFont, _paragraphHeaderPen).Draw(page, new PointF(_rightSideLeftBorder + PARAGHAPH_TITLE_MARGIN, _currentY));

            float startY = startResult.Bounds.Bottom - (startResult.Bounds.Height / 2);

            DrawLine(page.Graphics, _rightSideLeftBorder, startY, _rightSideLeftBorder + PARAGHAPH_TITLE_SHORT_LINE_WIDTH, startY);
            DrawLine(page.Graphics, _rightSideLeftBorder + PARAGHAPH_TITLE_MARGIN + startResult.Bounds.Width + 4, startY, _pageClientWidth, startY);

            float y = startResult.Bounds.Bottom;
            PdfGrid grid = CreateGrid();

            grid.Columns.Add(3);

            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();

            ApplyPdfGridCellFormatBold(grid.Rows[0].Cells[0]);
            grid.Rows[0].Cells[0].Value = TextResource.EchoThyroidLobe_Density;
            ApplyPdfGridCellFormat(grid.Rows[0].Cells[1]);
            grid.Rows[0].Cells[1].ColumnSpan = 2;
            grid.Rows[0].Cells[1].Value = _echography.LeftEchoDensity?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[1].Cells[0]);
            grid.Rows[1].Cells[0].Value = TextResource.EchoThyroidLobe_Structure;
            ApplyPdfGridCellFormat(grid.Rows[1].Cells[1]);
            grid.Rows[1].Cells[1].ColumnSpan = 2;
            grid.Rows[1].Cells[1].Value = _echography.LeftEchoStructure?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[2].Cells[0]);
            grid.Rows[2].Cells[0].Value = TextResource.EchoThyroidLobe_Dimensions;
            grid.Rows[2].Cells[0].RowSpan = 3;
            ApplyPdfGridCellFormatBold(grid.Rows[2].Cells[1]);
            grid.Rows[2].Cells[1].Value = TextResource.Length_cm;
            ApplyPdfGridCellFormat(grid.Rows[2].Cells[2]);
            grid.Rows[2].Cells[2].Value = _echography.LeftLobeLength.ToString();

            ApplyPdfGridCellFormatBold(grid.Rows[3].Cells[1]);
            grid.Rows[3].Cells[1].Value = TextResource.Width_cm;
            ApplyPdfGridCellFormat(grid.Rows[3].Cells[2]);
            grid.Rows[3].Cells[2].Value = _echography.LeftLobeWidth.ToString();

            ApplyPdfGridCellFormatBold(grid.Rows[4].Cells[1]);
            grid.Rows[4].Cells[1].Value = TextResource.Thickness_cm;
            ApplyPdfGridCellFormat(grid.Rows[4].Cells[2]);
            grid.Rows[4].Cells[2].Value = _echography.LeftThickness.ToString();

            ApplyPdfGridCellFormatBold(grid.Rows[5].Cells[0]);
            grid.Rows[5].Cells[0].Value = TextResource.EchoThyroidLobe_DopplerInformations;
            grid.Rows[5].Cells[0].RowSpan = 2;
            ApplyPdfGridCellFormatBold(grid.Rows[5].Cells[1]);
            grid.Rows[5].Cells[1].Value = TextResource.EchoThyroidLobe_DopplerColorTitle;
            ApplyPdfGridCellFormat(grid.Rows[5].Cells[2]);
            grid.Rows[5].Cells[2].Value = _echography.LeftEchoDopplerColor?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[6].Cells[1]);
            grid.Rows[6].Cells[1].Value = TextResource.EchoThyroidLobe_PowerDopplerTitle;
            ApplyPdfGridCellFormat(grid.Rows[6].Cells[2]);
            grid.Rows[6].Cells[2].Value = _echography.LeftEchoPowerDoppler?.Name;

            // A width of (client width / 2) - 2, drawn from x = client width / 2 + 2, ends exactly
            // at the client width. For a width of 515, the grid runs from 261.5 to 515.
            PdfGridLayoutResult drawResult = grid.Draw(page, _rightSideLeftBorder, y, (_pageClientWidth / 2) - 2);

            DrawLine(page.Graphics, _rightSideLeftBorder, startY, _rightSideLeftBorder, drawResult.Bounds.Bottom);
            DrawLine(page.Graphics, _pageClientWidth, startY, _pageClientWidth, drawResult.Bounds.Bottom);
            DrawLine(page.Graphics, _rightSideLeftBorder, drawResult.Bounds.Bottom, _pageClientWidth, drawResult.Bounds.Bottom);

            _right = new Tuple<int, float>(0, drawResult.Bounds.Bottom);
        }

        /// <summary>
        /// Builds one nodule's grid of 21 rows in three columns: a topography row with its picture,
        /// then lesion types, dimensions, elastography, shape and adenopathy fields. It only builds
        /// the grid; the callers draw it and frame it.
        /// </summary>
        private PdfGrid CreateNoduleGrid(EchographyNodule nodule)
        {
            PdfGrid grid = CreateGrid();

            grid.Columns.Add(3);

            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();

            ApplyPdfGridCellFormatBold(grid.Rows[0].Cells[0]);
            grid.Rows[0].Cells[0].Value = nodule.Topography?.Name;

            var topographyConverter = new TopographyToStringConverter();
            // The converter maps the topography to an asset file name, which is appended to the
            // resource prefix below. No topography gives no file name, and then no picture: the
            // cell stays empty, as on the exam page.
            object imageFileName = topographyConverter.Convert(nodule.Topography, typeof(string), null, null);

            PdfBitmap noduleTopographyImage = imageFileName == null ? null : new PdfBitmap(IntrospectionExtensions
                .GetTypeInfo(typeof(App))
                .Assembly
                .GetManifestResourceStream($"garbeRex.Thyroid.Assets.{imageFileName}"));

            // The first row is 50 points high, which holds the 40x40 picture plus its 4-point top
            // padding.
            grid.Rows[0].Height = 50;

            // The picture is set as the background image of a single 40x40 cell in a nested grid,
            // and that grid becomes the cell's value, which keeps the picture to that cell.
            PdfGrid noduleVisual = new PdfGrid();
            noduleVisual.Rows.Add();

            noduleVisual.Rows[0].Height = 40;

            noduleVisual.Columns.Add(1);
            noduleVisual.Columns[0].Width = 40;

            noduleVisual.Rows[0].Cells[0].Style.Borders = _noBorderCellStyle;
            noduleVisual.Rows[0].Cells[0].Style.BackgroundImage = noduleTopographyImage;
            grid.Rows[0].Cells[1].Value = noduleVisual;
            // PdfPaddings takes left, right, top and bottom, so the picture sits 20 points in from
            // the left and 4 down in a cell spanning columns 1 and 2. This cell is not passed
            // through ApplyPdfGridCellFormat, so its borders follow the grid's built-in style.
            grid.Rows[0].Cells[1].Style.CellPadding = new PdfPaddings(20, 0, 4, 0);
            grid.Rows[0].Cells[1].ColumnSpan = 2;

            ApplyPdfGridCellFormatBold(grid.Rows[1].Cells[0]);
            grid.Rows[1].Cells[0].Value = TextResource.PathologicalLesions;
            // The three lesion types share one label that spans rows 1 to 3.
            grid.Rows[1].Cells[0].RowSpan = 3;
            ApplyPdfGridCellFormatBold(grid.Rows[1].Cells[1]);
            grid.Rows[1].Cells[1].Value = TextResource.EchoFpl_NoduleSolidHomogeneousTitle;
            ApplyPdfGridCellFormat(grid.Rows[1].Cells[2]);
            grid.Rows[1].Cells[2].Value = nodule.NoduleSolidOmogen?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[2].Cells[1]);
            grid.Rows[2].Cells[1].Value = TextResource.EchoFpl_NoduleSolidInhomogeneousTitle;
            ApplyPdfGridCellFormat(grid.Rows[2].Cells[2]);
            grid.Rows[2].Cells[2].Value = nodule.NoduleSolidNeomogen?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[3].Cells[1]);
            grid.Rows[3].Cells[1].Value = TextResource.EchoFpl_NoduleTransonicTitle;
            ApplyPdfGridCellFormat(grid.Rows[3].Cells[2]);
            grid.Rows[3].Cells[2].Value = nodule.NoduleTransonic?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[4].Cells[0]);
            grid.Rows[4].Cells[0].Value = TextResource.EchoFpl_Dimensions;
            // The Dimensions label spans rows 4 to 7: width, height, craniocaudal diameter and
            // volume.
            grid.Rows[4].Cells[0].RowSpan = 4;
            ApplyPdfGridCellFormatBold(grid.Rows[4].Cells[1]);
            grid.Rows[4].Cells[1].Value = TextResource.Width_cm;
            ApplyPdfGridCellFormat(grid.Rows[4].Cells[2]);
            grid.Rows[4].Cells[2].Value = nodule.NoduleWidth.ToString();

            ApplyPdfGridCellFormatBold(grid.Rows[5].Cells[1]);
            grid.Rows[5].Cells[1].Value = TextResource.Height_cm;
            ApplyPdfGridCellFormat(grid.Rows[5].Cells[2]);
            grid.Rows[5].Cells[2].Value = nodule.NoduleHeight.ToString();

            ApplyPdfGridCellFormatBold(grid.Rows[6].Cells[1]);
            grid.Rows[6].Cells[1].Value = TextResource.EchoFpl_CraniocaudalDiameter;
            ApplyPdfGridCellFormat(grid.Rows[6].Cells[2]);
            grid.Rows[6].Cells[2].Value = nodule.NoduleCraniocaudalDiameter.ToString();

            ApplyPdfGridCellFormatBold(grid.Rows[7].Cells[1]);
            grid.Rows[7].Cells[1].Value = TextResource.Volume_cm3;
            ApplyPdfGridCellFormat(grid.Rows[7].Cells[2]);
            grid.Rows[7].Cells[2].Value = nodule.NoduleVolume.ToString();

            // From row 8 to row 20, each row is a bold label in column 0 and a value spanning
            // columns 1 and 2.
            ApplyPdfGridCellFormatBold(grid.Rows[8].Cells[0]);
            grid.Rows[8].Cells[0].Value = TextResource.StrainRatio_Rago;
            ApplyPdfGridCellFormat(grid.Rows[8].Cells[1]);
            grid.Rows[8].Cells[1].ColumnSpan = 2;
            grid.Rows[8].Cells[1].Value = nodule.RealTimeElastography?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[9].Cells[0]);
            grid.Rows[9].Cells[0].Value = TextResource.StrainRatio;
            ApplyPdfGridCellFormat(grid.Rows[9].Cells[1]);
            grid.Rows[9].Cells[1].ColumnSpan = 2;
            // StrainRatio is converted with ToString and no format string.
            grid.Rows[9].Cells[1].Value = nodule.StrainRatio.ToString();

            ApplyPdfGridCellFormatBold(grid.Rows[10].Cells[0]);
            grid.Rows[10].Cells[0].Value = TextResource.EchoFpl_PeripheralContourTitle;
            ApplyPdfGridCellFormat(grid.Rows[10].Cells[1]);
            grid.Rows[10].Cells[1].ColumnSpan = 2;
            grid.Rows[10].Cells[1].Value = nodule.PeripheralContour?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[11].Cells[0]);
            grid.Rows[11].Cells[0].Value = TextResource.EchoFpl_NoduleFormTitle;
            ApplyPdfGridCellFormat(grid.Rows[11].Cells[1]);
            grid.Rows[11].Cells[1].ColumnSpan = 2;
            grid.Rows[11].Cells[1].Value = nodule.NoduleForm?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[12].Cells[0]);
            grid.Rows[12].Cells[0].Value = TextResource.EchoFpl_PosteriorFeatureTitle;
            ApplyPdfGridCellFormat(grid.Rows[12].Cells[1]);
            grid.Rows[12].Cells[1].ColumnSpan = 2;
            grid.Rows[12].Cells[1].Value = nodule.PosteriorFeature?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[13].Cells[0]);
            grid.Rows[13].Cells[0].Value = TextResource.EchoFpl_DopplerVascularizationTitle;
            ApplyPdfGridCellFormat(grid.Rows[13].Cells[1]);
            grid.Rows[13].Cells[1].ColumnSpan = 2;
            grid.Rows[13].Cells[1].Value = nodule.DopplerVascularizationNodule?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[14].Cells[0]);
            grid.Rows[14].Cells[0].Value = TextResource.EchoFpl_NoduleMicrocalicificationsTitle;
            ApplyPdfGridCellFormat(grid.Rows[14].Cells[1]);
            grid.Rows[14].Cells[1].ColumnSpan = 2;
            grid.Rows[14].Cells[1].Value = nodule.NoduleMicrocalicifications?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[15].Cells[0]);
            grid.Rows[15].Cells[0].Value = TextResource.EchoFpl_TumorArchitecturalDisorganizationTitle;
            ApplyPdfGridCellFormat(grid.Rows[15].Cells[1]);
            grid.Rows[15].Cells[1].ColumnSpan = 2;
            grid.Rows[15].Cells[1].Value = nodule.ArhitectonicDisorganizationTumor?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[16].Cells[0]);
            grid.Rows[16].Cells[0].Value = TextResource.EchoFpl_LocoregionalAdenopathyTitle;
            ApplyPdfGridCellFormat(grid.Rows[16].Cells[1]);
            grid.Rows[16].Cells[1].ColumnSpan = 2;
            grid.Rows[16].Cells[1].Value = nodule.LocoregionalAdenopathy?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[17].Cells[0]);
            grid.Rows[17].Cells[0].Value = TextResource.EchoFpl_NoduleLocalizationTitle;
            ApplyPdfGridCellFormat(grid.Rows[17].Cells[1]);
            grid.Rows[17].Cells[1].ColumnSpan = 2;
            grid.Rows[17].Cells[1].Value = nodule.NoduleLocalization?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[18].Cells[0]);
            grid.Rows[18].Cells[0].Value = TextResource.EchoFpl_AdenopathyEcostructureTitle;
            ApplyPdfGridCellFormat(grid.Rows[18].Cells[1]);
            grid.Rows[18].Cells[1].ColumnSpan = 2;
            grid.Rows[18].Cells[1].Value = nodule.AdenopathyEcoStructure?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[19].Cells[0]);
            grid.Rows[19].Cells[0].Value = TextResource.EchoFpl_AdenopathyCountourTitle;
            ApplyPdfGridCellFormat(grid.Rows[19].Cells[1]);
            grid.Rows[19].Cells[1].ColumnSpan = 2;
            grid.Rows[19].Cells[1].Value = nodule.AdenopathyCountour?.Name;

            ApplyPdfGridCellFormatBold(grid.Rows[20].Cells[0]);
            grid.Rows[20].Cells[0].Value = TextResource.EchoFpl_AdenopathyVascularizationTitle;
            ApplyPdfGridCellFormat(grid.Rows[20].Cells[1]);
            grid.Rows[20].Cells[1].ColumnSpan = 2;
            grid.Rows[20].Cells[1].Value = nodule.AdenopathyVascularization?.Name;


            return grid;
        }

        /// <summary>
        /// Draws every nodule with NoduleSide Right in the left column, one grid after another, letting
        /// grids run onto new pages. Frame pieces are collected first and drawn after all grids,
        /// because a grid can add pages and the frames refer to page indices.
        /// </summary>
        private void AddRightLobeNodules()
        {
            PdfPage page = _pdfDocument.Pages[0];
            // Section 3's title goes on page 0 at the cursor, in the left column, level with
            // section 4's title.
            PdfLayoutResult startResult = new PdfTextElement("3. " + TextResource.EchographyPage_RightLobeNodules, _paragraphHeaderFont, _paragraphHeaderPen).Draw(page, new PointF(PARAGHAPH_TITLE_MARGIN, _currentY));

            float startY = startResult.Bounds.Bottom - (startResult.Bounds.Height / 2);

            DrawLine(page.Graphics, 0, startY, PARAGHAPH_TITLE_SHORT_LINE_WIDTH, startY);
            DrawLine(page.Graphics, PARAGHAPH_TITLE_MARGIN + startResult.Bounds.Width + 4, startY, _leftSideRightBorder, startY);
            
            // Short side stubs run from the title rule down to the title's bottom. The first
            // grid's frame part continues below them.
            DrawLine(page.Graphics, 0, startY, 0, startResult.Bounds.Bottom);
            DrawLine(page.Graphics, _leftSideRightBorder, startY, _leftSideRightBorder, startResult.Bounds.Bottom);

            float y = startResult.Bounds.Bottom;
            
            // With no nodules on this side, only the title and its stubs are drawn, and _left
            // holds the title's bottom.
            _left = new Tuple<int, float>(0, y);
            // Nodules of the right lobe fill the left column, the same column as section 1.
            IEnumerable<EchographyNodule> nodules = _echography.Nodules.Where(n => n.NoduleSide == (int)Models.NoduleSide.Right);



            // All grids are built before any of them is drawn.
            List<PdfGrid> grids = new List<PdfGrid>();

            foreach (var nodule in nodules)
            {
                PdfGrid grid = CreateNoduleGrid(nodule);
                grids.Add(grid);

            }

            // Paginate lets a grid that reaches the bottom of the page continue on the next page.
            // Because page then follows drawResult.Page, the next grid starts where the last one
            // ended.
            PdfGridLayoutFormat format = new PdfGridLayoutFormat
            {
                Layout = PdfLayoutType.Paginate,
                Break = PdfLayoutBreakType.FitElement
            };

            List<BaseBorderedGridPart> borders = new List<BaseBorderedGridPart>();

            foreach (var grid in grids)
            {
                // Drawn at x 0 and the running y, at the left column's width.
                PdfGridLayoutResult drawResult = grid.Draw(page, 0, y, _leftSideRightBorder, format);

                page = drawResult.Page;

                // The picture has already been drawn, so it is removed from the grid here. The two
                // measuring draws below draw the same grid on scratch pages without the bitmap,
                // and what is already on the report page is unchanged.
                grid.Rows[0].Cells[1].Style.BackgroundImage = null;
                (grid.Rows[0].Cells[1].Value as PdfGrid).Rows[0].Cells[0].Style.BackgroundImage = null;

                // Index of the page where the grid ended. Frame parts refer to pages by this
                // index.
                int pageIndex = _pdfDocument.Pages.IndexOf(page);

                // Height of the whole grid, drawn unbroken from the top of a page at the same
                // width.
                float gridHeight = GetGridHeight(grid, _leftSideRightBorder);

                // Tests whether the grid, starting at y, runs past the bottom of the page. For y =
                // 600, a grid 250 high and a client height of 800, 850 exceeds 800, so the grid is
                // treated as split.
                if (y + gridHeight > _pageClientHeight)
                {
                    // Repeats the paginated draw from the same y on a scratch document. Its height
                    // is taken as the part on the following page, and the rest as the part left on
                    // the earlier page: a grid 250 high with 60 on the new page leaves 190 on the
                    // earlier one.
                    float heightOnNewPage = GetGridHeightOnNewPage(grid, y, _leftSideRightBorder);
                    float remainingHeightOnLastPage = gridHeight - heightOnNewPage;

                    // Nothing left on the earlier page means the grid is treated as lying wholly
                    // on the new page, with its frame starting at the top of that page.
                    if (remainingHeightOnLastPage <= 0)
                    {
                        FullBorderedGridPart fullBorder = new FullBorderedGridPart
                        {
                            Left = 0,
                            Top = 0,
                            Height = gridHeight,
                            Right = _leftSideRightBorder,
                            Page = pageIndex
                        };
                        borders.Add(fullBorder);
                    }
                    else
                    {
                        // The first piece runs from y down on the previous page index; the second
                        // runs from the top of the page where the grid ended.
                        TopBorderedGridPart topBorder = new TopBorderedGridPart
                        {
                            Left = 0,
                            Top = y,
                            Height = remainingHeightOnLastPage,
                            Right = _leftSideRightBorder,
                            Page = pageIndex - 1
                        };
                        borders.Add(topBorder);

                        BottomBorderedGridPart bottomBorder = new BottomBorderedGridPart
                        {
                            Left = 0,
                            Top = 0,
                            Height = heightOnNewPage,
                            Right = _leftSideRightBorder,
                            Page = pageIndex
                        };
                        borders.Add(bottomBorder);
                    }
                }
                else
                {
                    // No frame part yet means this is the first grid, directly under the title
                    // whose stubs already began the frame. Later grids on the same page get a
                    // FullBorderedGridPart instead.
                    if (borders.Count == 0)
                    {
                        BottomBorderedGridPart bottomBorder = new BottomBorderedGridPart
                        {
                            Left = 0,
                            Top = y,
                            Height = gridHeight,
                            Right = _leftSideRightBorder,
                            Page = pageIndex
                        };
                        borders.Add(bottomBorder);
                    }
                    else
                    {
                        FullBorderedGridPart fullBorder = new FullBorderedGridPart
                        {
                            Left = 0,
                            Top = y,
                            Height = gridHeight,
                            Right = _leftSideRightBorder,
                            Page = pageIndex
                        };
                        borders.Add(fullBorder);
                    }
                }
                // The next grid starts 20 points below this one's bottom, on drawResult.Page.
                y = drawResult.Bounds.Bottom + 20;
                // Keeps the last grid's page and bottom for SetCurrentY. It is overwritten on each
                // pass, so only the final grid counts.
                _left = new Tuple<int, float>(pageIndex, drawResult.Bounds.Bottom);
            }

            // Frame parts are drawn only after every grid is placed, each one against the document
            // through its page index.
            foreach (var border in borders)
            {
                border.Draw(_pdfDocument);
            }
        }

        /// <summary>
        /// Same layout as AddRightLobeNodules, for nodules with NoduleSide Left in the right column,
        /// recording into _right.
        /// </summary>
        private void AddLeftLobeNodules()
        {
            PdfPage page = _pdfDocument.Pages[0];
            // Section 4's title also goes on page 0 at the same cursor as section 3, whatever
            // pages section 3 reached.
            PdfLayoutResult startResult = new PdfTextElement("4. " + TextResource.EchographyPage_LeftLobeNodules, _paragraphHeaderFont, _paragraphHeaderPen).Draw(page, new PointF(_rightSideLeftBorder + PARAGHAPH_TITLE_MARGIN, _currentY));

            float startY = startResult.Bounds.Bottom - (startResult.Bounds.Height / 2);

            DrawLine(page.Graphics, _rightSideLeftBorder, startY, _rightSideLeftBorder + PARAGHAPH_TITLE_SHORT_LINE_WIDTH, startY);
            DrawLine(page.Graphics, _rightSideLeftBorder + PARAGHAPH_TITLE_MARGIN + startResult.Bounds.Width + 4, startY, _pageClientWidth, startY);

            DrawLine(page.Graphics, _rightSideLeftBorder, startY, _rightSideLeftBorder, startResult.Bounds.Bottom);
            DrawLine(page.Graphics, _pageClientWidth, startY, _pageClientWidth, startResult.Bounds.Bottom);

            float y = startResult.Bounds.Bottom;
            // When the lobe has no nodules, this stays as the column bottom: the title's bottom on
            // page 0.
            _right = new Tuple<int, float>(0, y);

            // Nodules of the left lobe fill the right column, the same column as section 2.
            IEnumerable<EchographyNodule> nodules = _echography.Nodules.Where(n => n.NoduleSide == (int)Models.NoduleSide.Left);

            List<PdfGrid> grids = new List<PdfGrid>();

            foreach (var nodule in nodules)
            {
                PdfGrid grid = CreateNoduleGrid(nodule);
                grids.Add(grid);
            }

            PdfGridLayoutFormat format = new PdfGridLayoutFormat
            {
                Layout = PdfLayoutType.Paginate,
                Break = PdfLayoutBreakType.FitElement
            };

            List<BaseBorderedGridPart> borders = new List<BaseBorderedGridPart>();

            foreach (var grid in grids)
            {
                // The x and width place the grid in the right column. The same width goes to both
                // measurements below, so text wraps there as it does here.
                PdfGridLayoutResult drawResult = grid.Draw(page, _rightSideLeftBorder, y, _pageClientWidth - _rightSideLeftBorder, format);

                page = drawResult.Page;

                grid.Rows[0].Cells[1].Style.BackgroundImage = null;
                (grid.Rows[0].Cells[1].Value as PdfGrid).Rows[0].Cells[0].Style.BackgroundImage = null;

                int pageIndex = _pdfDocument.Pages.IndexOf(page);

                float gridHeight = GetGridHeight(grid, _pageClientWidth - _rightSideLeftBorder);

                // The same split test and frame parts as for the left column, with the x bounds
                // set to _rightSideLeftBorder and _pageClientWidth.
                if (y + gridHeight > _pageClientHeight)
                {
                    float heightOnNewPage = GetGridHeightOnNewPage(grid, y, _pageClientWidth - _rightSideLeftBorder);
                    float remainingHeightOnLastPage = gridHeight - heightOnNewPage;

                    if (remainingHeightOnLastPage <= 0)
                    {
                        FullBorderedGridPart fullBorder = new FullBorderedGridPart
                        {
                            Left = _rightSideLeftBorder,
                            Top = 0,
                            Height = gridHeight,
                            Right = _pageClientWidth,
                            Page = pageIndex
                        };
                        borders.Add(fullBorder);
                    }
                    else
                    {
                        TopBorderedGridPart topBorder = new TopBorderedGridPart
                        {
                            Left = _rightSideLeftBorder,
                            Top = y,
                            Height = remainingHeightOnLastPage,
                            Right = _pageClientWidth,
                            Page = pageIndex - 1
                        };
                        borders.Add(topBorder);

                        BottomBorderedGridPart bottomBorder = new BottomBorderedGridPart
                        {
                            Left = _rightSideLeftBorder,
                            Top = 0,
                            Height = heightOnNewPage,
                            Right = _pageClientWidth,
                            Page = pageIndex
                        };
                        borders.Add(bottomBorder);
                    }
                }
                else
                {
                    if (borders.Count == 0)
                    {
                        BottomBorderedGridPart bottomBorder = new BottomBorderedGridPart
                        {
                            Left = _rightSideLeftBorder,
                            Top = y,
                            Height = gridHeight,
                            Right = _pageClientWidth,
                            Page = pageIndex
                        };
                        borders.Add(bottomBorder);
                    }
                    else
                    {
                        FullBorderedGridPart fullBorder = new FullBorderedGridPart
                        {
                            Left = _rightSideLeftBorder,
                            Top = y,
                            Height = gridHeight,
                            Right = _pageClientWidth,
                            Page = pageIndex
                        };
                        borders.Add(fullBorder);
                    }
                }

                // A 20-point gap between nodule grids, as in the left column.
                y = drawResult.Bounds.Bottom + 20;
                _right = new Tuple<int, float>(pageIndex, drawResult.Bounds.Bottom);
            }

            foreach (var border in borders)
            {
                border.Draw(_pdfDocument);
            }
        }

        /// <summary>
        /// Two rows in four columns: a length pair and a thickness pair, then the pathology label
        /// with a value spanning columns 1 to 3.
        /// </summary>
        private PdfGrid CreateThyroidIstmusGrid()
        {
            PdfGrid grid = CreateGrid();

            grid.Columns.Add(4);

            grid.Rows.Add();
            grid.Rows.Add();

            ApplyPdfGridCellFormatBold(grid.Rows[0].Cells[0]);
            grid.Rows[0].Cells[0].Value = TextResource.Length_cm;
            ApplyPdfGridCellFormat(grid.Rows[0].Cells[1]);
            grid.Rows[0].Cells[1].Value = _echography.IsthmusLength.ToString();
            ApplyPdfGridCellFormatBold(grid.Rows[0].Cells[2]);
            grid.Rows[0].Cells[2].Value = TextResource.Thickness_cm;
            ApplyPdfGridCellFormat(grid.Rows[0].Cells[3]);
            grid.Rows[0].Cells[3].Value = _echography.IsthmusThickness.ToString();
            ApplyPdfGridCellFormatBold(grid.Rows[1].Cells[0]);
            grid.Rows[1].Cells[0].Value = TextResource.EchoThyroidIsthmus_PatologicsTitle;
            ApplyPdfGridCellFormat(grid.Rows[1].Cells[1]);
            grid.Rows[1].Cells[1].ColumnSpan = 3;
            grid.Rows[1].Cells[1].Value = _echography.IsthmusPatologic?.Name;
            return grid;
        }

        /// <summary>
        /// Starts a new page first if less than 80 points remain below the cursor, then draws on
        /// the last page, whichever that is.
        /// </summary>
        private void AddThyroidIstmus()
        {
            CheckAvailableHeight(80);

            PdfPage page = _pdfDocument.Pages[_pdfDocument.Pages.Count - 1];

            PdfLayoutResult titleResult = DrawParagraphTitle(page, "5. " + TextResource.EchoThyroidIsthmus_Title);
            PdfGridLayoutResult gridResult = CreateThyroidIstmusGrid().Draw(page, new PointF(0, titleResult.Bounds.Bottom));

            DrawParagraphBottom(page, titleResult, gridResult);

            _currentY = gridResult.Bounds.Bottom + ROW_SPACING;
        }

        /// <summary>
        /// One row: a bold label that writes the volume title as the sum of the right and left
        /// volume names, followed by the total in ml.
        /// </summary>
        private PdfGrid CreateThyroidVolumeGrid()
        {
            PdfGrid grid = CreateGrid();

            grid.Columns.Add(2);

            grid.Rows.Add();
            
            ApplyPdfGridCellFormatBold(grid.Rows[0].Cells[0]);
            grid.Rows[0].Cells[0].Value = $"{TextResource.EchoThyroidVolume_Title}={TextResource.PdfRightThyroidVolume}+{TextResource.PdfLeftThyroidVolume}";
            ApplyPdfGridCellFormat(grid.Rows[0].Cells[1]);
            // ThyroidVolume is formatted with its default ToString, and " ml" is appended.
            grid.Rows[0].Cells[1].Value = $"{_echography.ThyroidVolume} ml";

            return grid;
        }

        private void AddThyroidVolume()
        {
            // Sections with one-row grids ask for 40 points; the two-row isthmus and four-row
            // score sections ask for 80.
            CheckAvailableHeight(40);

            PdfPage page = _pdfDocument.Pages[_pdfDocument.Pages.Count - 1];

            PdfLayoutResult titleResult = DrawParagraphTitle(page, "6. " + TextResource.EchoThyroidVolume_Title);
            PdfGridLayoutResult gridResult = CreateThyroidVolumeGrid().Draw(page, new PointF(0, titleResult.Bounds.Bottom));

            DrawParagraphBottom(page, titleResult, gridResult);

            _currentY = gridResult.Bounds.Bottom + ROW_SPACING;
        }

        /// <summary>
        /// Right and left carotid values side by side in one row. A missing value gives a null cell
        /// value through ?.ToString().
        /// </summary>
        private PdfGrid CreateIntimaThicknessGrid()
        {
            PdfGrid grid = CreateGrid();

            grid.Columns.Add(4);

            grid.Rows.Add();

            ApplyPdfGridCellFormatBold(grid.Rows[0].Cells[0]);
            grid.Rows[0].Cells[0].Value = TextResource.EchoExtraInfo_RightCommonCarotidArtery;
            ApplyPdfGridCellFormat(grid.Rows[0].Cells[1]);
            grid.Rows[0].Cells[1].Value = _echography.RightCommonCarotidArtery?.ToString();
            ApplyPdfGridCellFormatBold(grid.Rows[0].Cells[2]);
            grid.Rows[0].Cells[2].Value = TextResource.EchoExtraInfo_LeftCommonCarotidArtery;
            ApplyPdfGridCellFormat(grid.Rows[0].Cells[3]);
            grid.Rows[0].Cells[3].Value = _echography.LeftCommonCarotidArtery?.ToString();

            return grid;
        }

        private void AddIntimaThickness()
        {
            CheckAvailableHeight(40);

            PdfPage page = _pdfDocument.Pages[_pdfDocument.Pages.Count - 1];

            PdfLayoutResult titleResult = DrawParagraphTitle(page, "7. " + TextResource.EchoExtraInfo_IntimaMediaThickness);
            PdfGridLayoutResult gridResult = CreateIntimaThicknessGrid().Draw(page, new PointF(0, titleResult.Bounds.Bottom));

            DrawParagraphBottom(page, titleResult, gridResult);

            _currentY = gridResult.Bounds.Bottom + ROW_SPACING;
        }

        /// <summary>
        /// The Tirads text in a single full-width cell. Null, empty or whitespace text becomes a
        /// single space, so the cell always holds a non-empty string.
        /// </summary>
        private PdfGrid CreateTiradsGrid()
        {
            PdfGrid grid = CreateGrid();

            grid.Columns.Add(1);

            grid.Rows.Add();

            ApplyPdfGridCellFormat(grid.Rows[0].Cells[0]);
            grid.Rows[0].Cells[0].Value = !string.IsNullOrWhiteSpace(_echography.Tirads) ? _echography.Tirads : " ";

            return grid;
        }

        private void AddTirads()
        {
            CheckAvailableHeight(40);

            PdfPage page = _pdfDocument.Pages[_pdfDocument.Pages.Count - 1];

            PdfLayoutResult titleResult = DrawParagraphTitle(page, "8. " + TextResource.EchoScore_Tirads);
            PdfGridLayoutResult gridResult = CreateTiradsGrid().Draw(page, new PointF(0, titleResult.Bounds.Bottom));

            DrawParagraphBottom(page, titleResult, gridResult);

            _currentY = gridResult.Bounds.Bottom + ROW_SPACING;
        }

        /// <summary>
        /// Same single-cell pattern as CreateTiradsGrid, for _echography.AcrTirads.
        /// </summary>
        private PdfGrid CreateAcrTiradsGrid()
        {
            PdfGrid grid = CreateGrid();

            grid.Columns.Add(1);

            grid.Rows.Add();

            ApplyPdfGridCellFormat(grid.Rows[0].Cells[0]);
            grid.Rows[0].Cells[0].Value = !string.IsNullOrWhiteSpace(_echography.AcrTirads) ? _echography.AcrTirads : " ";

            return grid;
        }

        private void AddAcrTirads()
        {
            CheckAvailableHeight(40);

            PdfPage page = _pdfDocument.Pages[_pdfDocument.Pages.Count - 1];

            PdfLayoutResult titleResult = DrawParagraphTitle(page, "9. " + TextResource.EchoScore_AcrTirads);
            PdfGridLayoutResult gridResult = CreateAcrTiradsGrid().Draw(page, new PointF(0, titleResult.Bounds.Bottom));

            DrawParagraphBottom(page, titleResult, gridResult);

            _currentY = gridResult.Bounds.Bottom + ROW_SPACING;
        }

        /// <summary>
        /// Same single-cell pattern as CreateTiradsGrid, for _echography.EuTirads.
        /// </summary>
        private PdfGrid CreateEuTiradsGrid()
        {
            PdfGrid grid = CreateGrid();

            grid.Columns.Add(1);

            grid.Rows.Add();

            ApplyPdfGridCellFormat(grid.Rows[0].Cells[0]);
            grid.Rows[0].Cells[0].Value = !string.IsNullOrWhiteSpace(_echography.EuTirads) ? _echography.EuTirads : " ";

            return grid;
        }

        private void AddEuTirads()
        {
            CheckAvailableHeight(40);

            PdfPage page = _pdfDocument.Pages[_pdfDocument.Pages.Count - 1];

            PdfLayoutResult titleResult = DrawParagraphTitle(page, "10. " + TextResource.EchoScore_EuTirads);
            PdfGridLayoutResult gridResult = CreateEuTiradsGrid().Draw(page, new PointF(0, titleResult.Bounds.Bottom));

            DrawParagraphBottom(page, titleResult, gridResult);

            _currentY = gridResult.Bounds.Bottom + ROW_SPACING;
        }

        /// <summary>
        /// Four rows, each a bold label and a value spanning columns 1 to 3. Iacob and
        /// DiffuseDisease are set as they are; the two histopathology lookups print their Name, or
        /// a single space when missing.
        /// </summary>
        private PdfGrid CreateIacobScoreGrid()
        {
            PdfGrid grid = CreateGrid();

            grid.Columns.Add(4);

            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();
            grid.Rows.Add();

            ApplyPdfGridCellFormatBold(grid.Rows[0].Cells[0]);
            grid.Rows[0].Cells[0].Value = TextResource.Iacob;
            ApplyPdfGridCellFormat(grid.Rows[0].Cells[1]);
            grid.Rows[0].Cells[1].ColumnSpan = 3;
            grid.Rows[0].Cells[1].Value = _echography.Iacob;

            ApplyPdfGridCellFormatBold(grid.Rows[1].Cells[0]);
            grid.Rows[1].Cells[0].Value = TextResource.EchoScore_DiffuseDisease;
            ApplyPdfGridCellFormat(grid.Rows[1].Cells[1]);
            grid.Rows[1].Cells[1].ColumnSpan = 3;
            grid.Rows[1].Cells[1].Value = _echography.DiffuseDisease;

            ApplyPdfGridCellFormatBold(grid.Rows[2].Cells[0]);
            grid.Rows[2].Cells[0].Value = TextResource.EchoExtraInfo_HistopathologicalResultBethesda;
            ApplyPdfGridCellFormat(grid.Rows[2].Cells[1]);
            grid.Rows[2].Cells[1].ColumnSpan = 3;
            grid.Rows[2].Cells[1].Value = _echography.HistopathologicalBethesda != null ? _echography.HistopathologicalBethesda.Name : " ";

            ApplyPdfGridCellFormatBold(grid.Rows[3].Cells[0]);
            grid.Rows[3].Cells[0].Value = TextResource.EchoExtraInfo_Histopathologic;
            ApplyPdfGridCellFormat(grid.Rows[3].Cells[1]);
            grid.Rows[3].Cells[1].ColumnSpan = 3;
            grid.Rows[3].Cells[1].Value = _echography.Histopathologic != null ? _echography.Histopathologic.Name : " ";

            return grid;
        }

        /// <summary>
        /// The last section of Create. It needs 80 points below the cursor or it starts on a new
        /// page.
        /// </summary>
        private void AddIacobScore()
        {
            CheckAvailableHeight(80);

            PdfPage page = _pdfDocument.Pages[_pdfDocument.Pages.Count - 1];

            PdfLayoutResult titleResult = DrawParagraphTitle(page, "11. " + TextResource.IacobScore);
            PdfGridLayoutResult gridResult = CreateIacobScoreGrid().Draw(page, new PointF(0, titleResult.Bounds.Bottom));

            DrawParagraphBottom(page, titleResult, gridResult);

            _currentY = gridResult.Bounds.Bottom + ROW_SPACING;
        }

        /// <summary>
        /// Common base for every grid in the report: padding of 3 points left and right and 1.2 top
        /// and bottom, the regular font, and a built-in table style. Formatted cells then replace
        /// the style's borders with _noBorderCellStyle.
        /// </summary>
        private PdfGrid CreateGrid()
        {
            PdfGrid baseGrid = new PdfGrid
            {
                Style =
                {
                    CellPadding = new PdfPaddings(3, 3, 1.2f, 1.2f)
                }
            };

            baseGrid.Style.Font = _normalFont;
            baseGrid.ApplyBuiltinStyle(PdfGridBuiltinStyle.GridTable3Accent6);
            
            return baseGrid;
        }

        /// <summary>
        /// Draws a full-width title at the cursor: the text at x 32, a 28-point rule before it, and
        /// a rule from 4 points past its right edge to the page edge, both at mid-height. For a
        /// title 100 wide, the long rule starts at 136.
        /// </summary>
        private PdfLayoutResult DrawParagraphTitle(PdfPage page, string title)
        {
            PdfLayoutResult titleResult = new PdfTextElement(title, _paragraphHeaderFont, _paragraphHeaderPen).Draw(page, new PointF(PARAGHAPH_TITLE_MARGIN, _currentY));

            float drawingY = titleResult.Bounds.Bottom - (titleResult.Bounds.Height / 2);

            DrawLine(page.Graphics, 0, drawingY, PARAGHAPH_TITLE_SHORT_LINE_WIDTH, drawingY);
            DrawLine(page.Graphics, PARAGHAPH_TITLE_MARGIN + titleResult.Bounds.Width + 4, drawingY, _pageClientWidth, drawingY);

            return titleResult;
        }

        /// <summary>
        /// Finishes a full-width section frame: both sides run from the title's mid-height down to
        /// the grid's bottom, then the bottom rule is drawn. Every line goes onto the one page
        /// passed in, so the grid is expected to end on that page.
        /// </summary>
        private void DrawParagraphBottom(PdfPage page, PdfLayoutResult titleResult, PdfGridLayoutResult gridResult)
        {
            float drawingY = titleResult.Bounds.Bottom - (titleResult.Bounds.Height / 2);
            DrawLine(page.Graphics, 0, drawingY, 0, gridResult.Bounds.Bottom);
            DrawLine(page.Graphics, _pageClientWidth, drawingY, _pageClientWidth, gridResult.Bounds.Bottom);

            DrawLine(page.Graphics, 0, gridResult.Bounds.Bottom, _pageClientWidth, gridResult.Bounds.Bottom);
        }

        /// <summary>
        /// Moves the cursor below both columns. On the same page it takes the lower bottom: 400 and
        /// 380 give 400, and this branch returns before ROW_SPACING is added. On different pages it
        /// takes the bottom on the later page: left (0, 400) and right (1, 120) give 120 + 3 = 123.
        /// </summary>
        private void SetCurrentY()
        {
            if (_left.Item1 == _right.Item1)
            {
                _currentY = _left.Item2 > _right.Item2 ? _left.Item2 : _right.Item2;
                return;
            }

            if (_left.Item1 < _right.Item1)
                _currentY = _right.Item2;
            else 
                _currentY = _left.Item2;

            _currentY += ROW_SPACING;
        }

        /// <summary>
        /// Adds a page and moves the cursor to its top when less than minimumHeigh points remain.
        /// For a client height of 800 and a cursor at 770, 30 is below 40, so a page is added. The
        /// section that follows draws its grid without pagination.
        /// </summary>
        private void CheckAvailableHeight(int minimumHeigh)
        {
            if (AvailableHeight < minimumHeigh)
            {
                _pdfDocument.Pages.Add();
                _currentY = 0;
            }
        }

        #endregion

        #region helper methods
        /// <summary>
        /// Space left below the cursor on the current page, measured against page 0's client
        /// height.
        /// </summary>
        private float AvailableHeight => _pageClientHeight - _currentY;

        /// <summary>
        /// Measures by drawing on a throwaway A4 page from y = 0, at the width the grid was drawn
        /// with, so its text wraps as in the report. The grid's appearance in the report is
        /// unaffected, but the grid is drawn again.
        /// </summary>
        private float GetGridHeight(PdfGrid pdfGrid, float width)
        {
            // A scratch document is opened and closed on each call; only the height is kept.
            PdfDocument pdfDocument = new PdfDocument();
            PdfPage page = pdfDocument.Pages.Add();
            float height = pdfGrid.Draw(page, 0, 0, width).Bounds.Height;
            pdfDocument.Close();

            return height;
        }

        /// <summary>
        /// Draws the grid with pagination from y on a scratch page at the given width and returns
        /// the layout result's height. The callers use it as the part of the grid that lands on the
        /// page where it ends.
        /// </summary>
        private float GetGridHeightOnNewPage(PdfGrid pdfGrid, float y, float width)
        {
            PdfGridLayoutFormat format = new PdfGridLayoutFormat()
            {
                Layout = PdfLayoutType.Paginate,
                Break = PdfLayoutBreakType.FitElement
            };

            PdfDocument pdfDocument = new PdfDocument();
            PdfPage page = pdfDocument.Pages.Add();
            // Uses the same Paginate and FitElement settings, y and width as the draw on the
            // report page.
            PdfGridLayoutResult result = pdfGrid.Draw(page, 0, y, width, format);
            pdfDocument.Close();

            return result.Bounds.Height;
        }
        #endregion
    }
}
