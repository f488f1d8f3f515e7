/*
 * Lays out an echography report as an A4 PDF with Syncfusion through a fluent builder. Each
 * With... call appends one or more ExtPdfSection objects to an ordered list, and Build draws them
 * in that order, passing the page and vertical position each section returns on to the next.
 * WithPdfDocumentInfo adds the report parts in their numbered order, 1 to 11. Fonts are read when
 * sections are created and sections draw in the order they were added, so WithFont and then
 * WithTitle must be called before the content methods. Every table is a PdfGrid filled by row and
 * column position with label/value cells.
 */
using garbeRex.Thyroid.Services.PdfBuilder.Controls;
using garbeRex.Thyroid.Translations;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Services.PdfBuilder
{
    public class PdfDocumentBuilder
    {
        /// <summary>
        /// The three fonts start as built-in Helvetica and WithFont replaces them; each grid and
        /// paragraph keeps the font objects that were current when it was built.
        /// </summary>
        PdfFont _paragraphTitleFont;
        PdfFont _normalFont;
        PdfFont _boldFont;
        /// <summary>
        /// One string format is shared by every cell. It wraps only at word boundaries with no line
        /// limit, so long text makes the row taller, and it centers text vertically and aligns it
        /// left.
        /// </summary>
        readonly PdfStringFormat _gridCellStringFormat;
        /// <summary>
        /// Sections in drawing order; Build walks this list once.
        /// </summary>
        List<ExtPdfSection> _pdfSections = new List<ExtPdfSection>();

        public PdfDocumentBuilder()
        {
            // Title text is 8.5 points bold, and grid text is 7.5 points, bold for labels and
            // regular for values.
            _paragraphTitleFont = new PdfStandardFont(PdfFontFamily.Helvetica, 8.5f, PdfFontStyle.Bold);
            _boldFont = new PdfStandardFont(PdfFontFamily.Helvetica, 7.5f, PdfFontStyle.Bold);
            _normalFont = new PdfStandardFont(PdfFontFamily.Helvetica, 7.5f);

            _gridCellStringFormat = new PdfStringFormat
            {
                LineLimit = false,
                WordWrap = PdfWordWrapType.WordOnly,
                LineAlignment = PdfVerticalAlignment.Middle,
                Alignment = PdfTextAlignment.Left,
            };
        }

        /// <summary>
        /// All three fonts are built from the one TrueType stream at the same sizes and styles as
        /// the Helvetica defaults.
        /// </summary>
        public PdfDocumentBuilder WithFont(Stream fontStream)
        {
            _paragraphTitleFont = new PdfTrueTypeFont(fontStream, 8.5f, PdfFontStyle.Bold);
            _boldFont = new PdfTrueTypeFont(fontStream, 7.5f, PdfFontStyle.Bold);
            _normalFont = new PdfTrueTypeFont(fontStream, 7.5f);

            return this;
        }

        /// <summary>
        /// Appends a title section at the current end of the list, so the title comes first only if
        /// this is called before the content methods.
        /// </summary>
        public PdfDocumentBuilder WithTitle(string title)
        {
            var titleSection = new ExtPdfTitleSection(title);
            _pdfSections.Add(titleSection);

            return this;
        }

        /// <summary>
        /// The call order fixes the order in the PDF and follows the numbers in the paragraph
        /// titles; the right lobe is passed before the left to match titles 1 and 2.
        /// </summary>
        public PdfDocumentBuilder WithPdfDocumentInfo(PdfDocumentInfo pdfDocumentInfo)
        {
            WithPatientInfo(pdfDocumentInfo.PatientInfo);
            WithLobesInfo(pdfDocumentInfo.RightLobeInfo, pdfDocumentInfo.LeftLobeInfo);
            WithNodulesInfo(pdfDocumentInfo.NoduleInfos);
            WithThyroidIstmusInfo(pdfDocumentInfo.ThyroidIstmusInfo);
            WithThyroidVolumeInfo(pdfDocumentInfo.ThyroidVolumeInfo);
            WithIntimaThicknessInfo(pdfDocumentInfo.IntimaThicknessInfo);
            WithThyroidScoreInfo(pdfDocumentInfo.ThyroidScoreInfo);

            return this;
        }

        public PdfDocumentBuilder WithPatientInfo(PatientInfo patientInfo)
        {
            var pdfGrid = CreatePatientInfoGrid(patientInfo);
            var gridParagraph = new ExtPdfParagraph(_paragraphTitleFont, TextResource.PatientInformations, ExtPdfParagraphType.FullPage);
            // Each paragraph holds one or more ExtPdfGrid wrappers around finished PdfGrids.
            gridParagraph.AddGrid(new ExtPdfGrid(pdfGrid));

            var section = new ExtPdfSection();
            section.AddParagraph(gridParagraph);
            _pdfSections.Add(section);

            return this;
        }

        /// <summary>
        /// Both lobe paragraphs go into one section, right added before left with RightPageSide and
        /// LeftPageSide respectively, so a single section draws the pair.
        /// </summary>
        public PdfDocumentBuilder WithLobesInfo(LobeInfo rightLobeInfo, LobeInfo leftLobeInfo)
        {
            var section = new ExtPdfSection();

            var rightThyroidInfoParagraph = CreateRightLobeParagraph(rightLobeInfo);
            var leftThyroidInfoParagraph = CreateLeftLobeParagraph(leftLobeInfo);

            section.AddParagraph(rightThyroidInfoParagraph);
            section.AddParagraph(leftThyroidInfoParagraph);

            _pdfSections.Add(section);

            return this;
        }

        ExtPdfParagraph CreateRightLobeParagraph(LobeInfo rightLobeInfo)
        {
            var pdfGrid = CreateThyroidLobeInfoGrid(rightLobeInfo);

            var gridParagraph = new ExtPdfParagraph(_paragraphTitleFont, $"1. {TextResource.EchoRightThyroidLobe_Title}", ExtPdfParagraphType.RightPageSide);
            gridParagraph.AddGrid(new ExtPdfGrid(pdfGrid));

            return gridParagraph;
        }

        ExtPdfParagraph CreateLeftLobeParagraph(LobeInfo leftLobeInfo)
        {
            var pdfGrid = CreateThyroidLobeInfoGrid(leftLobeInfo);

            var gridParagraph = new ExtPdfParagraph(_paragraphTitleFont, $"2. {TextResource.EchoLeftThyroidLobe_Title}", ExtPdfParagraphType.LeftPageSide);
            gridParagraph.AddGrid(new ExtPdfGrid(pdfGrid));

            return gridParagraph;
        }

        /// <summary>
        /// Every nodule is passed to both side builders and each one keeps only its own side; a
        /// nodule with any other NoduleSide value appears in neither. A side with no nodules still
        /// gets its titled paragraph, with no grids under it.
        /// </summary>
        public PdfDocumentBuilder WithNodulesInfo(IEnumerable<NoduleInfo> nodules)
        {
            var section = new ExtPdfSection();

            var rightNodulesParaghraph = CreateRightNodulesParagraph(nodules);
            var leftNodulesParagraph = CreateLeftNodulesParagraph(nodules);

            section.AddParagraph(rightNodulesParaghraph);
            section.AddParagraph(leftNodulesParagraph);

            _pdfSections.Add(section);

            return this;
        }

        ExtPdfParagraph CreateRightNodulesParagraph(IEnumerable<NoduleInfo> nodules)
        {
            var rightLobeNodules = nodules.Where(n => n.NoduleSide == Models.NoduleSide.Right);
            var gridParagraph = new ExtPdfParagraph(_paragraphTitleFont, $"3. {TextResource.EchographyPage_RightLobeNodules}", ExtPdfParagraphType.RightPageSide);

            foreach (var noduleInfo in rightLobeNodules)
            {
                // Each nodule gets its own 21-row grid, added to the same paragraph in input
                // order.
                var pdfGrid = CreateNoduleInfoGrid(noduleInfo);
                gridParagraph.AddGrid(new ExtPdfGrid(pdfGrid));
            }

            return gridParagraph;
        }

        ExtPdfParagraph CreateLeftNodulesParagraph(IEnumerable<NoduleInfo> nodules)
        {
            var leftLobeNodules = nodules.Where(n => n.NoduleSide == Models.NoduleSide.Left);
            var gridParagraph = new ExtPdfParagraph(_paragraphTitleFont, $"4. {TextResource.EchographyPage_LeftLobeNodules}", ExtPdfParagraphType.LeftPageSide);

            foreach (var noduleInfo in leftLobeNodules)
            {
                var pdfGrid = CreateNoduleInfoGrid(noduleInfo);
                gridParagraph.AddGrid(new ExtPdfGrid(pdfGrid));
            }

            return gridParagraph;
        }

        public PdfDocumentBuilder WithThyroidIstmusInfo(ThyroidIstmusInfo thyroidIstmusInfo)
        {
            PdfGrid pdfGrid = CreateThyroidIstmusInfoGrid(thyroidIstmusInfo);
            // The isthmus, volume and intima parts each take a section of their own with one
            // FullPage paragraph.
            var gridParagraph = new ExtPdfParagraph(_paragraphTitleFont, $"5. {TextResource.EchoThyroidIsthmus_Title}", ExtPdfParagraphType.FullPage);
            gridParagraph.AddGrid(new ExtPdfGrid(pdfGrid));

            var section = new ExtPdfSection();
            section.AddParagraph(gridParagraph);
            _pdfSections.Add(section);

            return this;
        }

        public PdfDocumentBuilder WithThyroidVolumeInfo(ThyroidVolumeInfo thyroidVolumeInfo)
        {
            PdfGrid pdfGrid = CreateThyroidVolumeInfoGrid(thyroidVolumeInfo);
            var gridParagraph = new ExtPdfParagraph(_paragraphTitleFont, $"6. {TextResource.EchoThyroidVolume_Title}", ExtPdfParagraphType.FullPage);
            gridParagraph.AddGrid(new ExtPdfGrid(pdfGrid));

            var section = new ExtPdfSection();
            section.AddParagraph(gridParagraph);
            _pdfSections.Add(section);

            return this;
        }

        public PdfDocumentBuilder WithIntimaThicknessInfo(IntimaThicknessInfo intimaThicknessInfo)
        {
            var pdfGrid = CreateIntimaThicknessInfoGrid(intimaThicknessInfo);
            var gridParagraph = new ExtPdfParagraph(_paragraphTitleFont, $"7. {TextResource.EchoExtraInfo_IntimaMediaThickness}", ExtPdfParagraphType.FullPage);
            gridParagraph.AddGrid(new ExtPdfGrid(pdfGrid));

            var section = new ExtPdfSection();
            section.AddParagraph(gridParagraph);
            _pdfSections.Add(section);

            return this;
        }

        public PdfDocumentBuilder WithThyroidScoreInfo(ThyroidScoreInfo thyroidScoreInfo)
        {
            // Tirads, ACR TIRADS and EU TIRADS each become a separate section with a one-cell
            // grid, added before the Iacob section, which gives paragraphs 8 to 11.
            AddExtPdfSectionForThyroidScore($"8. {TextResource.EchoScore_Tirads}", thyroidScoreInfo.Tirads);
            AddExtPdfSectionForThyroidScore($"9. {TextResource.EchoScore_AcrTirads}", thyroidScoreInfo.AcrTirads);
            AddExtPdfSectionForThyroidScore($"10. {TextResource.EchoScore_EuTirads}", thyroidScoreInfo.EuTirads);

            var pdfGrid = CreateThyroidScoreInfoIacobGrid(thyroidScoreInfo);
            var gridParagraph = new ExtPdfParagraph(_paragraphTitleFont, $"11. {TextResource.IacobScore}", ExtPdfParagraphType.FullPage);
            gridParagraph.AddGrid(new ExtPdfGrid(pdfGrid));

            var section = new ExtPdfSection();
            section.AddParagraph(gridParagraph);
            _pdfSections.Add(section);

            return this;
        }

        /// <summary>
        /// Builds a one-column, one-row grid. Styling runs after the row is added because
        /// SetGridCellsStyle touches only existing cells, and the value is set last.
        /// </summary>
        void AddExtPdfSectionForThyroidScore(string paragraphTitle, string value)
        {
            var pdfGrid = CreateBaseGrid();
            pdfGrid.Columns.Add(1);
            pdfGrid.Rows.Add();
            SetGridCellsStyle(pdfGrid);
            pdfGrid.Rows[0].Cells[0].Value = value;

            var gridParagraph = new ExtPdfParagraph(_paragraphTitleFont, paragraphTitle, ExtPdfParagraphType.FullPage);
            gridParagraph.AddGrid(new ExtPdfGrid(pdfGrid));

            var section = new ExtPdfSection();
            section.AddParagraph(gridParagraph);
            _pdfSections.Add(section);
        }

        /// <summary>
        /// Every content grid starts here with 3 points of left and right padding, 1.2 points of
        /// top and bottom padding, the normal font and the GridTable3Accent6 built-in style.
        /// Callers then add columns and rows and call SetGridCellsStyle, which makes all borders
        /// transparent.
        /// </summary>
        PdfGrid CreateBaseGrid()
        {
            var pdfGrid = new PdfGrid
            {
                Style =
                {
                    CellPadding = new PdfPaddings(3, 3, 1.2f, 1.2f),
                }
            };

            pdfGrid.Style.Font = _normalFont;
            pdfGrid.ApplyBuiltinStyle(PdfGridBuiltinStyle.GridTable3Accent6);

            return pdfGrid;
        }

        PdfGrid CreatePatientInfoGrid(PatientInfo patientInfo)
        {
            var pdfGrid = CreateBaseGrid();

            // Six columns hold three label/value pairs per row.
            pdfGrid.Columns.Add(6);

            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();

            // Column 1, the first value column, gets no set width.
            pdfGrid.Columns[0].Width = 90;
            pdfGrid.Columns[2].Width = 60;
            pdfGrid.Columns[3].Width = 100;
            pdfGrid.Columns[4].Width = 60;
            pdfGrid.Columns[5].Width = 50;

            // Styling must follow the Rows.Add calls because it loops over the existing rows; the
            // bold columns 0, 2 and 4 hold the labels.
            SetGridCellsStyle(pdfGrid);
            SetBoldStyleToColumn(pdfGrid, 0);
            SetBoldStyleToColumn(pdfGrid, 2);
            SetBoldStyleToColumn(pdfGrid, 4);

            pdfGrid.Rows[0].Cells[0].Value = patientInfo.LastNameLabel;
            pdfGrid.Rows[0].Cells[1].Value = patientInfo.LastName;
            pdfGrid.Rows[0].Cells[2].Value = patientInfo.PhoneNumberLabel;
            pdfGrid.Rows[0].Cells[3].Value = patientInfo.PhoneNumber;
            pdfGrid.Rows[0].Cells[4].Value = patientInfo.GenderLabel;
            pdfGrid.Rows[0].Cells[5].Value = patientInfo.Gender;

            pdfGrid.Rows[1].Cells[0].Value = patientInfo.FirstNameLabel;
            pdfGrid.Rows[1].Cells[1].Value = patientInfo.FirstName;
            pdfGrid.Rows[1].Cells[2].Value = patientInfo.BirthDateLabel;
            pdfGrid.Rows[1].Cells[3].Value = patientInfo.BirthDate;
            pdfGrid.Rows[1].Cells[4].Value = patientInfo.WeightLabel;
            pdfGrid.Rows[1].Cells[5].Value = patientInfo.Weight;

            pdfGrid.Rows[2].Cells[0].Value = patientInfo.MedicalHistoryLabel;
            pdfGrid.Rows[2].Cells[1].Value = patientInfo.MedicalHistory;
            pdfGrid.Rows[2].Cells[2].Value = patientInfo.EchographyDateLabel;
            pdfGrid.Rows[2].Cells[3].Value = patientInfo.EchographyDate;
            pdfGrid.Rows[2].Cells[4].Value = patientInfo.HeightLabel;
            pdfGrid.Rows[2].Cells[5].Value = patientInfo.Height;

            // The last row has no third pair, so cells 2 and 3 stay empty.
            pdfGrid.Rows[3].Cells[0].Value = patientInfo.ClinicalExamLabel;
            pdfGrid.Rows[3].Cells[1].Value = patientInfo.ClinicalExam;
            pdfGrid.Rows[3].Cells[4].Value = patientInfo.ImcLabel;
            pdfGrid.Rows[3].Cells[5].Value = patientInfo.Imc;

            return pdfGrid;
        }

        /// <summary>
        /// Seven rows by three columns: rows 0 and 1 have a value spanning columns 1 and 2, a sizes
        /// label spans rows 2 to 4 beside length, width and thickness, and a vascularity label
        /// spans rows 5 and 6 beside the two Doppler values.
        /// </summary>
        PdfGrid CreateThyroidLobeInfoGrid(LobeInfo thyroidLobeInfo)
        {
            var pdfGrid = CreateBaseGrid();

            pdfGrid.Columns.Add(3);

            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();

            SetGridCellsStyle(pdfGrid);
            SetBoldStyleToColumn(pdfGrid, 0);
            // Column 1 is bold because it mostly holds sub-labels such as length and width; the
            // merged value cells in rows 0 and 1 are set back to the normal font below.
            SetBoldStyleToColumn(pdfGrid, 1);

            pdfGrid.Rows[0].Cells[0].Value = thyroidLobeInfo.EchodensityLabel;
            pdfGrid.Rows[0].Cells[1].ColumnSpan = 2;
            pdfGrid.Rows[0].Cells[1].Style.Font = _normalFont;
            pdfGrid.Rows[0].Cells[1].Value = thyroidLobeInfo.Echodensity;

            pdfGrid.Rows[1].Cells[0].Value = thyroidLobeInfo.EchostructureLabel;
            pdfGrid.Rows[1].Cells[1].ColumnSpan = 2;
            pdfGrid.Rows[1].Cells[1].Style.Font = _normalFont;
            pdfGrid.Rows[1].Cells[1].Value = thyroidLobeInfo.Echostructure;

            pdfGrid.Rows[2].Cells[0].Value = thyroidLobeInfo.SizesLabel;
            // RowSpan 3 covers rows 2, 3 and 4, so cell 0 of rows 3 and 4 is left unset.
            pdfGrid.Rows[2].Cells[0].RowSpan = 3;

            pdfGrid.Rows[2].Cells[1].Value = thyroidLobeInfo.LengthLabel;
            pdfGrid.Rows[2].Cells[2].Value = thyroidLobeInfo.Length;

            pdfGrid.Rows[3].Cells[1].Value = thyroidLobeInfo.WidthLabel;
            pdfGrid.Rows[3].Cells[2].Value = thyroidLobeInfo.Width;

            pdfGrid.Rows[4].Cells[1].Value = thyroidLobeInfo.ThicknessLabel;
            pdfGrid.Rows[4].Cells[2].Value = thyroidLobeInfo.Thickness;

            pdfGrid.Rows[5].Cells[0].Value = thyroidLobeInfo.ParenchymalVascularityLabel;
            // Spans rows 5 and 6, so cell 0 of row 6 is left unset.
            pdfGrid.Rows[5].Cells[0].RowSpan = 2;

            pdfGrid.Rows[5].Cells[1].Value = thyroidLobeInfo.ColorDopplerLabel;
            pdfGrid.Rows[5].Cells[2].Value = thyroidLobeInfo.ColorDoppler;

            pdfGrid.Rows[6].Cells[1].Value = thyroidLobeInfo.PowerDopplerLabel;
            pdfGrid.Rows[6].Cells[2].Value = thyroidLobeInfo.PowerDoppler;

            return pdfGrid;
        }

        /// <summary>
        /// One grid of 21 rows by three columns per nodule. Row 0 holds the topography name and its
        /// image; rows 1 to 3 hold the lesion types under a label spanning three rows; rows 4 to 7
        /// hold the sizes under a label spanning four; rows 8 to 20 are single label/value pairs
        /// whose value spans columns 1 and 2.
        /// </summary>
        PdfGrid CreateNoduleInfoGrid(NoduleInfo noduleInfo)
        {
            var pdfGrid = CreateBaseGrid();

            pdfGrid.Columns.Add(3);

            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();

            SetGridCellsStyle(pdfGrid);
            // Only column 0 is bold for the whole grid; the sub-label cells in column 1 are made
            // bold one by one below, so the spanning values in rows 8 to 20 keep the normal font.
            SetBoldStyleToColumn(pdfGrid, 0);

            pdfGrid.Rows[0].Cells[0].Value = noduleInfo.Topography;
            // Row 0 is 50 points high, room for the 40-point image grid plus its 4-point top
            // padding.
            pdfGrid.Rows[0].Height = 50;
            // The cell holds a nested PdfGrid that carries the topography picture.
            pdfGrid.Rows[0].Cells[1].Value = CreateTopographyImageGrid(noduleInfo.TopographyImageStream);
            pdfGrid.Rows[0].Cells[1].Style.CellPadding = new PdfPaddings(20, 0, 4, 0); // left, right, top, bottom
            pdfGrid.Rows[0].Cells[1].ColumnSpan = 2;

            pdfGrid.Rows[1].Cells[0].Value = noduleInfo.PathologicalLesionsLabel;
            // Spans rows 1 to 3, so cell 0 of rows 2 and 3 is left unset.
            pdfGrid.Rows[1].Cells[0].RowSpan = 3;
            pdfGrid.Rows[1].Cells[1].Value = noduleInfo.NoduleSolidHomogeneousLabel;
            pdfGrid.Rows[1].Cells[1].Style.Font = _boldFont;
            pdfGrid.Rows[1].Cells[2].Value = noduleInfo.NoduleSolidHomogeneous;

            pdfGrid.Rows[2].Cells[1].Value = noduleInfo.NoduleSolidInhomogeneousLabel;
            pdfGrid.Rows[2].Cells[1].Style.Font = _boldFont;
            pdfGrid.Rows[2].Cells[2].Value = noduleInfo.NoduleSolidInhomogeneous;

            pdfGrid.Rows[3].Cells[1].Value = noduleInfo.NoduleTransonicLabel;
            pdfGrid.Rows[3].Cells[1].Style.Font = _boldFont;
            pdfGrid.Rows[3].Cells[2].Value = noduleInfo.NoduleTransonic;

            pdfGrid.Rows[4].Cells[0].Value = noduleInfo.DimensionsLabel;
            // Spans rows 4 to 7: width, height, craniocaudal diameter and volume.
            pdfGrid.Rows[4].Cells[0].RowSpan = 4;
            pdfGrid.Rows[4].Cells[1].Value = noduleInfo.WidthLabel;
            pdfGrid.Rows[4].Cells[1].Style.Font = _boldFont;
            pdfGrid.Rows[4].Cells[2].Value = noduleInfo.Width;

            pdfGrid.Rows[5].Cells[1].Value = noduleInfo.HeightLabel;
            pdfGrid.Rows[5].Cells[1].Style.Font = _boldFont;
            pdfGrid.Rows[5].Cells[2].Value = noduleInfo.Height;

            pdfGrid.Rows[6].Cells[1].Value = noduleInfo.CraniocaudalDiameterLabel;
            pdfGrid.Rows[6].Cells[1].Style.Font = _boldFont;
            pdfGrid.Rows[6].Cells[2].Value = noduleInfo.CraniocaudalDiameter;

            pdfGrid.Rows[7].Cells[1].Value = noduleInfo.VolumeLabel;
            pdfGrid.Rows[7].Cells[1].Style.Font = _boldFont;
            pdfGrid.Rows[7].Cells[2].Value = noduleInfo.Volume;

            pdfGrid.Rows[8].Cells[0].Value = noduleInfo.StrainRatioRagoLabel;
            // From here to row 20 each row has a bold label in column 0 and a normal-font value
            // merged over columns 1 and 2.
            pdfGrid.Rows[8].Cells[1].ColumnSpan = 2;
            pdfGrid.Rows[8].Cells[1].Value = noduleInfo.StrainRatioRago;

            pdfGrid.Rows[9].Cells[0].Value = noduleInfo.StrainRatioLabel;
            pdfGrid.Rows[9].Cells[1].ColumnSpan = 2;
            pdfGrid.Rows[9].Cells[1].Value = noduleInfo.StrainRatio;

            pdfGrid.Rows[10].Cells[0].Value = noduleInfo.PeripheralContourLabel;
            pdfGrid.Rows[10].Cells[1].ColumnSpan = 2;
            pdfGrid.Rows[10].Cells[1].Value = noduleInfo.PeripheralContour;

            pdfGrid.Rows[11].Cells[0].Value = noduleInfo.NoduleFormLabel;
            pdfGrid.Rows[11].Cells[1].ColumnSpan = 2;
            pdfGrid.Rows[11].Cells[1].Value = noduleInfo.NoduleForm;

            pdfGrid.Rows[12].Cells[0].Value = noduleInfo.PosteriorFeatureLabel;
            pdfGrid.Rows[12].Cells[1].ColumnSpan = 2;
            pdfGrid.Rows[12].Cells[1].Value = noduleInfo.PosteriorFeature;

            pdfGrid.Rows[13].Cells[0].Value = noduleInfo.DopplerVascularizationLabel;
            pdfGrid.Rows[13].Cells[1].ColumnSpan = 2;
            pdfGrid.Rows[13].Cells[1].Value = noduleInfo.DopplerVascularization;

            pdfGrid.Rows[14].Cells[0].Value = noduleInfo.NoduleMicrocalicificationsLabel;
            pdfGrid.Rows[14].Cells[1].ColumnSpan = 2;
            pdfGrid.Rows[14].Cells[1].Value = noduleInfo.NoduleMicrocalicifications;

            pdfGrid.Rows[15].Cells[0].Value = noduleInfo.TumorArchitecturalDisorganizationLabel;
            pdfGrid.Rows[15].Cells[1].ColumnSpan = 2;
            pdfGrid.Rows[15].Cells[1].Value = noduleInfo.TumorArchitecturalDisorganization;

            pdfGrid.Rows[16].Cells[0].Value = noduleInfo.LocoregionalAdenopathyLabel;
            pdfGrid.Rows[16].Cells[1].ColumnSpan = 2;
            pdfGrid.Rows[16].Cells[1].Value = noduleInfo.LocoregionalAdenopathy;

            pdfGrid.Rows[17].Cells[0].Value = noduleInfo.NoduleLocalizationLabel;
            pdfGrid.Rows[17].Cells[1].ColumnSpan = 2;
            pdfGrid.Rows[17].Cells[1].Value = noduleInfo.NoduleLocalization;

            pdfGrid.Rows[18].Cells[0].Value = noduleInfo.AdenopathyEcostructureLabel;
            pdfGrid.Rows[18].Cells[1].ColumnSpan = 2;
            pdfGrid.Rows[18].Cells[1].Value = noduleInfo.AdenopathyEcostructure;

            pdfGrid.Rows[19].Cells[0].Value = noduleInfo.AdenopathyCountourLabel;
            pdfGrid.Rows[19].Cells[1].ColumnSpan = 2;
            pdfGrid.Rows[19].Cells[1].Value = noduleInfo.AdenopathyCountour;

            pdfGrid.Rows[20].Cells[0].Value = noduleInfo.AdenopathyVascularizationLabel;
            pdfGrid.Rows[20].Cells[1].ColumnSpan = 2;
            pdfGrid.Rows[20].Cells[1].Value = noduleInfo.AdenopathyVascularization;

            return pdfGrid;
        }

        /// <summary>
        /// A single 40 by 40 cell with transparent borders, built without CreateBaseGrid, so it has
        /// no built-in style or padding of its own. The picture goes in as the cell's background
        /// image.
        /// </summary>
        PdfGrid CreateTopographyImageGrid(Stream imageStream)
        {
            var pdfGrid = new PdfGrid();
            pdfGrid.Rows.Add();
            pdfGrid.Rows[0].Height = 40;
            pdfGrid.Columns.Add(1);
            pdfGrid.Columns[0].Width = 40;
            pdfGrid.Rows[0].Cells[0].Style.Borders = new PdfBorders { All = PdfPens.Transparent };
            // With a null stream, for example when no embedded resource matched, the cell stays
            // blank and the row keeps its size.
            if (imageStream != null)
            {
                pdfGrid.Rows[0].Cells[0].Style.BackgroundImage = new PdfBitmap(imageStream);
            }

            return pdfGrid;
        }

        /// <summary>
        /// Two rows by four columns: the length and thickness pairs, then the pathologic label with
        /// a value spanning columns 1 to 3.
        /// </summary>
        PdfGrid CreateThyroidIstmusInfoGrid(ThyroidIstmusInfo thyroidIstmusInfo)
        {
            var pdfGrid = CreateBaseGrid();

            pdfGrid.Columns.Add(4);

            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();

            SetGridCellsStyle(pdfGrid);
            SetBoldStyleToColumn(pdfGrid, 0);
            SetBoldStyleToColumn(pdfGrid, 2);

            pdfGrid.Rows[0].Cells[0].Value = thyroidIstmusInfo.LengthLabel;
            pdfGrid.Rows[0].Cells[1].Value = thyroidIstmusInfo.Length;
            pdfGrid.Rows[0].Cells[2].Value = thyroidIstmusInfo.ThicknessLabel;
            pdfGrid.Rows[0].Cells[3].Value = thyroidIstmusInfo.Thickness;

            pdfGrid.Rows[1].Cells[0].Value = thyroidIstmusInfo.PathologicLabel;
            pdfGrid.Rows[1].Cells[1].ColumnSpan = 3;
            pdfGrid.Rows[1].Cells[2].Style.Font = _normalFont;
            pdfGrid.Rows[1].Cells[1].Value = thyroidIstmusInfo.Pathologic;

            return pdfGrid;
        }

        /// <summary>
        /// One row: the composed volume label and the volume with its ml unit.
        /// </summary>
        PdfGrid CreateThyroidVolumeInfoGrid(ThyroidVolumeInfo thyroidVolumeInfo)
        {
            var pdfGrid = CreateBaseGrid();

            pdfGrid.Columns.Add(2);

            pdfGrid.Rows.Add();

            SetGridCellsStyle(pdfGrid);
            SetBoldStyleToColumn(pdfGrid, 0);

            pdfGrid.Rows[0].Cells[0].Value = thyroidVolumeInfo.VolumeLabel;
            pdfGrid.Rows[0].Cells[1].Value = thyroidVolumeInfo.Volume;

            return pdfGrid;
        }

        /// <summary>
        /// One row with the right then the left carotid label/value pair.
        /// </summary>
        private PdfGrid CreateIntimaThicknessInfoGrid(IntimaThicknessInfo intimaThicknessInfo)
        {
            var pdfGrid = CreateBaseGrid();

            pdfGrid.Columns.Add(4);

            pdfGrid.Rows.Add();

            SetGridCellsStyle(pdfGrid);
            SetBoldStyleToColumn(pdfGrid, 0);
            SetBoldStyleToColumn(pdfGrid, 2);

            pdfGrid.Rows[0].Cells[0].Value = intimaThicknessInfo.RightCommonCarotidArteryLabel;
            pdfGrid.Rows[0].Cells[1].Value = intimaThicknessInfo.RightCommonCarotidArtery;
            pdfGrid.Rows[0].Cells[2].Value = intimaThicknessInfo.LeftCommonCarotidArteryLabel;
            pdfGrid.Rows[0].Cells[3].Value = intimaThicknessInfo.LeftCommonCarotidArtery;

            return pdfGrid;
        }

        /// <summary>
        /// Four rows, each a bold label in column 0 and a value merged over columns 1 to 3.
        /// </summary>
        private PdfGrid CreateThyroidScoreInfoIacobGrid(ThyroidScoreInfo thyroidScoreInfo)
        {
            var pdfGrid = CreateBaseGrid();

            pdfGrid.Columns.Add(4);

            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();
            pdfGrid.Rows.Add();

            SetGridCellsStyle(pdfGrid);
            SetBoldStyleToColumn(pdfGrid, 0);

            pdfGrid.Rows[0].Cells[0].Value = thyroidScoreInfo.IacobLabel;
            pdfGrid.Rows[0].Cells[1].Value = thyroidScoreInfo.Iacob;
            pdfGrid.Rows[0].Cells[1].ColumnSpan = 3;

            pdfGrid.Rows[1].Cells[0].Value = thyroidScoreInfo.DiffuseDiseaseLabel;
            pdfGrid.Rows[1].Cells[1].Value = thyroidScoreInfo.DiffuseDisease;
            pdfGrid.Rows[1].Cells[1].ColumnSpan = 3;

            pdfGrid.Rows[2].Cells[0].Value = thyroidScoreInfo.HistopathologicalBethesdaLabel;
            pdfGrid.Rows[2].Cells[1].Value = thyroidScoreInfo.HistopathologicalBethesda;
            pdfGrid.Rows[2].Cells[1].ColumnSpan = 3;

            pdfGrid.Rows[3].Cells[0].Value = thyroidScoreInfo.HistopathologicLabel;
            pdfGrid.Rows[3].Cells[1].Value = thyroidScoreInfo.Histopathologic;
            pdfGrid.Rows[3].Cells[1].ColumnSpan = 3;

            return pdfGrid;
        }

        /// <summary>
        /// Gives every existing cell transparent borders, the shared string format and the normal
        /// font. Because it overwrites fonts, bold settings on columns or cells must come after it,
        /// as they do in every caller.
        /// </summary>
        void SetGridCellsStyle(PdfGrid pdfGrid)
        {
            // One borders object is shared by every cell of the grid.
            var borders = new PdfBorders { All = PdfPens.Transparent };

            foreach (PdfGridRow row in pdfGrid.Rows)
            {
                foreach (PdfGridCell cell in row.Cells)
                {
                    cell.Style.Borders = borders;
                    cell.StringFormat = _gridCellStringFormat;
                    cell.Style.Font = _normalFont;
                }
            }
        }

        /// <summary>
        /// Touches every row, including cells covered by another cell's span; columnIndex must be
        /// below the column count.
        /// </summary>
        void SetBoldStyleToColumn(PdfGrid pdfGrid, int columnIndex)
        {
            foreach (PdfGridRow row in pdfGrid.Rows)
            {
                row.Cells[columnIndex].Style.Font = _boldFont;
            }
        }

        /// <summary>
        /// Starts on one new A4 page at y = 0. Each section draws from the page and y it is given
        /// and returns where it ended, which becomes the start of the next section, so a section
        /// can carry the layout onto new pages.
        /// </summary>
        public Stream Build()
        {
            var document = new PdfDocument();
            document.PageSettings.Size = PdfPageSize.A4;
            var page = document.Pages.Add();
            (PdfPage page, float yLocation) lastDrawnInfo = (page, 0);

            foreach (var section in _pdfSections)
            {
                lastDrawnInfo = section.Draw(document, lastDrawnInfo.page, lastDrawnInfo.yLocation);
            }

            // FileSystemService.Save resets Position to 0 before copying, so this stream can be
            // handed to it without rewinding.
            var outputStream = new MemoryStream();
            document.Save(outputStream);
            // Closing with true releases the document's resources once its bytes are in the output
            // stream.
            document.Close(true);

            return outputStream;
        }
    }
}
