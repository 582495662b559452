using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CallaLio.UtilityClasses;

namespace CallaLio.Views.Rummy.SubView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WINNERPopUpPage
    {
        /// <summary>
        /// Builds the XAML layout; named elements like RejoinPanel stay null until this runs.
        /// </summary>
        public WINNERPopUpPage() => InitializeComponent();
    }
}
