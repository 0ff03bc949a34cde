using Xamarin.Forms;

namespace IxnoRa
{
    public class App : Application
    {
        public App()
        {
            MainPage = new NavigationPage(new LoginPage());
        }
    }
}
