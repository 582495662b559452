/*
 * A popup page shows two chat lists: player messages in MessagesListView and dealer or game
 * announcements in AdminChatListView. The view model is the binding context and holds both
 * collections and the outgoing text. Typed text leaves the page through the ChatCommand event.
 * Incoming chat enters through ReceiveChat and game text through AddMessagesToChat, and both raise
 * ChatMsgUpdate, which the page handles itself to fill AdminMessages. On Android, each collection
 * change scrolls its list to the newest item, and the dealer list is capped at a row count based
 * on screen height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Chat;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace CallaLio.Views.Chat
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ChatBox : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        /// <summary>
        /// Bound as the page's BindingContext; every list and the entry box read and write this
        /// instance.
        /// </summary>
        private readonly MainChatViewModel vm = new MainChatViewModel();
        private string outgoingText = string.Empty;
        public bool IsPageOpen = false;
        System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        /// <summary>
        /// Zero means no cap on dealer messages. It is computed only on Android, so other platforms
        /// never trim.
        /// </summary>
        private double MaxScreenHeight = 0.0;
        private int MaxMsgCount = 0;

        /// <summary>
        /// Raised by OnMessageSend with a two-item array: the command name "SENDCHAT" and the
        /// trimmed message text.
        /// </summary>
        public event ChatCommandDelegate ChatCommand;

        public ChatBox()
        {
            vm.ChatFontSize = SettingsImplementationChanges.ChatFontSize;
            vm.PlayerChatColor = SettingsImplementationChanges.PColor;
            BindingContext = vm;
            // The page subscribes to its own event, so every ChatMsgUpdate raised below lands in
            // AdminMessages through ChatBox_ChatMsgUpdate, alongside any outside subscribers.
            ChatMsgUpdate += ChatBox_ChatMsgUpdate;
            InitializeComponent();
            if (Device.RuntimePlatform == Device.Android)
            {
                vm.Messages.CollectionChanged += (sender, e) => 
                {
                    // ScrollTo touches the UI, so it is posted to the main thread. LastOrDefault
                    // yields null after a clear, and any failure is logged rather than thrown.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            var lastMessage = vm.Messages.LastOrDefault();
                            MessagesListView.ScrollTo(lastMessage, ScrollToPosition.MakeVisible, false);
                        }
                        catch (Exception exc)
                        {
                            ModCommon.TraceLog("Error Messages CollectionChanged " + exc.Message.ToString() + exc.StackTrace);
                        }
                        
                    });
                };

                vm.AdminMessages.CollectionChanged += (s, e) => {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            var data = vm.AdminMessages.LastOrDefault();
                            AdminChatListView.ScrollTo(data,ScrollToPosition.MakeVisible,false);
                        }
                        catch (Exception exc)
                        {
                            ModCommon.TraceLog("Error ChatBox CollectionChanged " + exc.Message.ToString() + exc.StackTrace);
                        }
                    });
                };


                MaxScreenHeight = App.DisplayScreenHeight / App.DSF;
                // The division is cast to int before doubling. For example, 700 / 20 gives 35, so
                // the cap is 70 rows.
                MaxMsgCount = (int)(MaxScreenHeight / 20)*2;
            }
        }

        public event ChatAddDelegate ChatMsgUpdate;

        /// <summary>
        /// Appends the message and then drops the single oldest entry when the count exceeds the
        /// cap. Because each add removes at most one item, the list stays at the cap once it has
        /// reached it: 71 items with a cap of 70 drops back to 70.
        /// </summary>
        Task ChatBox_ChatMsgUpdate(AdminMessage aMessage)
        {
            try
            {
                vm.AdminMessages.Add(aMessage);
                try
                {
                    if (MaxMsgCount > 0 && vm.AdminMessages.Count > MaxMsgCount)
                    {
                        vm.AdminMessages.Remove(vm.AdminMessages.ElementAt(0));
                    }
                }
                catch (Exception exc)
                {
                    ModCommon.TraceLog("Error ChatBox ChatBox_ChatMsgUpdate[INNER] " + exc.Message.ToString() + exc.StackTrace);
                }
            }
            catch (Exception exc)
            {
                ModCommon.TraceLog("Error ChatBox ChatBox_ChatMsgUpdate " + exc.Message.ToString() + exc.StackTrace);
            }
            return Task.CompletedTask;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // scroll to last message when opened
                    if (ImgDealerChatTabBG.Opacity == 1)
                    {
                        ImgPlayerChatTabBG.Opacity = 1;
                        ImgDealerChatTabBG.Opacity = 0;
                        MessagesListView.IsVisible = true;
                        AdminChatListView.IsVisible = false;
                    }
                    // Both lists are scrolled, including the hidden one, so either tab starts at
                    // its newest message.
                    if (vm.Messages.Count > 0)
                    {
                        var message = vm.Messages[vm.Messages.Count - 1];
                        MessagesListView.ScrollTo(message, ScrollToPosition.MakeVisible, false);
                    }

                    if (vm.AdminMessages.Count > 0)
                    {
                        var message = vm.AdminMessages[vm.AdminMessages.Count - 1];
                        AdminChatListView.ScrollTo(message, ScrollToPosition.MakeVisible, false);
                    }
                }
                catch (Exception exc)
                {

                    ModCommon.TraceLog("Error Chatbox OnAppearing " + exc.Message.ToString() + exc.StackTrace);
                }
            });
        }

        public void OnMessageSend(object sender, EventArgs args)
        {
            try
            {
                // Whitespace-only text is not sent, but the box is still cleared at the end.
                if (!string.IsNullOrEmpty(vm.OutGoingText.ToString().Trim()))
                {
                    if (vm.OutGoingText.Contains("\n"))
                    {
                        // Newlines are replaced with the literal "//n" before the command is
                        // built. The trim that follows runs on the replaced text.
                        vm.OutGoingText = vm.OutGoingText.Replace("\n", "//n");
                    }
                    string[] cmdarray = { "SENDCHAT", vm.OutGoingText.ToString().Trim() };
                    ChatCommand?.Invoke(cmdarray);
                }
                vm.OutGoingText = string.Empty;
            }
            catch (Exception exc)
            {
                ModCommon.TraceLog("Error OnMessageSend " + exc.Message.ToString() + exc.StackTrace);
            }
        }

        /// <summary>
        /// Reads cmdArray[0] as the sender, [1] as the text and [2] as the avatar. A shorter array
        /// throws, and the exception is logged.
        /// </summary>
        public void ReceiveChat(string[] cmdArray)
        {
            try
            {
                bool fromOpponent = false;
                string timeNPlayer = "";
                // When the sender matches the current user's email, the message is shown as
                // outgoing with only the time. Otherwise it is marked incoming with the time and
                // sender name, for example "14:05   name".
                if (App.objMainUserViewModel.UserEmail == cmdArray[0].ToString().Trim())
                {
                    fromOpponent = false;
                    timeNPlayer = string.Format("{0:HH:mm}", DateTime.Now);
                }
                else
                {
                    fromOpponent = true;
                    timeNPlayer = string.Format("{0:HH:mm}   {1}", DateTime.Now, cmdArray[0].Trim());
                }

                var model = new Message()
                {
                    Text = cmdArray[1].ToString(),
                    IsIncoming = fromOpponent,
                    TimeNPlayerName = timeNPlayer,
                    PlayerAvatar = cmdArray[2],
                    ChatFontSize = SettingsImplementationChanges.ChatFontSize,
                    PlayerChatColor = SettingsImplementationChanges.PColor
                };
                vm.Messages.Add(model);
                // The same chat line is mirrored into the dealer list as "sender : text", with
                // IsAdminMessage false so it can be told apart from game announcements.
                var amsgchatmodel = new AdminMessage()
                {
                    TimeNPlayerName = cmdArray[0].Trim(),
                    Text = cmdArray[0].Trim() + " : " + cmdArray[1].ToString(),
                    IsAdminMessage = false,
                    MessageColor = SettingsImplementationChanges.PColor,
                    AdminMessageFontSize = SettingsImplementationChanges.ChatFontSize
                };
                ChatMsgUpdate?.Invoke(amsgchatmodel);
            }
            catch (Exception exc)
            {
                ModCommon.TraceLog("Error ChatBox-ReceiveChat " + exc.Message.ToString());
            }
        }

        public void AddMessagesToChat(string message)
        {
            try
            {
                AdminMessage amsgmodel = new AdminMessage();
                // The checks are case-sensitive and run in order. "Dealing" without "*", or any
                // text containing "shows", gets the dealer color first, so "X shows and won" stays
                // DColor. Only after that do "win" or "won" select WColor, and everything else
                // gets the player color.
                if ((message.Contains("Dealing") && (!message.Contains("*"))) || message.Contains("shows"))
                {
                    amsgmodel.MessageColor = SettingsImplementationChanges.DColor;
                }
                else if ((message.Contains("win") || message.Contains("won")))
                {
                    amsgmodel.MessageColor = SettingsImplementationChanges.WColor;
                }
                else
                {
                    amsgmodel.MessageColor = SettingsImplementationChanges.PColor;
                }
                amsgmodel.AdminMessageFontSize = SettingsImplementationChanges.ChatFontSize;
                amsgmodel.AdminText = message;
                amsgmodel.Text = message;
                amsgmodel.IsAdminMessage = true;
                ChatMsgUpdate?.Invoke(amsgmodel);
            }
            catch (Exception exc)
            {
                ModCommon.TraceLog("Error ChatBox-AddMessagesToChat " + exc.Message.ToString());
            }
        }

        private void RemoveExtraMessages()
        {
            try
            {
                double screenHeight = App.DisplayScreenHeight / App.DSF;
                // The same doubling of rows as the constructor's cap, but using the list's actual
                // RowHeight instead of a fixed 20.
                var maxRows = (int)(screenHeight / AdminChatListView.RowHeight) * 2;

                // A cap that isn't positive disables trimming, and only one item is removed per
                // call.
                if (maxRows > 0 && vm.AdminMessages.Count > maxRows)
                {
                    vm.AdminMessages.Remove(vm.AdminMessages.ElementAt(0));
                }
            }
            catch (Exception exc)
            {
                ModCommon.TraceLog("Error ChatBox-RemoveExtraMessages " + exc.Message.ToString());
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            // PopAsync runs only when a popup is on the stack. It is not awaited.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
        }

        /// <summary>
        /// The opacity set here is the tab state that OnAppearing later checks.
        /// </summary>
        private void PlayerChat_Clicked(object sender, EventArgs e)
        {
            try
            {
                ImgPlayerChatTabBG.Opacity = 1;
                ImgDealerChatTabBG.Opacity = 0;
                MessagesListView.IsVisible = true;
                AdminChatListView.IsVisible = false;
            }
            catch (Exception)
            {

            }
        }

        private void AdminChat_Clicked(object sender, EventArgs e)
        {
            try
            {
                ImgDealerChatTabBG.Opacity = 1;
                ImgPlayerChatTabBG.Opacity = 0;
                MessagesListView.IsVisible = false;
                AdminChatListView.IsVisible = true;
            }
            catch (Exception)
            {

            }
        }

        private void TxtMessage_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (e.NewTextValue != null)
                {
                    // The cut is applied to the bound OutGoingText rather than the event value.
                    // Assigning it raises TextChanged again, this time with 65 characters, which
                    // passes the check.
                    if (e.NewTextValue.Length > 65)
                    {
                        vm.OutGoingText = vm.OutGoingText.Remove(65);
                    }
                }
            }
            catch (Exception exc)
            {
                ModCommon.TraceLog("Error ChatBox-TxtMessage_TextChanged " + exc.Message.ToString());
            }
        }
        /// <summary>
        /// disabling the back button press
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // This class only ever clears the flag. Setting it to true is left to whoever shows
            // the page.
            IsPageOpen = false;
        }


        #region Disposition: IDisposable, Destructor, Dispose

        // Destructor
        ~ChatBox()
        {
            // In case Dispose was not called programatically, do it before destruction
            Dispose();
        }

        /// <summary>
        /// Runs Dispose(true) and then removes the page from finalization, so the destructor's
        /// Dispose call doesn't run again for an explicitly disposed page.
        /// </summary>
        public void Dispose()
        {
            // Dispose of unmanaged resources.
            Dispose(true);

            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        bool disposed;



        /// <summary>
        /// Only sets the disposed flag. Any later call returns at the guard.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            disposed = true;
        }

        #endregion
    }
}
