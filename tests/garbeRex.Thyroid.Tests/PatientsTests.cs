using System;
using System.IO;
using System.Linq;
using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Translations;
using SQLite;
using StandInPhone;
using TinyIoC;
using Xunit;
using Xunit.Abstractions;

namespace garbeRex.Thyroid.Tests
{
    public class PatientsTests
    {
        private readonly ITestOutputHelper _output;

        public PatientsTests(ITestOutputHelper output) => _output = output;

        /// <summary>
        /// Resolved from the shared container on every use, so it is the repository of the app that
        /// was started.
        /// </summary>
        private static IDatabaseRepository Repository => TinyIoCContainer.Current.Resolve<IDatabaseRepository>();

        /// <summary>
        /// The same object is returned so callers can read its Id afterwards. The helper sets no
        /// Sex, so the form asks for a gender before it can save an edit.
        /// </summary>
        private static Patient Store(string firstName, string lastName, string phoneNumber, string city)
        {
            var patient = new Patient { FirstName = firstName, LastName = lastName, PhoneNumber = phoneNumber, City = city, BirthDate = new DateTime(1980, 1, 1) };
            Repository.SavePatientAsync(patient).GetAwaiter().GetResult();
            return patient;
        }

        /// <summary>
        /// Null when no patient has that first name; SingleOrDefault throws when two share it, so
        /// the tests keep first names unique.
        /// </summary>
        private static Patient Stored(string firstName) => Repository.GetPatientsAsync().GetAwaiter().GetResult().SingleOrDefault(p => p.FirstName == firstName);

        /// <summary>Types into the form field shown under the label.</summary>
        private static void Fill(Phone phone, string label, string value) => phone.Type(phone.IndexOf<Xamarin.Forms.Label>(label) + 1, value);

        /// <summary>
        /// Each call sets the search text, so passing an empty string clears the filter.
        /// </summary>
        private static void Search(Phone phone, string text) => phone.Type(phone.IndexOf<Xamarin.Forms.SearchBar>(""), text);

        [Fact]
        public void ListShowsEachPatientAndSearchMatchesFirstNameLastNameOrPhoneWhateverTheCase()
        {
            using var backEnd = new BackEnd();
            var phone = TestApp.Start(_output, backEnd);
            Store("Ana", "Ionescu", "0722111222", "Cluj");
            Store("Mihai", "Pop", "0733999888", "Iasi");
            phone.Tap("Patients");

            // The birth date is 1 January, so the year difference is the full age: in 2025 the row
            // reads "Ana Ionescu ( Cluj 45 )".
            var age = DateTime.Now.Year - 1980;
            Assert.Contains($"Ana Ionescu ( Cluj {age} )", phone.Screen);
            Assert.Contains("\"0722111222\"", phone.Screen);
            Assert.Contains($"Mihai Pop ( Iasi {age} )", phone.Screen);

            // The search ignores case and matches first name, last name or phone number; the three
            // searches below each hit a different field.
            Search(phone, "IONESCU");
            Assert.Contains("Ana Ionescu", phone.Screen);
            Assert.DoesNotContain("Mihai", phone.Screen);
            Search(phone, "mihai");
            Assert.Contains("Mihai Pop", phone.Screen);
            Assert.DoesNotContain("Ana", phone.Screen);
            Search(phone, "0722");
            Assert.Contains("Ana Ionescu", phone.Screen);
            Assert.DoesNotContain("Mihai", phone.Screen);
            Search(phone, "");
            Assert.Contains("Ana Ionescu", phone.Screen);
            Assert.Contains("Mihai Pop", phone.Screen);

            // The search is kept after a delete and after a save.
            Store("Anca", "Marin", "0744555666", "Arad");
            // These two are stored after the list has loaded; Back and a fresh tap on Patients
            // reload it.
            Store("Radu", "Sirbu", "0755000111", "Brasov");
            phone.Back();
            phone.Tap("Patients");
            // "an" matches only Ana and Anca. The first row's actions belong to Ana, so the
            // confirmed delete removes her and leaves Anca shown with the filter still in place.
            Search(phone, "an");
            phone.Tap("<DownIcon>");
            phone.AnswerNextAlert(true);
            phone.Tap(TextResource.Delete);
            Assert.Contains("Anca Marin", phone.Screen);
            Assert.DoesNotContain("Ana Ionescu", phone.Screen);
            Assert.DoesNotContain("Mihai", phone.Screen);
            // Anca has no sex stored, so a gender must be picked before Save is enabled.
            phone.Tap("<DownIcon>");
            phone.Tap(TextResource.Edit);
            phone.Tap(TextResource.GenderWoman);
            phone.Tap(TextResource.Save);
            Assert.Contains("Anca Marin", phone.Screen);
            Assert.DoesNotContain("Mihai", phone.Screen);

            // With an empty search each delete hands the list view another list: a real one redraws only then.
            Search(phone, "");
            foreach (var name in new[] { "Mihai Pop", "Radu Sirbu" })
            {
                // The item just above the name is its Cell, whose Parent is the ListView. Its
                // ItemsSource is kept so that after the delete the test can check it was replaced
                // rather than changed in place.
                var list = (Xamarin.Forms.ListView)((Xamarin.Forms.Cell)phone.Items[phone.IndexOf(name) - 1].Element).Parent;
                var shown = list.ItemsSource;
                // The item two after the name is the one this test taps to open that row's
                // actions.
                phone.Tap(phone.IndexOf(name) + 2);
                phone.AnswerNextAlert(true);
                phone.Tap(TextResource.Delete);
                Assert.NotSame(shown, list.ItemsSource);
                Assert.DoesNotContain(name, phone.Screen);
            }
        }

        [Fact]
        public void ExpandShowsActionsAndHidesAddWhileOpenAndHistoryOpensThePatientsExams()
        {
            // Only Mihai has an exam, dated 5 March 2024, so the history page must show that date
            // and not Ana's name.
            using var backEnd = new BackEnd();
            var phone = TestApp.Start(_output, backEnd);
            var ana = Store("Ana", "Ionescu", "0722111222", "Cluj");
            var mihai = Store("Mihai", "Pop", "0733999888", "Iasi");
            Repository.SaveEchographyAsync(new Echography { PatientId = mihai.Id, EchographyDate = new DateTime(2024, 3, 5) }).GetAwaiter().GetResult();
            phone.Tap("Patients");
            // A row's actions stay hidden until the row is expanded.
            Assert.Equal(-1, phone.IndexOf(TextResource.PatientsPage_History));

            phone.Tap("<DownIcon>");
            Assert.Contains(TextResource.PatientsPage_History, phone.Screen);
            Assert.Contains(TextResource.Edit, phone.Screen);
            Assert.Contains(TextResource.Delete, phone.Screen);
            // While a row is open the add icon is gone; it comes back when the same icon collapses
            // the row.
            Assert.Equal(-1, phone.IndexOf("<AddIcon>"));
            phone.Tap("<DownIcon>");
            Assert.Equal(-1, phone.IndexOf(TextResource.PatientsPage_History));
            Assert.NotEqual(-1, phone.IndexOf("<AddIcon>"));

            // The last expander belongs to Mihai, the second patient stored.
            phone.Tap(phone.Items.Last(i => i.Text.Contains("<DownIcon>")).Index);
            phone.Tap(TextResource.PatientsPage_History);
            Assert.Equal("EchographiesPage", phone.PageName());
            Assert.Contains("05.03.2024", phone.Screen);
            Assert.DoesNotContain(ana.FullName, phone.Screen);
        }

        [Fact]
        public void DeleteAnsweredNoKeepsThePatientAndYesRemovesItWithItsExamsAndNodules()
        {
            using var backEnd = new BackEnd();
            var phone = TestApp.Start(_output, backEnd);
            var ana = Store("Ana", "Ionescu", "0722111222", "Cluj");
            var exam = new Echography { PatientId = ana.Id };
            // The exam carries a nodule, so the delete must cascade from patient to exams to
            // nodules.
            exam.Nodules.Add(new EchographyNodule());
            Repository.SaveEchographyAsync(exam).GetAwaiter().GetResult();
            phone.Tap("Patients");
            phone.Tap("<DownIcon>");

            // The answer is queued before the tap because the confirmation shows during the tap.
            phone.AnswerNextAlert(false);
            phone.Tap(TextResource.Delete);
            Assert.Contains(phone.Alerts, a => a.Contains(string.Format(TextResource.MessageConfirmDeletePatient, "Ana Ionescu")));
            Assert.NotNull(Stored("Ana"));
            Assert.Contains("Ana Ionescu", phone.Screen);

            phone.AnswerNextAlert(true);
            phone.Tap(TextResource.Delete);
            Assert.Null(Stored("Ana"));
            Assert.DoesNotContain("Ana Ionescu", phone.Screen);
            Assert.Empty(Repository.GetEchographiesAsync().GetAwaiter().GetResult());
            // Nodules are counted straight from the database file in GARBEREX_DATA_DIR, since once
            // the exams are gone nothing left in the repository leads to them.
            var database = Path.Combine(Environment.GetEnvironmentVariable("GARBEREX_DATA_DIR"), "garbeRexThyroid.db3");
            using var connection = new SQLiteConnection(database);
            Assert.Equal(0, connection.Table<EchographyNodule>().Count());
        }

        [Fact]
        public void AddSavesEveryFieldOnceASexIsChosenAndEditUpdatesThePatient()
        {
            using var backEnd = new BackEnd();
            var phone = TestApp.Start(_output, backEnd);
            phone.Tap("Patients");

            phone.Tap("<AddIcon>");
            Assert.Equal("PatientPage", phone.PageName());
            // A new patient's birth date starts at 1 January, twenty years back: in 2025 it is
            // 2005-01-01.
            Assert.Contains($"DatePicker {DateTime.Now.Year - 20}-01-01", phone.Screen);
            Fill(phone, TextResource.FirstName, "Ana");
            Fill(phone, TextResource.LastName, "Ionescu");
            Fill(phone, TextResource.BirthDate, "1975-06-15");
            Fill(phone, TextResource.PhoneNumber, "0722111222");
            Fill(phone, TextResource.Email, "ana@example.ro");
            Fill(phone, TextResource.Street, "Str. Mare 1");
            Fill(phone, TextResource.PostalCode, "400001");
            Fill(phone, TextResource.City, "Cluj");
            Fill(phone, TextResource.Country, "Romania");
            Fill(phone, TextResource.Ocupation, "Teacher");
            // Every text field is filled, but Save stays disabled and tapping it keeps the form
            // open until a sex is chosen.
            Assert.Contains($"\"{TextResource.Save}\" (disabled)", phone.Screen);
            phone.Tap(TextResource.Save);
            Assert.Equal("PatientPage", phone.PageName());

            phone.Tap(TextResource.GenderWoman);
            phone.Tap(TextResource.Save);
            Assert.Equal("PatientsPage", phone.PageName());
            Assert.Contains("Ana Ionescu ( Cluj", phone.Screen);
            var ana = Stored("Ana");
            // GenderWoman is stored as Sex 1, the Country field lands in State, and the postal
            // code text "400001" becomes the number 400001.
            Assert.Equal(
                ("Ionescu", 1, new DateTime(1975, 6, 15), "0722111222", "ana@example.ro", "Str. Mare 1", 400001, "Cluj", "Romania", "Teacher"),
                (ana.LastName, ana.Sex, ana.BirthDate, ana.PhoneNumber, ana.Email, ana.Street, ana.PostalCode, ana.City, ana.State, ana.Ocupation));

            phone.Tap("<DownIcon>");
            phone.Tap(TextResource.Edit);
            Assert.Contains("Entry \"Ana\"", phone.Screen);
            Assert.Contains("Entry \"400001\"", phone.Screen);
            Assert.Contains("DatePicker 1975-06-15", phone.Screen);
            Assert.Contains($"RadioButton (o) \"{TextResource.GenderWoman}\"", phone.Screen);
            Fill(phone, TextResource.City, "Iasi");
            // The label is quoted as the screen shows it, so the tap picks the item with exactly
            // that text.
            phone.Tap($"\"{TextResource.GenderMan}\"");
            phone.Tap(TextResource.Save);
            Assert.Equal("PatientsPage", phone.PageName());
            Assert.Contains("Ana Ionescu ( Iasi", phone.Screen);
            var edited = Repository.GetPatientsAsync().GetAwaiter().GetResult().Single();
            // The edit keeps the same Id, and GenderMan is stored as Sex 0.
            Assert.Equal((ana.Id, "Iasi", 0), (edited.Id, edited.City, edited.Sex));
        }

        [Fact]
        public void PostalCodeThatIsNotANumberIsStoredAsNone()
        {
            using var backEnd = new BackEnd();
            var phone = TestApp.Start(_output, backEnd);
            Store("Ana", "Ionescu", "0722111222", "Cluj");
            phone.Tap("Patients");
            phone.Tap("<DownIcon>");
            phone.Tap(TextResource.Edit);
            phone.Tap(TextResource.GenderWoman);

            // Postal code text that doesn't parse as a number is saved as 0.
            Fill(phone, TextResource.PostalCode, "CB-12");
            phone.Tap(TextResource.Save);

            Assert.Equal(0, Stored("Ana").PostalCode);
            phone.Tap("<DownIcon>");
            phone.Tap(TextResource.Edit);
            // A stored 0 comes back as an empty Entry, not as "0".
            Assert.Equal("Entry \"\"", phone.Items[phone.IndexOf<Xamarin.Forms.Label>(TextResource.PostalCode) + 1].Text);
        }
    }
}
