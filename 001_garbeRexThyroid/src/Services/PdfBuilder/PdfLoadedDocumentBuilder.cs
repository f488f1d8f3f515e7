/*
 * Opens an existing PDF from a stream, appends image pages through chained calls and saves the
 * result to a new stream. Each AddImage adds a page with a thin frame and draws the image centred
 * in it, scaled down when needed. Only the first image added to a document gets the numbered
 * images title; a custom metadata entry in the document records that the title has been drawn.
 * Call WithFont before AddImage for it to affect titles, and call Build last because it closes the
 * document.
 */
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Parsing;
using System.IO;
using garbeRex.Thyroid.Services.PdfBuilder.Controls;
using garbeRex.Thyroid.Translations;

namespace garbeRex.Thyroid.Services.PdfBuilder
{
    public class PdfLoadedDocumentBuilder
    {
        private PdfLoadedDocument _pdfLoadedDocument;
        private PdfFont _paragraphTitleFont = new PdfStandardFont(PdfFontFamily.Helvetica, 8.5f, PdfFontStyle.Bold);

        public PdfLoadedDocumentBuilder(Stream pdfDocumentStream)
        {
            _pdfLoadedDocument = new PdfLoadedDocument(pdfDocumentStream);
        }

        public PdfLoadedDocumentBuilder WithFont(Stream fontStream)
        {
            _paragraphTitleFont = new PdfTrueTypeFont(fontStream, 8.5f, PdfFontStyle.Bold);
            return this;
        }

        public PdfLoadedDocumentBuilder AddImage(Stream imageStream)
        {
            // Must run before drawing, because it also writes the metadata marker that makes later
            // calls return false.
            bool shouldAddParagraphTitle = CheckShouldAddParagraphTitle();

            var page = (PdfPage)_pdfLoadedDocument.Pages.Add();
            var clientSize = page.Graphics.ClientSize;

            float topSpacing = 0;
            float spacing = 4;

            var extPdfParagraph = new ExtPdfParagraph(_paragraphTitleFont, $"12. {TextResource.EchographyPdf_ImagesTitle}", ExtPdfParagraphType.FullPage);

            if (shouldAddParagraphTitle)
            {
                extPdfParagraph.DrawTitleAndBorders(page, 0, 0, page.Graphics.ClientSize.Width);
                topSpacing = ExtPdfParagraph.PARAGHAPH_TITLE_HEIGHT;
            }
            else
            {
                // Without a title, a plain top line closes the frame and the side lines start at
                // 0.
                extPdfParagraph.DrawHorizontalBorder(page, 0, clientSize.Width, 0);
            }

            extPdfParagraph.DrawHorizontalBorder(page, 0, clientSize.Width, clientSize.Height);
            extPdfParagraph.DrawVerticalBorder(page, 0, topSpacing, clientSize.Height);
            extPdfParagraph.DrawVerticalBorder(page, clientSize.Width, topSpacing, clientSize.Height);


            // The area is the client size less 4 points, leaving 2 points inside each frame line;
            // the height also loses the title band.
            float areaWidth = page.Graphics.ClientSize.Width - spacing;
            float areaHeight = page.Graphics.ClientSize.Height - topSpacing - spacing;

            //Loading a PDF image.
            PdfImage image = PdfImage.FromStream(imageStream);
            float height = image.Height;
            float width = image.Width;

            if (height > areaHeight || width > areaWidth)
            {
                // Scales are taken against the area, so the larger ratio decides which side is
                // clamped to it and the other keeps the aspect ratio.
                float widthScale = image.Width / areaWidth;
                // For a 500 by 700 area and a 1000 by 700 image, the scales are 2 and 1, so the
                // width becomes 500 and the height 350.
                float heightScale = image.Height / areaHeight;

                if (heightScale > widthScale)
                {
                    height = areaHeight;
                    width = image.Width / heightScale;
                }
                else
                {
                    width = areaWidth;
                    height = image.Height / widthScale;
                }
            }

            // The +2 offsets centre the image inside the frame; in the example above, x is 2 and y
            // is 175 + topSpacing + 2.
            float x = (areaWidth - width) / 2 + 2;
            float y = (areaHeight - height) / 2 + topSpacing + 2;

            page.Graphics.DrawImage(image, x, y, width, height);

            return this;
        }

        private bool CheckShouldAddParagraphTitle()
        {
            if (_pdfLoadedDocument.DocumentInformation.CustomMetadata.ContainsKey("containsImages"))
            {
                return false;
            }

            _pdfLoadedDocument.DocumentInformation.CustomMetadata["containsImages"] = "image";
            return true;
        }

        public Stream Build()
        {
            var pdfDocumentStream = new MemoryStream();
            // Close(true) follows Save, so the builder cannot be used again after Build.
            _pdfLoadedDocument.Save(pdfDocumentStream);
            _pdfLoadedDocument.Close(true);

            return pdfDocumentStream;
        }
    }
}
