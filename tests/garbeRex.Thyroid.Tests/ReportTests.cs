/*
 * Tests for the exam's PDF report. OpenExam seeds a woman patient and a scored exam, with a nodule
 * on each side unless told not to, and opens the exam page. The report is checked by reading the
 * file back with poppler's tools: pdftotext gives the words and their boxes, and pdftoppm gives a
 * grey raster of page one. ReportPath places every file in the app data directory taken from
 * IFileSystemService; the report and its "printed" and "outbox" copies all sit there.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using garbeRex.Thyroid.Models;
using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Services;
using garbeRex.Thyroid.Translations;
using garbeRex.Thyroid.Views;
using StandInPhone;
using TinyIoC;
using Xamarin.Forms;
using Xunit;
using Xunit.Abstractions;

namespace garbeRex.Thyroid.Tests
{
    public class ReportTests
    {
        private readonly ITestOutputHelper _output;

        public ReportTests(ITestOutputHelper output)
        {
            _output = output;
            // No photo in the gallery: a pick is cancelled.
            Environment.SetEnvironmentVariable("GARBEREX_GALLERY_FILE", null);
        }

        [Fact]
        public void ViewPdfSavesTheReportOfTheExamAndOpensIt()
        {
            using var backEnd = new BackEnd();
            var phone = OpenExam(backEnd, out var exam);

            phone.Tap("View PDF");

            Assert.Equal("PdfPage", phone.PageName());
            Assert.Contains("PdfViewer 2 page(s)", phone.Screen);
            // No valid licence is registered: the viewer shows its licence warning.
            Assert.Contains("Licence warning", phone.Screen);
            // The PDF name is read back from the stored exam, which shows that viewing the report
            // also records it on the exam.
            var saved = Repository.GetEchographyAsync(exam.Id).GetAwaiter().GetResult().PdfName;
            var text = PdfText(ReportPath(saved));
            Assert.Contains("Popescu", text);
            Assert.Contains("Ana", text);
            // Sex 1 is printed as F right after the gender label, at the end of its line.
            Assert.Matches($"{TextResource.Gender}\\s+F\\n", text);
            Assert.Contains("4b", text);
            Assert.Contains("TR4", text);
            Assert.Contains("EU-TIRADS 5", text);

            // The nodules' frames run down to their tables' last row ("Adenopathy vascularization"),
            // at the left edge of the page's client area (x = 40).
            var bottom = Regex.Matches(PdfText(ReportPath(saved), "-bbox -f 1 -l 1 "), "yMax=\"([0-9.]+)\">vascularization<")
                .Max(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture));
            // One point above that bottom, the left frame line must be dark: x = 40 pt becomes
            // column 80 at 2 pixels per point.
            Assert.True(DarkAt(ReportPath(saved), 40, bottom - 1), $"No frame beside the last row, at y = {bottom}");
        }

        [Fact]
        public void AddImageAppendsAPageAndTheImagesTitleOnlyOnce()
        {
            using var backEnd = new BackEnd();
            var phone = OpenExam(backEnd, out var exam);
            phone.Tap("View PDF");
            // The page count before any image is added is the baseline.
            var pages = PageCount(phone);
            phone.Back();

            // This first tap comes while no gallery file is set, so the pick is cancelled and adds
            // nothing.
            phone.Tap("Add image");
            Environment.SetEnvironmentVariable("GARBEREX_GALLERY_FILE", Path.Combine(BackEnd.RepositoryRoot, "001_garbeRexThyroid", "src", "Assets", "r_uoq.png"));
            phone.Tap("Add image");
            phone.Tap("Add image");
            phone.Tap("View PDF");

            Assert.Empty(phone.Alerts);
            // Only the two picks made with a file add pages, one each, and the images title still
            // appears once.
            Assert.Equal(pages + 2, PageCount(phone));
            var text = PdfText(ReportPath($"Echography_{exam.Id}.pdf"));
            Assert.Single(Regex.Matches(text, Regex.Escape(TextResource.EchographyPdf_ImagesTitle)));
        }

        [Fact]
        public void PrintHandsTheReportToThePrinter()
        {
            using var backEnd = new BackEnd();
            var phone = OpenExam(backEnd, out var exam);
            phone.Tap("View PDF");

            phone.Tap("Print");

            var name = $"Echography_{exam.Id}.pdf";
            // The printed copy must match the saved report byte for byte.
            Assert.Equal(File.ReadAllBytes(ReportPath(name)), File.ReadAllBytes(ReportPath(Path.Combine("printed", name))));
        }

        [Fact]
        public void ShareHandsTheReportToTheShareSheet()
        {
            using var backEnd = new BackEnd();
            var phone = OpenExam(backEnd, out var exam);
            phone.Tap("View PDF");

            phone.Tap("Share");

            var name = $"Echography_{exam.Id}.pdf";
            // The shared copy in outbox must match the saved report byte for byte.
            Assert.Equal(File.ReadAllBytes(ReportPath(name)), File.ReadAllBytes(ReportPath(Path.Combine("outbox", name))));
        }

        [Fact]
        public void ASideWithoutNodulesEndsBelowItsTitleAndANoduleWithoutTopographyGetsNoPicture()
        {
            using var backEnd = new BackEnd();
            var phone = OpenExam(backEnd, out var exam, nodules: false);

            // No nodules: each side ends below its own title, so the isthmus starts below both.
            phone.Tap("View PDF");
            var words = PdfText(ReportPath($"Echography_{exam.Id}.pdf"), "-bbox ");
            float Top(string word) => float.Parse(Regex.Match(words, $"yMin=\"([0-9.]+)\"[^>]*>{Regex.Escape(word)}<").Groups[1].Value, CultureInfo.InvariantCulture);
            // The yMin value grows down the page, so a larger Top means lower on the page: section
            // 5 must start below both 3 and 4.
            Assert.True(Top("5.") > Top("3.") && Top("5.") > Top("4."), words);

            // A nodule without topography: the report is made with its picture cell empty.
            Repository.SaveEchographyNoduleAsync(new EchographyNodule { EchographyId = exam.Id, Number = 1, NoduleSide = 0 }).GetAwaiter().GetResult();
            // The old report is deleted so that View PDF builds it again with the new nodule. The
            // two Backs return to the exams list, and View reopens the exam.
            File.Delete(ReportPath($"Echography_{exam.Id}.pdf"));
            phone.Back();
            phone.Back();
            phone.Tap("View");
            phone.Tap("View PDF");
            Assert.Empty(phone.Alerts);
            Assert.Contains("PdfViewer 2 page(s)", phone.Screen);
        }

        [Fact]
        public void AMissingReportIsBuiltAgainAndThePdfPageAlertsWithoutIt()
        {
            using var backEnd = new BackEnd();
            var phone = OpenExam(backEnd, out var exam);
            phone.Tap("View PDF");
            var name = $"Echography_{exam.Id}.pdf";
            phone.Back();

            // The first deletion shows the exam page building the report again on demand.
            File.Delete(ReportPath(name));
            phone.Tap("View PDF");
            Assert.Contains("PdfViewer 2 page(s)", phone.Screen);

            File.Delete(ReportPath(name));
            // PdfPage is pushed directly with the name, bypassing the exam page that would rebuild
            // the file. The push is queued on the main thread, and RunUntilIdle runs it before the
            // checks.
            Device.BeginInvokeOnMainThread(async () => await TinyIoCContainer.Current.Resolve<INavigationService>()
                .PushAsync<PdfPage>(new NavigationParameters { { NavigationParameters.ECHOGRAPHY_PDF_NAME_KEY, name } }));
            phone.RunUntilIdle();

            Assert.Contains(phone.Alerts, a => a.Contains(TextResource.MessagePdfNotFound));
            Assert.Contains(phone.Items, i => i.Text.Contains("Print") && i.Text.Contains("(disabled)"));
            Assert.Contains(phone.Items, i => i.Text.Contains("Share") && i.Text.Contains("(disabled)"));
        }

        private static IDatabaseRepository Repository => TinyIoCContainer.Current.Resolve<IDatabaseRepository>();

        /// <summary>
        /// Starts the app with a saved exam of a woman, with scores and (unless told not to) a
        /// nodule in each lobe, and opens it from the exams list.
        /// </summary>
        private Phone OpenExam(BackEnd backEnd, out Echography exam, bool nodules = true)
        {
            var phone = TestApp.Start(_output, backEnd);
            var patient = new Patient { FirstName = "Ana", LastName = "Popescu", BirthDate = new DateTime(1980, 6, 15), Sex = 1 };
            Repository.SavePatientAsync(patient).GetAwaiter().GetResult();
            // The exam is dated today and carries three scores; the view test looks for each of
            // them in the text.
            exam = new Echography { PatientId = patient.Id, EchographyDate = DateTime.Today, Tirads = "4b", AcrTirads = "TR4", EuTirads = "EU-TIRADS 5" };
            Repository.SaveEchographyAsync(exam).GetAwaiter().GetResult();
            // Ids from MockComboData: topography 199/207, present cyst 24, irregular contour 26.
            if (nodules)
            {
                Repository.SaveEchographyNoduleAsync(new EchographyNodule { EchographyId = exam.Id, Number = 1, NoduleSide = 0, TopographyId = 199, NoduleTransonicId = 24 }).GetAwaiter().GetResult();
                Repository.SaveEchographyNoduleAsync(new EchographyNodule { EchographyId = exam.Id, Number = 1, NoduleSide = 1, TopographyId = 207, PeripheralContourId = 26 }).GetAwaiter().GetResult();
            }

            phone.Tap("Ultrasound exams");
            phone.Tap("<DownIcon>");
            phone.Tap("View");
            Assert.Equal("EchographyPage", phone.PageName());
            return phone;
        }

        /// <summary>
        /// Resolved from the container on each call, so it points at the started app's data
        /// directory.
        /// </summary>
        private static string ReportPath(string name) => Path.Combine(TinyIoCContainer.Current.Resolve<IFileSystemService>().GetAppDataDirectory(), name);

        /// <summary>
        /// Reads the page count from the viewer's screen text, for example 2 from "PdfViewer 2
        /// page(s)".
        /// </summary>
        private static int PageCount(Phone phone) => int.Parse(Regex.Match(phone.Screen, @"PdfViewer (\d+) page").Groups[1].Value);

        /// <summary>The PDF's text by poppler's pdftotext, with the options given (e.g. the words' boxes).</summary>
        private static string PdfText(string path, string options = "")
        {
            // Options are joined straight onto the quoted path, so a non-empty option string must
            // end in a space. The trailing "-" sends the text to standard output.
            using var process = Process.Start(new ProcessStartInfo("pdftotext", $"{options}\"{path}\" -") { RedirectStandardOutput = true });
            // Standard output is read to the end before WaitForExit, so a large output can't stall
            // on a full pipe.
            var text = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return text;
        }

        /// <summary>
        /// Whether the first page, drawn in grey at 144 dpi by poppler's pdftoppm, is dark at the point
        /// (in pt) or half a point to its side.
        /// </summary>
        private static bool DarkAt(string path, float x, float y)
        {
            // The image name is the PDF path without its extension; -singlefile writes it with a
            // .pgm extension because of -gray.
            var image = Path.ChangeExtension(path, null);
            Process.Start("pdftoppm", $"-r 144 -gray -f 1 -l 1 -singlefile \"{path}\" \"{image}\"").WaitForExit();
            var pixels = File.ReadAllBytes(image + ".pgm");
            // The header: P5, width, height and 255, each ending in a white space.
            var header = Encoding.ASCII.GetString(pixels, 0, 32).Split(new[] { ' ', '\n' }, 4);
            // The pixel data begins after the three header fields plus "255" and four separators,
            // hence the 7. For "P5\n1224 1584\n255\n" that is 2 + 4 + 4 + 7 = 17.
            int width = int.Parse(header[1]), start = header[0].Length + header[1].Length + header[2].Length + 7;
            // At 144 dpi a point is 2 pixels, so y = 499.3 falls on pixel row 998 of a row-major,
            // one-byte-per-pixel image.
            int row = start + (int)(y * 2) * width;
            // Checks three columns centred on x, that is half a point to each side. A grey value
            // under 128 on the 0 to 255 scale counts as dark.
            return Enumerable.Range((int)(x * 2) - 1, 3).Any(column => pixels[row + column] < 128);
        }
    }
}
