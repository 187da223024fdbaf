/*
 * Sets a new login page as the main page, the first page shown.
 */
using Xamarin.Forms;
namespace talviLor
{
    public class App : Application
    {
        public App()
        {
            MainPage = new LoginPage();
        }
    }
}
