using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using talviLor;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Stand;
using Xunit;

// The app keeps static state, so its tests run one at a time against one server.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace talviLor.Tests
{
    /// <summary>
    /// Starts the web API stand-in and the platform stand-in once; the server stays up until the
    /// run ends, as MainDashboard reloads its list two seconds after a tap.
    /// </summary>
    public class ServerFixture
    {
        public static WebApi.Api Api;
        public readonly WebApplication Server;
        public readonly string Url;

        public ServerFixture()
        {
            Server = WebApi.Server.Build("http://127.0.0.1:0");
            Server.StartAsync().Wait();
            Url = Server.Urls.First();
            Api = (WebApi.Api)Server.Services.GetService(typeof(WebApi.Api));
            HttpClient.DefaultProxy = new WebProxy(Url);
            // Money is formatted through the culture's currency format; the expected texts are the invariant culture's.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Forms.Init();
        }
    }

    [CollectionDefinition("phone")]
    public class PhoneCollection : ICollectionFixture<ServerFixture>
    {
    }

    /// <summary>What a person does with the phone: start the app, tap, type, read the page shown.</summary>
    [Collection("phone")]
    public abstract class Phone
    {
        protected Application App;

        /// <summary>A phone with the app newly installed: no remembered properties, no cached centres.</summary>
        protected Phone()
        {
            string home = Path.Combine(Path.GetTempPath(), "phone-" + Guid.NewGuid().ToString("N"));
            // Documents is where the app keeps its database of centres.
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            Utils.DTCustomer = null;
            Utils.ISDisabledMIVAROLogData = false;
            Forms.Alerts.Clear();
            Forms.OpenedUris.Clear();
        }

        protected LoginPage Start()
        {
            App = new App();
            Forms.LoadApplication(App);
            return (LoginPage)Shown;
        }

        /// <summary>The page on the screen: the top modal page, or a navigation page's current page.</summary>
        protected Page Shown
        {
            get
            {
                Page page = Forms.ShownPage(App);
                return page is NavigationPage navigation ? navigation.CurrentPage : page;
            }
        }

        /// <summary>Today's Persian date, yyyy/MM/dd, as the server gives it.</summary>
        protected static string Today
        {
            get
            {
                PersianCalendar calendar = new PersianCalendar();
                return calendar.GetYear(DateTime.Today).ToString("0000") + "/" + calendar.GetMonth(DateTime.Today).ToString("00") + "/" + calendar.GetDayOfMonth(DateTime.Today).ToString("00");
            }
        }

        protected string LastAlert => Forms.Alerts.LastOrDefault();

        /// <summary>Takes the steps with the network down: every request is refused.</summary>
        protected static void Offline(Action steps)
        {
            IWebProxy online = HttpClient.DefaultProxy;
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");
            try
            {
                steps();
            }
            finally
            {
                HttpClient.DefaultProxy = online;
            }
        }

        protected static void Tap(Page page, string button) => page.FindByName<Button>(button).SendClicked();

        protected static void Type(Page page, string entry, string text) => page.FindByName<Entry>(entry).Text = text;

        /// <summary>Taps the first row of the page's list that the condition picks.</summary>
        protected static void Pick<T>(Page page, Func<T, bool> which, string list = "lstView")
        {
            ListView view = page.FindByName<ListView>(list);
            view.SelectedItem = Rows<T>(page, list).First(which);
        }

        /// <summary>The texts of the labels in the cell that builds a row of the list, in the cell's order.</summary>
        protected static string[] Cell(Page page, int row, string list = "lstView")
        {
            View view = ((ViewCell)page.FindByName<ListView>(list).TemplatedItems[row]).View;
            return new Element[] { view }.Concat(view.Descendants()).OfType<Label>().Select(label => label.Text).ToArray();
        }

        protected static T[] Rows<T>(Page page, string list = "lstView") => page.FindByName<ListView>(list).ItemsSource.Cast<T>().ToArray();

        /// <summary>Chooses the first centre and logs in: MainPage, or null where the login fails.</summary>
        protected MainPage Login(string user, string password)
        {
            LoginPage login = Start();
            Tap(login, "BTSelectCustomer");
            Pick<VMCustomer>(Shown, c => c.ID == "1");
            Type(login, "TBUserName", user);
            Type(login, "TBPassword", password);
            Tap(login, "BTOk");
            return Shown as MainPage;
        }
    }
}
