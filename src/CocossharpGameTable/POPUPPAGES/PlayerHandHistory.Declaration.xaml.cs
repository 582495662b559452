using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
    }
}
