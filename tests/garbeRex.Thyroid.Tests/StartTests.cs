using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Repository.Models.ComboData;
using garbeRex.Thyroid.Services;
using TinyIoC;
using Xunit;
using Xunit.Abstractions;

namespace garbeRex.Thyroid.Tests
{
    public class StartTests
    {
        private readonly ITestOutputHelper _output;

        public StartTests(ITestOutputHelper output) => _output = output;

        [Fact]
        public void FirstStartStoresListsVersionAndCultureThenShowsHome()
        {
            using var backEnd = new BackEnd();
            var phone = TestApp.Start(_output, backEnd);

            Assert.Equal("HomePage", phone.PageName());
            // The assertions run right after Start returns, so startup's saves are expected to be
            // finished by then.
            var store = TinyIoCContainer.Current.Resolve<IApplicationStore>();
            Assert.Equal("1.3", store.GetAppVersion());
            Assert.Equal("en-US", store.GetCultureCode());
            var densities = TinyIoCContainer.Current.Resolve<IDatabaseRepository>().GetComboDataAsync<EchoDensity>().GetAwaiter().GetResult();
            Assert.Contains(densities, d => d.Name == "Isoechoic (Normal)");
            Assert.Empty(phone.Alerts);
        }

        [Fact]
        public void FailedListDownloadAlertsAndStillShowsHome()
        {
            // This setting goes only into the back-end process's environment.
            using var backEnd = new BackEnd(("GARBEREX_API_FAIL_OPTIONS", "1"));
            var phone = TestApp.Start(_output, backEnd);

            Assert.Equal("HomePage", phone.PageName());
            Assert.Contains(phone.Alerts, a => a.Contains(Translations.TextResource.MessageComboDataSyncFailed));
            Assert.False(TinyIoCContainer.Current.Resolve<IDatabaseRepository>().ExistsComboDataAsync().GetAwaiter().GetResult());
        }

        [Theory]
        [InlineData("<MenuIcon>", "MenuPage")]
        [InlineData("Patients", "PatientsPage")]
        [InlineData("Ultrasound exams", "EchographiesPage")]
        public void HomeButtonsOpenTheirPages(string button, string page)
        {
            // Each case gets a fresh back end and a new empty data folder, so each one is a first
            // start.
            using var backEnd = new BackEnd();
            var phone = TestApp.Start(_output, backEnd);

            phone.Tap(button);

            Assert.Equal(page, phone.PageName());
        }
    }
}
