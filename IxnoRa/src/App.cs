/*
 * Sets the Test security location, then opens the login page inside a navigation stack.
 */
using Xamarin.Forms;

namespace IxnoRa
{
    public class App : Application
    {
        public App()
        {
            Taldaria.Settings.Security.Location = Taldaria.Enums.Security.location.Test;
            MainPage = new NavigationPage(new LoginPage());
        }
    }
}
