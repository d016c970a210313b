using QR_PROJECT.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QR_PROJECT
{
    public partial class App : Application
    {
        public App()
        {
            // Must run before anything else so the resources declared in App.xaml exist when pages
            // are created.
            InitializeComponent();
            
            NavigationPage.SetHasNavigationBar(this, false);
            // A NavigationPage root gives the app a navigation stack for pushing later pages.
            MainPage = new NavigationPage(new Views.MainPage());
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
