// The app's own formatting, cache and sign-out rules that its screens rest on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using TalmeLix.Resources;
using Xunit;

namespace TalmeLix.Tests.App
{
    public class CoreTests
    {
        [Fact]
        public void IcuPluralsPickTheCategoryOfTheLanguageAndFormatTheNumber()
        {
            // AppResources.Culture is static and shared with other tests, so it is saved here and
            // put back in the finally block.
            var culture = AppResources.Culture;
            try
            {
                AppResources.Culture = CultureInfo.GetCultureInfo("en-GB");
                // With 0 filters the label is the bare word, and with 3 the count is appended in
                // brackets, so the plural form can drop the number altogether.
                Assert.Equal("Filter", ConverterHelper.Convert2ICUString("button_filter", ("filters", 0)));
                Assert.Equal("Filter (3)", ConverterHelper.Convert2ICUString("button_filter", ("filters", 3)));
                Assert.Equal("1 day ago", ConverterHelper.Convert2ICUString("label_period_days", ("days", 1)));
                Assert.Equal("0 days ago", ConverterHelper.Convert2ICUString("label_period_days", ("days", 0)));
                // A PluralValue carries the number that picks the plural category together with
                // the text to print, here "1.5", so the output does not depend on how the culture
                // formats doubles.
                Assert.Equal("1.5 miles", ConverterHelper.Convert2ICUString("label_mile", ("miles", new PluralValue<double>(1.5, "1.5"))));

                // French counts 0 as singular.
                AppResources.Culture = CultureInfo.GetCultureInfo("fr-FR");
                Assert.Equal("0 day ago", ConverterHelper.Convert2ICUString("label_period_days", ("days", 0)));
            }
            finally
            {
                AppResources.Culture = culture;
            }
        }

        [Fact]
        public void ValuesAreFormattedInTheCurrentCultureAndResourcesRenderTheirValues()
        {
            // These formatters read CultureInfo.CurrentCulture rather than AppResources.Culture,
            // so that is the value set and restored here.
            var culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-GB");
                // In en-GB the money string puts the ISO currency code before the amount and uses
                // a comma to group thousands.
                Assert.Equal("EUR 1,234.50", ConverterHelper.Convert2MoneyString(1234.5m, "EUR"));
                // The "d" short date pattern in en-GB is day/month/year.
                Assert.Equal("24/12/2026", new DateTime(2026, 12, 24).Convert2DateTimeString("d"));
                Assert.Equal("1,234", 1234.Convert2IntegerString("N0"));
                // GetMustacheString fills each named placeholder in the resource from the
                // name/value pairs, and the integer build number is rendered as text.
                Assert.Equal("Version 1.2 (7)", AppResources.ResourceManager.GetMustacheString("label_version", ("version", "1.2"), ("build", 7)));
                Assert.Equal("Elan Zurich", "Élan Zürich".RemoveDiacritics());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public async Task CachedListsComeBackUntilTheyExpire()
        {
            // The stored sequence is left unsorted (3, 1, 2), so the read-back list must keep the
            // order it was stored in.
            var shipments = new[] { 3, 1, 2 }.Select(i => "SHP-" + i);
            // The entry expires 300 ms from now. The first read comes before that, and the read
            // after the 600 ms delay comes well after it.
            await Cache.StoreInCacheAsync("test-list", shipments, DateTimeOffset.Now.AddMilliseconds(300));
            Assert.Equal(shipments, await Cache.GetObjectFromCacheAsync<List<string>>("test-list"));

            await Task.Delay(600);
            Assert.Null(await Cache.GetObjectFromCacheAsync<List<string>>("test-list"));
            // A key that was never stored also gives null instead of throwing.
            Assert.Null(await Cache.GetObjectFromCacheAsync<List<string>>("never-stored"));
        }

        [Fact]
        public async Task LogoffForgetsTheStoredUserAndKeepsTheNameOnlyWhenAsked()
        {
            // Reads straight from SecureStorage, so each assert sees what LogoffAsync actually
            // left behind.
            async Task<string> Stored(string key) => await Xamarin.Essentials.SecureStorage.GetAsync(key);

            ApiClient.AuthService.SetUser("customer@example.com", "secret", "access", "refresh");
            // SetUser only fills the AuthService in memory. SaveUserAsync writes the user to
            // secure storage, and that is what IsLoggedIn then reports.
            await ApiClient.SaveUserAsync();
            Assert.True(CurrentUser.IsLoggedIn);

            // With true, sign-out keeps the user name for the next sign-in but drops the password
            // and the refresh token.
            await CurrentUser.LogoffAsync(true);
            Assert.False(CurrentUser.IsLoggedIn);
            Assert.Equal("customer@example.com", await Stored("UserName"));
            Assert.Null(await Stored("Password"));
            Assert.Null(await Stored("RefreshToken"));

            // Without the argument, the user name is removed as well.
            await CurrentUser.LogoffAsync();
            Assert.Null(await Stored("UserName"));
        }
    }
}
