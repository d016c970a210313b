/*
 * Empty compiled XAML page whose constructor only loads its markup-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QR_PROJECT
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
