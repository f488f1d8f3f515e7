using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using garbeRex.Thyroid.Helpers;
using garbeRex.Thyroid.Models;
using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Repository.Models.ComboData;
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
            var saved = Repository.GetEchographyAsync(exam.Id).GetAwaiter().GetResult().PdfName;
            var text = PdfText(ReportPath(saved));
            Assert.Contains("Popescu", text);
            Assert.Contains("Ana", text);
            Assert.Contains("4b", text);
            Assert.Contains("TR4", text);
            Assert.Contains("EU-TIRADS 5", text);
        }

        [Fact]
        public void AddImageAppendsAPageAndTheImagesTitleOnlyOnce()
        {
            using var backEnd = new BackEnd();
            var phone = OpenExam(backEnd, out var exam);
            phone.Tap("View PDF");
            var pages = PageCount(phone);
            phone.Back();

            phone.Tap("Add image");
            Environment.SetEnvironmentVariable("GARBEREX_GALLERY_FILE", Path.Combine(BackEnd.RepositoryRoot, "001_garbeRexThyroid", "src", "Assets", "r_uoq.png"));
            phone.Tap("Add image");
            phone.Tap("Add image");
            phone.Tap("View PDF");

            Assert.Empty(phone.Alerts);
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
            Assert.Equal(File.ReadAllBytes(ReportPath(name)), File.ReadAllBytes(ReportPath(Path.Combine("outbox", name))));
        }

        [Fact]
        public void ANoduleGridThatDoesNotFitItsPageGoesOnOnTheNext()
        {
            // Two nodules in the right lobe: the second grid does not fit below the first.
            var exam = new Echography { Patient = new Patient { LastName = "Popescu" } };
            exam.Nodules.Add(new EchographyNodule { NoduleSide = 0, Topography = new Topography { Id = 199, Name = "UOQ" } });
            exam.Nodules.Add(new EchographyNodule { NoduleSide = 0, Topography = new Topography { Id = 202, Name = "UIQ" } });

            var path = Path.GetTempFileName();
            using (var pdf = new PdfGenerator().Create(exam))
            {
                File.WriteAllBytes(path, ((MemoryStream)pdf).ToArray());
            }

            // The second nodule starts on the first page and ends on the second.
            var firstPage = PdfText(path, 1);
            var secondPage = PdfText(path, 2);
            Assert.Contains("UIQ", firstPage);
            Assert.Single(Regex.Matches(firstPage, TextResource.EchoFpl_AdenopathyCountourTitle));
            Assert.Contains(TextResource.EchoFpl_AdenopathyCountourTitle, secondPage);
        }

        [Fact]
        public void AMissingReportIsBuiltAgainAndThePdfPageAlertsWithoutIt()
        {
            using var backEnd = new BackEnd();
            var phone = OpenExam(backEnd, out var exam);
            phone.Tap("View PDF");
            var name = $"Echography_{exam.Id}.pdf";
            phone.Back();

            File.Delete(ReportPath(name));
            phone.Tap("View PDF");
            Assert.Contains("PdfViewer 2 page(s)", phone.Screen);

            File.Delete(ReportPath(name));
            Device.BeginInvokeOnMainThread(async () => await TinyIoCContainer.Current.Resolve<INavigationService>()
                .PushAsync<PdfPage>(new NavigationParameters { { NavigationParameters.ECHOGRAPHY_PDF_NAME_KEY, name } }));
            phone.RunUntilIdle();

            Assert.Contains(phone.Alerts, a => a.Contains(TextResource.MessagePdfNotFound));
            Assert.Contains(phone.Items, i => i.Text.Contains("Print") && i.Text.Contains("(disabled)"));
            Assert.Contains(phone.Items, i => i.Text.Contains("Share") && i.Text.Contains("(disabled)"));
        }

        private static IDatabaseRepository Repository => TinyIoCContainer.Current.Resolve<IDatabaseRepository>();

        /// <summary>
        /// Starts the app with a saved exam of a patient, with scores and a nodule in each lobe,
        /// and opens it from the exams list.
        /// </summary>
        private Phone OpenExam(BackEnd backEnd, out Echography exam)
        {
            var phone = TestApp.Start(_output, backEnd);
            var patient = new Patient { FirstName = "Ana", LastName = "Popescu", BirthDate = new DateTime(1980, 6, 15) };
            Repository.SavePatientAsync(patient).GetAwaiter().GetResult();
            exam = new Echography { PatientId = patient.Id, EchographyDate = DateTime.Today, Tirads = "4b", AcrTirads = "TR4", EuTirads = "EU-TIRADS 5" };
            Repository.SaveEchographyAsync(exam).GetAwaiter().GetResult();
            // Ids from MockComboData: topography 199/207, present cyst 24, irregular contour 26.
            Repository.SaveEchographyNoduleAsync(new EchographyNodule { EchographyId = exam.Id, Number = 1, NoduleSide = 0, TopographyId = 199, NoduleTransonicId = 24 }).GetAwaiter().GetResult();
            Repository.SaveEchographyNoduleAsync(new EchographyNodule { EchographyId = exam.Id, Number = 1, NoduleSide = 1, TopographyId = 207, PeripheralContourId = 26 }).GetAwaiter().GetResult();

            phone.Tap("Ultrasound exams");
            phone.Tap("<DownIcon>");
            phone.Tap("View");
            Assert.Equal("EchographyPage", phone.PageName());
            return phone;
        }

        private static string ReportPath(string name) => Path.Combine(TinyIoCContainer.Current.Resolve<IFileSystemService>().GetAppDataDirectory(), name);

        private static int PageCount(Phone phone) => int.Parse(Regex.Match(phone.Screen, @"PdfViewer (\d+) page").Groups[1].Value);

        /// <summary>The PDF's text by poppler's pdftotext, of one page or of all.</summary>
        private static string PdfText(string path, int page = 0)
        {
            var pages = page > 0 ? $"-f {page} -l {page} " : "";
            using var process = Process.Start(new ProcessStartInfo("pdftotext", $"{pages}\"{path}\" -") { RedirectStandardOutput = true });
            var text = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return text;
        }
    }
}
