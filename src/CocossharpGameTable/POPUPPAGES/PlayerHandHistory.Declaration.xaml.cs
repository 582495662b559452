using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
    }
}
