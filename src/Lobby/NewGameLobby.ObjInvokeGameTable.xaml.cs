/*
 * Relays table data to listeners: a caller hands data to ObjInvokeGameTable's notify method, which
 * passes it unchanged to every handler attached to its event.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using CallaLio.Models;
using Newtonsoft.Json;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;

namespace CallaLio.Views.Lobby
{
    public partial class NewGameLobby : ContentPage, IDisposable
    {
    }

    public class ObjInvokeGameTable
    {
        public void NotifyMultiGameTableControl(dynamic tableData)
        {
            // With no handlers attached the event field is null, and invoking it would throw, so
            // the notification is silently dropped.
            if (UpdateMultiTable != null)
                UpdateMultiTable(tableData);
        }
        public event NotifyMultiTableDelegate UpdateMultiTable;
    }
}
