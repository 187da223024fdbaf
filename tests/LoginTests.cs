/*
 * Tests the login page in five cases. These are choosing a centre and logging in, with the centre
 * and credentials restored at the next start, and a password containing characters special in URL
 * queries. They also cover a first start without network, a wrong password, and main-menu buttons
 * whose control codes the user lacks.
 */
using talviLor;
using Xamarin.Forms;
using Xunit;

namespace talviLor.Tests
{
    public class LoginTests : Phone
    {
        [Fact]
        public void ChosenCentreLogsInAndIsRememberedAtTheNextStart()
        {
            LoginPage login = Start();
            Tap(login, "BTSelectCustomer");
            LoginCustomers centres = Assert.IsType<LoginCustomers>(Shown);
            // Both centres come from the server, since every Phone begins with no cached centres.
            Assert.Equal(new[] { "بیمارستان مرکزی", "درمانگاه شفا" }, System.Array.ConvertAll(Rows<VMCustomer>(centres), c => c.CustomerName));
            Pick<VMCustomer>(centres, c => c.CustomerName == "درمانگاه شفا");
            Assert.Same(login, Shown);
            Assert.Equal("درمانگاه شفا", login.FindByName<Button>("BTSelectCustomer").Text);

            Type(login, "TBUserName", "rezaei");
            Type(login, "TBPassword", "1234");
            Tap(login, "BTOk");
            Assert.IsType<MainPage>(Shown);
            Assert.Equal("دکتر علی رضایی", Utils.UserCompleteName);

            // Start builds a new App in the same home directory, so what the first login stored is
            // read back here.
            LoginPage again = Start();
            Assert.Equal("درمانگاه شفا", again.FindByName<Button>("BTSelectCustomer").Text);
            Assert.Equal("rezaei", again.FindByName<Entry>("TBUserName").Text);
            Assert.Equal("1234", again.FindByName<Entry>("TBPassword").Text);
        }

        [Fact]
        public void PasswordWithQueryCharactersLogsIn()
        {
            // The password contains &, +, # and %, which change a query string unless encoded; a
            // successful login shows it reached the server intact.
            Assert.NotNull(Login("karimi", "k&1+2#3%"));
            Assert.Equal("دکتر سارا کریمی", Utils.UserCompleteName);
        }

        [Fact]
        public void FirstStartWithoutNetworkListsNoCentresUntilItIsBack()
        {
            LoginPage login = Start();
            // With every request refused, the centre list opens empty.
            Offline(() => Tap(login, "BTSelectCustomer"));
            Assert.Empty(Rows<VMCustomer>(Assert.IsType<LoginCustomers>(Shown)));

            Shown.SendBackButtonPressed();
            // After going back with the network restored, the list is fetched again, so the empty
            // result was not kept.
            Tap(login, "BTSelectCustomer");
            Assert.Equal(2, Rows<VMCustomer>(Assert.IsType<LoginCustomers>(Shown)).Length);
        }

        [Fact]
        public void WrongPasswordStaysOnLoginPage()
        {
            Login("rezaei", "wrong");

            Assert.Equal("مشخصات کاربر اشتباه وارد شده است", LastAlert);
            Assert.IsType<LoginPage>(Shown);
        }

        [Fact]
        public void ButtonWithoutItsControlCodeOpensNothing()
        {
            MainPage main = Login("ahmadi", "5678");

            Tap(main, "BTDashboard");
            // This account lacks each button's control code, so every tap shows the security
            // string built from that button's own code and opens nothing.
            Assert.Equal(Utils.GenerateSecurityString("8600000001000"), LastAlert);
            Assert.Same(main, Shown);
            Tap(main, "BTAutomation");
            Assert.Equal(Utils.GenerateSecurityString("8600000004000"), LastAlert);
            Tap(main, "BTEHR");
            Assert.Equal(Utils.GenerateSecurityString("8600000002000"), LastAlert);
            Assert.Same(main, Shown);
        }
    }
}
