/*
 * End-to-end tests of the ultrasound exam screens. Each test starts a BackEnd and the app on a
 * Phone with TestApp.Start, seeds patients and exams directly through the IDatabaseRepository
 * resolved from TinyIoCContainer.Current, then taps, types and picks on the screen. It then checks
 * the page shown, the alerts raised and the stored rows. All screen helpers act on the _phone
 * field, so TestApp.Start must run before any of them. SignIn puts a back-end token into the
 * IApplicationStore; without one, the score page alerts instead of showing scores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using garbeRex.Thyroid.Models;
using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Services;
using SQLite;
using StandInPhone;
using TinyIoC;
using Xamarin.Forms;
using Xunit;
using Xunit.Abstractions;
using static garbeRex.Thyroid.Translations.TextResource;

namespace garbeRex.Thyroid.Tests
{
    public class ExamsTests
    {
        /// <summary>
        /// Texts of two medical-history options. They are used both for picking and for checking
        /// the stored PersonalPatologicHistoryText.
        /// </summary>
        private const string Radiation = "Exposure To Ionizing Radiation (E.G., External Beam Radiation)";
        private const string Smoking = "Smoking, Chronic Alcoholism, And Unbalanced Diet";

        private readonly ITestOutputHelper _output;
        /// <summary>
        /// Set by each test from TestApp.Start; every screen helper below acts on it.
        /// </summary>
        private Phone _phone;

        public ExamsTests(ITestOutputHelper output) => _output = output;

        [Fact]
        public void ListShowsEveryExamFromHomeAndOnePatientsFromTheirRow()
        {
            using var backEnd = new BackEnd();
            _phone = TestApp.Start(_output, backEnd);
            // Ana gets an exam with one nodule, right lobe number 2. Ion gets an exam with none.
            AddExam(AddPatient("Ana"), Nodule(NoduleSide.Right, 2));
            AddExam(AddPatient("Ion"));

            // Opened from home, the list groups every patient's exams and has no add icon.
            _phone.Tap("Ultrasound exams");
            Assert.Equal(new[] { "Ana Pop", "Ion Pop" }, GroupNames());
            Assert.Equal(-1, _phone.IndexOf("<AddIcon>"));

            _phone.Back();
            // Reached through Ana's row, the list holds her exams only.
            OpenExams();
            Assert.Equal(new[] { "Ana Pop" }, GroupNames());
            _phone.Tap("<DownIcon>");
            Assert.Equal(-1, _phone.IndexOf("<AddIcon>"));
            _phone.Tap("View");
            Assert.Equal("EchographyPage", _phone.PageName());
            Assert.True(Shows("Ana Pop"), _phone.Screen);

            _phone.Back();
            // The first Delete is refused at its alert, so both exams stay; the second is
            // confirmed.
            _phone.AnswerNextAlert(false);
            _phone.Tap("Delete");
            Assert.Equal(2, Exams().Count);
            _phone.AnswerNextAlert(true);
            _phone.Tap("Delete");
            Assert.Empty(GroupNames());
            Assert.Equal("Ion", Exams().Single().Patient.FirstName);
            // Ana's exam held the only nodule, so deleting the exam also removed its nodule row.
            Assert.Equal(0, Sql(c => c.Table<EchographyNodule>().Count()));
            // With none of Ana's exams left, the add icon is on screen.
            Assert.NotEqual(-1, _phone.IndexOf("<AddIcon>"));
        }

        [Fact]
        public void NewExamWithANoduleOnEachSideGoesThroughTheWizardToItsPageWithScores()
        {
            using var backEnd = new BackEnd();
            _phone = TestApp.Start(_output, backEnd);
            AddPatient("Ana");
            // Signed in so that the score page can fetch its scores from the back end.
            SignIn(backEnd);
            OpenExams();
            _phone.Tap("<AddIcon>");

            Type("Weight", "70", "Height", "175", "Waist", "80");
            // 70 / 1.75² = 70 / 3.0625 = 22.857, shown to two decimals.
            Assert.Equal("22.86", Value("BMI"));
            // The date picker is found by its empty label text.
            _phone.Type(_phone.IndexOf<DatePicker>(""), "2024-03-05");
            _phone.Pick("(Medical history)", Radiation);
            _phone.Pick("(Medical history)", Smoking);
            _phone.Pick("(Clinical exam)", "Cervical Lymphadenopathy");
            Next();
            Type("Length", "4", "Width", "2", "Thickness", "1.5");
            // Matches 4 × 2 × 1.5 × π / 6 = 6.283.
            Assert.Equal("6.28", Value("Volume"));
            Next();
            _phone.Pick("(Echostructure)", "Micronodular");
            Type("Length", "3", "Width", "2", "Thickness", "1");
            Next();
            // Marks two nodules on the map. Their pages follow, the right lobe's first.
            _phone.Tap(_phone.IndexOf<Button>("two.png"));
            _phone.Tap(_phone.IndexOf<Button>("eight.png"));
            Next();
            Assert.True(Shows("Right lobe nodule 2"), _phone.Screen);
            _phone.Pick("(Solid homogeneous)", "Very Hypoechoic");
            Type("Width", "1", "Height", "1", "Craniocaudal", "2");
            // Matches 1 × 1 × 2 × π / 6 = 1.047.
            Assert.Equal("1.05", Value("Volume"));
            Next();
            Assert.True(Shows("Left lobe nodule 7"), _phone.Screen);
            _phone.Pick("(Microcalcifications)", "Presence Of  Microcalcifications");
            Next();
            Type("Length", "0.4");
            Next(2);
            Type("Right common carotid artery", "0.7");
            _phone.Pick("(Bethesda result)", "I. Benign");
            Next();

            Assert.Equal("EchographyPage", _phone.PageName());
            // 9.42 is the two lobe volumes summed (6.28 + 3.14); 4b, TR4 and EU-TIRADS 5 are
            // scores the page shows after the back-end call.
            foreach (var shown in new[] { "Ana Pop", "22.86", "Micronodular", "6.28", "3.14", "9.42", "Very Hypoechoic", "1.05",
                "Presence Of  Microcalcifications", "0.4", "0.7", "I. Benign", "4b", "TR4", "EU-TIRADS 5", "Present" })
            {
                Assert.True(Shows(shown), $"No {shown}:\n{_phone.Screen}");
            }
            var exam = Db.GetEchographyAsync(Exams().Single().Id).GetAwaiter().GetResult();
            // The two history picks are stored as one text joined by Environment.NewLine.
            Assert.Equal($"2024-03-05 80 {Radiation}{Environment.NewLine}{Smoking} Cervical Lymphadenopathy",
                $"{exam.EchographyDate:yyyy-MM-dd} {exam.Waist} {exam.PersonalPatologicHistoryText} {exam.ClinicalExamText}");
            // Each nodule as side, number, solid id and microcalcification id; side 0 is the right
            // lobe. The list is sorted so the storage order doesn't matter.
            Assert.Equal(new[] { "0 2 163 0", "1 7 0 31" }, exam.Nodules.Select(n => $"{n.NoduleSide} {n.Number} {n.NoduleSolidOmogenId} {n.NoduleMicrocalicificationsId}").OrderBy(n => n));
            Assert.Empty(_phone.Alerts);
            _phone.Tap("<CloseIcon>");
            Assert.Equal("HomePage", _phone.PageName());
        }

        /// <summary>
        /// The nodules unmarked on the map are deleted and the new ones added; one page a nodule,
        /// right lobe first, lowest number first, whatever order they were stored in.
        /// </summary>
        [Fact]
        public void EditingAnExamUpdatesItAndItsNodules()
        {
            using var backEnd = new BackEnd();
            _phone = TestApp.Start(_output, backEnd);
            // Both stored nodules carry microcalcification id 31 from Nodule.
            var id = AddExam(AddPatient("Ana"), Nodule(NoduleSide.Right, 5), Nodule(NoduleSide.Left, 7)).Id;
            SignIn(backEnd);
            _phone.Tap("Ultrasound exams");
            _phone.Tap("<DownIcon>");
            _phone.Tap("Edit");

            // AddExam stored a weight of 60.
            Assert.Equal("60", Value("Weight"));
            Type("Weight", "65");
            // Three pages on is the nodule map.
            Next(3);
            // The stored nodules show as marked images.
            Assert.True(_phone.IndexOf<Image>("five.png") >= 0 && _phone.IndexOf<Image>("eight.png") >= 0, _phone.Screen);
            // Unmarks right nodule 5 and marks two new ones.
            _phone.Tap(_phone.IndexOf<Button>("five.png"));
            _phone.Tap(_phone.IndexOf<Button>("two.png"));
            _phone.Tap(_phone.IndexOf<Button>("fourteen.png"));
            foreach (var title in new[] { "Right lobe nodule 2", "Left lobe nodule 1", "Left lobe nodule 7" })
            {
                Next();
                Assert.True(Shows(title), $"Not {title}:\n{_phone.Screen}");
            }
            // Left nodule 7 keeps the microcalcifications it was stored with.
            Assert.Contains("(Microcalcifications) \"Presence Of  Microcalcifications\"", _phone.Screen);
            _phone.Pick("(Nodule shape)", "More Taller Than Wide");
            Next(4);

            Assert.Equal("EchographyPage", _phone.PageName());
            var exam = Db.GetEchographyAsync(id).GetAwaiter().GetResult();
            // Only the shape picked for nodule 7 changed, and the ACR score is now TR5.
            Assert.Equal($"65 {Radiation} TR5", $"{exam.Weight} {exam.PersonalPatologicHistoryText} {exam.AcrTirads}");
            // Right nodule 5 is gone; only left nodule 7 has form id 30.
            Assert.Equal(new[] { "0 2 0", "1 1 0", "1 7 30" }, exam.Nodules.Select(n => $"{n.NoduleSide} {n.Number} {n.NoduleFormId}").OrderBy(n => n));
            // Three rows in the table means nodule 5's row was deleted, not just detached from the
            // exam.
            Assert.Equal(3, Sql(c => c.Table<EchographyNodule>().Count()));
            Assert.Single(Exams());
        }

        [Fact]
        public void LobeDimensionsOutsideZeroToSixCentimetresStopTheWizardWithAnAlert()
        {
            using var backEnd = new BackEnd();
            _phone = TestApp.Start(_output, backEnd);
            AddPatient("Ana");
            OpenExams();
            _phone.Tap("<AddIcon>");
            Next();

            // 6.5 cm is over the limit: Next stays on the right lobe page and alerts, naming
            // Thickness.
            Type("Thickness", "6.5");
            Next();
            Assert.Equal("EchoRightThyroidLobePage", _phone.PageName());
            Assert.Contains(string.Format(LobeValuesMessage, Thickness_cm), _phone.Alerts.Last());
            // 6 passes, and so does 0 below, so both ends of the range are accepted.
            Type("Thickness", "6");
            Next();
            Type("Width", "7");
            Next();
            Assert.Equal("EchoLeftThyroidLobePage", _phone.PageName());
            Assert.Contains(string.Format(LobeValuesMessage, Width_cm), _phone.Alerts.Last());
            Type("Width", "0");
            Next();
            Assert.Equal("NoduleGraphicalLocalizationPage", _phone.PageName());
        }

        [Fact]
        public void ScorePageRefreshesAnExpiredTokenAndRetries()
        {
            // Tokens live one second, and the 1.5 s sleep lets this one expire before the score
            // page calls the back end.
            using var backEnd = new BackEnd(("GARBEREX_API_TOKEN_SECONDS", "1"));
            _phone = TestApp.Start(_output, backEnd);
            AddPatient("Ana");
            var token = SignIn(backEnd);
            Thread.Sleep(1500);

            OpenScorePageForANewExam();

            Assert.Empty(_phone.Alerts);
            Assert.True(Shows("Absent"), _phone.Screen);
            var stored = TinyIoCContainer.Current.Resolve<IApplicationStore>().GetAuthorizationToken();
            // The refresh replaced both the access token and the refresh token.
            Assert.NotEqual(token.AccessToken, stored.AccessToken);
            Assert.NotEqual(token.RefreshToken, stored.RefreshToken);

            // Every token expired when issued: each refresh is followed by another 401, and the
            // refreshes stop once the attempts are used up.
            using var expiring = new BackEnd(("GARBEREX_API_TOKEN_SECONDS", "0"));
            _phone = TestApp.Start(_output, expiring);
            AddPatient("Ana");
            SignIn(expiring);
            OpenScorePageForANewExam();
            // Exactly one failure alert, so the retries end without one alert per attempt.
            Assert.Contains(MessageGetEchographyScoreFailed, _phone.Alerts.Single());
        }

        [Fact]
        public void ScorePageWithoutTokenOrOfflineAlertsAndNextStillSavesTheExam()
        {
            using var backEnd = new BackEnd();
            _phone = TestApp.Start(_output, backEnd);
            AddPatient("Ana");

            OpenScorePageForANewExam();
            // With no stored token, the score page alerts but still lets the wizard go on.
            Assert.Contains(MessageEchoScoreAuthentication, _phone.Alerts.Single());
            Next();
            Assert.Equal("EchoExtraInfoPage", _phone.PageName());
            // Leaving the score page saved the exam.
            Assert.Single(Exams());

            Next();
            // The close icon returns home, ready to start a second exam.
            _phone.Tap("<CloseIcon>");
            SignIn(backEnd);
            _phone.SetOnline(false);
            OpenScorePageForANewExam();
            Assert.Contains(MessageNoInternetConnection, _phone.Alerts.Last());
            Next();
            Assert.Equal("EchoExtraInfoPage", _phone.PageName());
            // Neither exam got a diffuse-disease value, since no scores were fetched.
            Assert.Equal(new string[] { null, null }, Exams().Select(e => e.DiffuseDisease));
        }

        private static IDatabaseRepository Db => TinyIoCContainer.Current.Resolve<IDatabaseRepository>();

        private static List<Echography> Exams() => Db.GetEchographiesAsync().GetAwaiter().GetResult();

        private static T Sql<T>(Func<SQLiteConnection, T> query)
        {
            // A separate SQLite connection on the repository's file, disposed after the query.
            using var connection = new SQLiteConnection(Db.GetDatabasePath());
            return query(connection);
        }

        private static Patient AddPatient(string firstName)
        {
            // Every patient is surnamed Pop, which makes the group names "Ana Pop" and "Ion Pop".
            var patient = new Patient { FirstName = firstName, LastName = "Pop", Sex = 1, BirthDate = new DateTime(1980, 1, 2) };
            Db.SavePatientAsync(patient).GetAwaiter().GetResult();
            return patient;
        }

        /// <summary>
        /// Every helper nodule carries microcalcification id 31, which the edit test expects to
        /// survive.
        /// </summary>
        private static EchographyNodule Nodule(NoduleSide side, int number) =>
            new EchographyNodule { NoduleSide = (int)side, Number = number, NoduleMicrocalicificationsId = 31 };

        /// <summary>A stored exam: 60 kg, the radiation history (picked and its text).</summary>
        private static Echography AddExam(Patient patient, params EchographyNodule[] nodules)
        {
            // Dated 2024-05-06 and stored with its nodules in one save, so the nodules get this
            // exam's id.
            var exam = new Echography
            {
                PatientId = patient.Id, EchographyDate = new DateTime(2024, 5, 6), Weight = 60,
                PersonalPatologicHistoryId = 135, PersonalPatologicHistoryText = Radiation, Nodules = nodules.ToList(),
            };
            Db.SaveEchographyAsync(exam).GetAwaiter().GetResult();
            return exam;
        }

        private static garbeRex.Shared.Models.Token SignIn(BackEnd backEnd)
        {
            var token = backEnd.NewToken();
            // Stores the token the way the app keeps it, so the score page finds it.
            TinyIoCContainer.Current.Resolve<IApplicationStore>().StoreAuthorizationTokenAsync(token).GetAwaiter().GetResult();
            return token;
        }

        /// <summary>Home -> Patients -> the first patient's row -> its exams.</summary>
        private void OpenExams()
        {
            _phone.Tap("Patients");
            _phone.Tap("<DownIcon>");
            _phone.Tap("History");
        }

        /// <summary>From home, a new exam with no nodules for the first patient, up to its scores.</summary>
        private void OpenScorePageForANewExam()
        {
            OpenExams();
            _phone.Tap("<AddIcon>");
            // With no nodules marked, five pages lead from the general page to the scores.
            Next(5);
            Assert.Equal("EchoScorePage", _phone.PageName());
        }

        private string[] GroupNames() =>
            _phone.Items.Where(i => i.Text.StartsWith("Group")).Select(i => _phone.Items[i.Index + 1].Text.Split('"')[1]).ToArray();

        /// <summary>
        /// Finds a Label whose text shows the value in quotes, as the phone lists it.
        /// </summary>
        private bool Shows(string text) => _phone.IndexOf<Label>($"\"{text}\"") >= 0;

        private void Next(int pages = 1)
        {
            for (int page = 0; page < pages; page++)
            {
                _phone.Tap("<RightIcon>");
            }
        }

        /// <summary>Types each value into the entry after its label.</summary>
        private void Type(params string[] labelsAndValues)
        {
            for (int i = 0; i < labelsAndValues.Length; i += 2)
            {
                // The entry is taken to be the item just after its label.
                _phone.Type(_phone.IndexOf<Label>(labelsAndValues[i]) + 1, labelsAndValues[i + 1]);
            }
        }

        /// <summary>
        /// Reads the text of the entry that follows the label.
        /// </summary>
        private string Value(string label) => ((Entry)_phone.Items[_phone.IndexOf<Label>(label) + 1].Element).Text;
    }
}
