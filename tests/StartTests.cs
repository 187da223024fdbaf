/*
 * Checks a new start: the login page shows the running version and refuses to log in before a
 * centre is chosen.
 */
using talviLor;
using Xamarin.Forms;
using Xunit;

namespace talviLor.Tests
{
    public class StartTests : Phone
    {
        [Fact]
        public void StartsOnLoginPageAndAsksForACentre()
        {
            LoginPage login = Start();

            Assert.Equal("نسخه : " + Xamarin.Essentials.VersionTracking.CurrentVersion, login.FindByName<Label>("LBVersion").Text);
            Tap(login, "BTOk");
            Assert.Equal("مرکزی را انتخاب نکرده اید", LastAlert);
            Assert.Same(login, Shown);
        }
    }
}
