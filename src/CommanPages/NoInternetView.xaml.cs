/*
 * Reusable content view whose layout is loaded from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoInternetView : ContentView
    {
        public NoInternetView()
        {
            // Builds the XAML-declared elements; none exist before this call.
            InitializeComponent();
        }
    }
}
