/*
 * Hosts a XAML-compiled loading view whose layout comes entirely from its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.CommanPages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : ContentView
    {
        public LoadingPage()
        {
            InitializeComponent();
        }
    }
}
