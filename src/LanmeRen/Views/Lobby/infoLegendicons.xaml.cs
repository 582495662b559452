/*
 * A Xamarin.Forms view whose content comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanmeRen.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class infoLegendicons: ContentView
	{
        public infoLegendicons ()
		{
			// Builds the XAML-declared children; without this call the view stays empty.
			InitializeComponent ();
		}
	}
}
