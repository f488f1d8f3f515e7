using System;
using System.Globalization;
using System.IO;
using System.Threading;
using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Services;
using garbeRex.Thyroid.Translations;
using StandInPhone;
using TinyIoC;
using Xunit;
using Xunit.Abstractions;

namespace garbeRex.Thyroid.Tests
{
    public class MenuLoginSettingsTests : IDisposable
    {
        private readonly ITestOutputHelper _output;
        // The app's language is process-wide: what a test switches is put back for the next one.
        private readonly CultureInfo _resourceCulture = TextResource.Culture;
        private readonly CultureInfo _uiCulture = Thread.CurrentThread.CurrentUICulture;

        public MenuLoginSettingsTests(ITestOutputHelper output) => _output = output;

        public void Dispose()
        {
            TextResource.Culture = _resourceCulture;
            Thread.CurrentThread.CurrentUICulture = _uiCulture;
        }

        /// <summary>
        /// Resolved from the shared container on every use instead of being cached in a field.
        /// </summary>
        private static IApplicationStore Store => TinyIoCContainer.Current.Resolve<IApplicationStore>();

        /// <summary>
        /// Looks the text up in ro-RO whatever TextResource.Culture is, so a test can find Romanian
        /// labels while its own strings are still English, or after switching back.
        /// </summary>
        private static string Ro(string name) => TextResource.ResourceManager.GetString(name, new CultureInfo("ro-RO"));

        /// <summary>
        /// The page is matched by its title, read from TextResource in the current culture, so it
        /// must be the title as the menu shows it at that moment; a null dataDirectory is passed
        /// through to TestApp.Start.
        /// </summary>
        private Phone StartOn(BackEnd backEnd, string page, string dataDirectory = null)
        {
            var phone = TestApp.Start(_output, backEnd, dataDirectory);
            phone.Tap("<MenuIcon>");
            phone.Tap(page);
            return phone;
        }

        private static void SignIn(Phone phone, string user, string password)
        {
            // The password Entry is taken to be the item right after the user name Entry, so the
            // login form must keep that order.
            var username = phone.IndexOf<Xamarin.Forms.Entry>("");
            phone.Type(username, user);
            phone.Type(username + 1, password);
            phone.Tap(phone.IndexOf<Xamarin.Forms.Button>(TextResource.Login));
        }

        // The language rows are frames with a tap gesture, each just above its label.
        private static void TapLanguage(Phone phone, string language) => phone.Tap(phone.IndexOf(language) - 1);

        [Fact]
        public void MenuOpensSettingsTheSupportDialerAndLogin()
        {
            using var backEnd = new BackEnd();
            var phone = StartOn(backEnd, TextResource.SettingsPage_Title);
            Assert.Equal("SettingsPage", phone.PageName());
            phone.Tap("<LeftIcon>");

            // The dialer is checked through Console output. The StringWriter replaces the
            // process-wide Console only around the tap and is put back in finally, so a throwing
            // tap doesn't leave output redirected.
            var console = Console.Out;
            var dialed = new StringWriter();
            Console.SetOut(dialed);
            try
            {
                phone.Tap(TextResource.PhoneSupport);
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("calling " + Configs.AppConfig.MELNETIX_SUPPORT_PHONE_NUMBER, dialed.ToString());

            phone.Tap(TextResource.Login);
            Assert.Equal("LoginPage", phone.PageName());
        }

        [Fact]
        public void SignInStoresTokenAndUserNameGoesHomeAndFillsTheNameNextTime()
        {
            using var backEnd = new BackEnd();
            // The same fresh temp directory is handed to both starts, so the second start sees
            // what the first one stored.
            var dataDirectory = Directory.CreateTempSubdirectory("garbeRex-test-").FullName;
            var phone = StartOn(backEnd, TextResource.Login, dataDirectory);
            phone.Type(phone.IndexOf<Xamarin.Forms.Entry>(""), "demo");
            // With only the user name typed, Login stays disabled: both fields are needed.
            Assert.Contains("(disabled)", phone.Items[phone.IndexOf<Xamarin.Forms.Button>(TextResource.Login)].Text);

            SignIn(phone, "demo", "demo");

            Assert.Equal("HomePage", phone.PageName());
            Assert.Equal("bearer", Store.GetAuthorizationToken().TokenType);
            Assert.Equal("demo", Store.GetUsername());
            // The second start reuses the directory, and the user name Entry comes up already
            // filled with "demo".
            phone = StartOn(backEnd, TextResource.Login, dataDirectory);
            Assert.True(phone.IndexOf("Entry \"demo\"") >= 0, phone.Screen);
        }

        [Fact]
        public void SignInOfflineOrWithAWrongPasswordAlertsAndStoresNothing()
        {
            using var backEnd = new BackEnd();
            var phone = StartOn(backEnd, TextResource.Login);

            // Offline is checked first, then a wrong password, so each alert comes from its own
            // cause.
            phone.SetOnline(false);
            SignIn(phone, "demo", "demo");
            Assert.Contains(phone.Alerts, a => a.Contains(TextResource.MessageNoInternetConnection));

            phone.SetOnline(true);
            SignIn(phone, "demo", "wrong");
            Assert.Contains(phone.Alerts, a => a.Contains(TextResource.AuthenticationFailed));

            // After both failures the store must still hold neither a token nor a user name.
            Assert.Equal("LoginPage", phone.PageName());
            Assert.Null(Store.GetAuthorizationToken());
            Assert.Null(Store.GetUsername());
        }

        [Fact]
        public void SavingRomanianDownloadsItsListsStoresTheCultureAndShowsHomeInRomanian()
        {
            using var backEnd = new BackEnd();
            var phone = StartOn(backEnd, TextResource.SettingsPage_Title);

            var repository = TinyIoCContainer.Current.Resolve<IDatabaseRepository>();
            TapLanguage(phone, TextResource.Romanian);
            // Tapping a language switches the page text at once, before anything is saved.
            Assert.True(phone.IndexOf(Ro("SettingsPage_Title")) >= 0, phone.Screen);
            // The lists are deleted after the switch but before Save, so the check at the end
            // shows that Save fetched them again for ro-RO.
            repository.DeleteComboDataAsync().GetAwaiter().GetResult();
            phone.Tap(Ro("Save"));

            Assert.Equal("HomePage", phone.PageName());
            Assert.True(phone.IndexOf(Ro("Patients")) >= 0, phone.Screen);
            Assert.Equal("ro-RO", Store.GetCultureCode());
            Assert.True(backEnd.Logged("Options requested for culture 'ro-RO'"));
            Assert.True(repository.ExistsComboDataAsync().GetAwaiter().GetResult());
        }

        [Fact]
        public void OfflineSaveChangesNothingAndBackRestoresTheLanguage()
        {
            using var backEnd = new BackEnd();
            var phone = StartOn(backEnd, TextResource.SettingsPage_Title);
            TapLanguage(phone, TextResource.Romanian);

            phone.SetOnline(false);
            phone.Tap(Ro("Save"));
            // The alert is already in Romanian because the page switched language on the tap, yet
            // the stored culture stays en-US.
            Assert.Contains(phone.Alerts, a => a.Contains(Ro("MessageNoInternetConnectionCultureCodeChage")));
            Assert.Equal("SettingsPage", phone.PageName());
            Assert.Equal("en-US", Store.GetCultureCode());

            // Leaving without a successful save must put the app's text back into the stored
            // language.
            phone.Tap("<LeftIcon>");
            Assert.Equal("MenuPage", phone.PageName());
            Assert.Equal("en-US", TextResource.Culture.Name);
            Assert.True(phone.IndexOf(TextResource.SettingsPage_Title) >= 0, phone.Screen);
        }
    }
}
