using CallaLio.UtilityClasses;
using CallaLio.Views.ActionButton;
using CallaLio.Views.Rummy.SubView;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TouchEffect;
using Xamarin.Forms;

namespace CallaLio.Views.Rummy.RummyTable
{
    public partial class RummyGameTableView : ContentPage, IDisposable
    {
        /// <summary>
        /// Every child goes into the same single cell of PlayerControlSet, so the seats and tab bar
        /// overlap. Each one is placed by its own layout options, translation and seat position.
        /// Any exception is swallowed, which can leave some of the fields set and others still
        /// unset.
        /// </summary>
        public void RummyAddPlayerControls()
        {
            try
            {
                PlayerControlSet = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                };
                // With only one row and one column, the 100-star size simply means the whole area,
                // so every child gets the full grid.
                PlayerControlSet.RowDefinitions.Insert(0, new RowDefinition
                {
                    Height = new GridLength(100, GridUnitType.Star)
                });
                PlayerControlSet.ColumnDefinitions.Insert(0, new ColumnDefinition
                {
                    Width = new GridLength(100, GridUnitType.Star)
                });
                // Pinned to the top of the shared cell. Its height comes from 120 pixels passed
                // through the app's width conversion.
                RummyMultiTableTabBarView = new CSTRummyMultiTableTabBar
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    TranslationX = 0.0,
                    TranslationY = 0.0,
                    HeightRequest = App.ConvertWidthPixelsToDp(120f)
                };
                RummyMultiTableTabBarView.CloseBtnClicked += OnCloseClicked;
                RummyMultiTableTabBarView.LobbyClicked += LobbyClicked;
                // The lambda passes the tab bar's string argument straight to TabCardCommand.
                RummyMultiTableTabBarView.TabCardCommand += (string obj) =>
                {
                    TabCardCommand(obj);
                };
                PlayerControlSet.Children.Add(RummyMultiTableTabBarView, 0, 0);
                // Every seat starts in the HIDE state. PlayerSeatPosition runs from 1 to 10, and
                // OnReserveAction uses the same numbering when it maps list positions to seats.
                Player1 = new CSTRummyPlayerControl
                {
                    PlayerSeatPosition = 1,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0.0,
                    TranslationY = 0.0
                };
                Player2 = new CSTRummyPlayerControl
                {
                    PlayerSeatPosition = 2,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0.0,
                    TranslationY = 0.0
                };
                Player3 = new CSTRummyPlayerControl
                {
                    PlayerSeatPosition = 3,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0.0,
                    TranslationY = 0.0
                };
                Player4 = new CSTRummyPlayerControl
                {
                    PlayerSeatPosition = 4,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0.0,
                    TranslationY = 0.0
                };
                Player5 = new CSTRummyPlayerControl
                {
                    PlayerSeatPosition = 5,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0.0,
                    TranslationY = 0.0
                };
                Player6 = new CSTRummyPlayerControl
                {
                    PlayerSeatPosition = 6,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0.0,
                    TranslationY = 0.0
                };
                Player7 = new CSTRummyPlayerControl
                {
                    PlayerSeatPosition = 7,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0.0,
                    TranslationY = 0.0
                };
                Player8 = new CSTRummyPlayerControl
                {
                    PlayerSeatPosition = 8,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0.0,
                    TranslationY = 0.0
                };
                Player9 = new CSTRummyPlayerControl
                {
                    PlayerSeatPosition = 9,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0.0,
                    TranslationY = 0.0
                };
                Player10 = new CSTRummyPlayerControl
                {
                    PlayerSeatPosition = 10,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0.0,
                    TranslationY = 0.0
                };
                // The seat control raises (int, string), but PlayerControl_OnSeatHereClicked takes
                // (string, int). Each handler therefore swaps the arguments, and the other nine
                // seats are wired the same way.
                Player1.OnSeatHereClicked += delegate (int obj, string obj2)
                {
                    PlayerControl_OnSeatHereClicked(obj2, obj);
                };
                Player2.OnSeatHereClicked += delegate (int obj, string obj2)
                {
                    PlayerControl_OnSeatHereClicked(obj2, obj);
                };
                Player3.OnSeatHereClicked += delegate (int obj, string obj2)
                {
                    PlayerControl_OnSeatHereClicked(obj2, obj);
                };
                Player4.OnSeatHereClicked += delegate (int obj, string obj2)
                {
                    PlayerControl_OnSeatHereClicked(obj2, obj);
                };
                Player5.OnSeatHereClicked += delegate (int obj, string obj2)
                {
                    PlayerControl_OnSeatHereClicked(obj2, obj);
                };
                Player6.OnSeatHereClicked += delegate (int obj, string obj2)
                {
                    PlayerControl_OnSeatHereClicked(obj2, obj);
                };
                Player7.OnSeatHereClicked += delegate (int obj, string obj2)
                {
                    PlayerControl_OnSeatHereClicked(obj2, obj);
                };
                Player8.OnSeatHereClicked += delegate (int obj, string obj2)
                {
                    PlayerControl_OnSeatHereClicked(obj2, obj);
                };
                Player9.OnSeatHereClicked += delegate (int obj, string obj2)
                {
                    PlayerControl_OnSeatHereClicked(obj2, obj);
                };
                Player10.OnSeatHereClicked += delegate (int obj, string obj2)
                {
                    PlayerControl_OnSeatHereClicked(obj2, obj);
                };
                // In a Xamarin.Forms grid, children added later draw above earlier ones in the
                // same cell. The seats therefore sit over the tab bar, and Player10 is the topmost
                // seat.
                PlayerControlSet.Children.Add(Player1, 0, 0);
                PlayerControlSet.Children.Add(Player2, 0, 0);
                PlayerControlSet.Children.Add(Player3, 0, 0);
                PlayerControlSet.Children.Add(Player4, 0, 0);
                PlayerControlSet.Children.Add(Player5, 0, 0);
                PlayerControlSet.Children.Add(Player6, 0, 0);
                PlayerControlSet.Children.Add(Player7, 0, 0);
                PlayerControlSet.Children.Add(Player8, 0, 0);
                PlayerControlSet.Children.Add(Player9, 0, 0);
                PlayerControlSet.Children.Add(Player10, 0, 0);
                // The overlay spans rows 0 and 1 in column 0 of MainGridLayout, so it covers the
                // same area as the other table layers placed there.
                Grid.SetRow(PlayerControlSet, 0);
                Grid.SetRowSpan(PlayerControlSet, 2);
                Grid.SetColumn(PlayerControlSet, 0);
                MainGridLayout.Children.Add(PlayerControlSet);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds the bottom button bar and the hand of cards to PlayerControlSet. This method has no
        /// try/catch, so a null PlayerControlSet or a non-numeric GameID throws to the caller.
        /// </summary>
        public void AddRummyCardControl()
        {
            RummyButtonControl = new CSTRummyButtonControl
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                TranslationY = Math.Round(App.DisplayScaleY * -4f, 1)
            };
            // GameType is set as soon as the control is created, before any commands are wired to
            // it.
            RummyButtonControl.GameType = Convert.ToInt32(objTable.GameID);
            RummyButtonControl.CardOprationsCommand += CardButtonControl_CardOprationsCommand;
            PlayerControlSet.Children.Add(RummyButtonControl);
            RummyCardControl = new CSTRummyCardControl
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = Math.Round(App.DRummyScaleY * 0f, 1),
                TranslationY = Math.Round(App.DRummyScaleX * 13f, 1)
            };
            // Group actions are passed on with the card control as the sender. Button enable
            // changes go through OnUpdateButtonsAction to RummyButtonControl, so the two controls
            // stay in step without referencing each other.
            RummyCardControl.SendCardActionstoView += delegate (string[] obj)
            {
                OnSendGroupCards(RummyCardControl, obj);
            };
            RummyCardControl.UpdateButtons += delegate (string obj, bool obj2)
            {
                OnUpdateButtonsAction(obj, obj2);
            };
            // Added after the button control, so the cards draw above the buttons where the two
            // overlap.
            PlayerControlSet.Children.Add(RummyCardControl);
        }

        /// <summary>
        /// Only the exact, case-sensitive string "IAMBACK" does anything, and ButtonValue is not
        /// read. Setting the two view-model properties shows the low-balance message through the
        /// bindings made in AddIAmBAckBtn.
        /// </summary>
        public void OnButtonClickClicked(string ButtonType, double ButtonValue)
        {
            if (ButtonType == "IAMBACK")
            {
                ObjGameTablesViewModel.IsVisiblePopMassage = true;
                ObjGameTablesViewModel.PopMassage = "Your table Balance is low.\n Please TopUp Credit.";
            }
        }

        /// <summary>
        /// Handles the Completed event of BtnIAmBack. It shows the same low-balance message through
        /// the bound popup properties.
        /// </summary>
        private void OnIamBackTap(object sender, EventArgs args)
        {
            try
            {
                ObjGameTablesViewModel.IsVisiblePopMassage = true;
                ObjGameTablesViewModel.PopMassage = "Your table Balance is low.\n Please TopUp Credit.";
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds three elements directly to MainGridLayout: the button, a dark frame and a label.
        /// The frame and label both bind IsVisible to IsVisiblePopMassage, so they show and hide
        /// together. The label is a sibling added after the frame, not the frame's content, so it
        /// draws on top of it in cell 0,0. Failures are logged with TraceLog.
        /// </summary>
        public void AddIAmBAckBtn()
        {
            try
            {
                // The width uses the height conversion and the height uses the width conversion,
                // for 340 by 130 pixels. Pressing shrinks the button to 0.9 of its size.
                BtnIAmBack = new SubmitImage
                {
                    RegularSource = "ActionBtn_Blue",
                    LabelText = "I am Back",
                    RegularScale = 1.0,
                    PressedScale = 0.9,
                    WidthRequest = App.ConvertHeightPixelsToDp(340f),
                    HeightRequest = App.ConvertWidthPixelsToDp(130f),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.End
                };
                // The binding path is resolved against the page's BindingContext, so the view
                // model must expose IsVisibleIamback for the button ever to appear.
                BtnIAmBack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleIamback"));
                BtnIAmBack.Completed += OnIamBackTap;
                // The two-row span together with End alignment puts the button at the bottom-right
                // of the table area.
                Grid.SetRow(BtnIAmBack, 0);
                Grid.SetRowSpan(BtnIAmBack, 2);
                Grid.SetColumn(BtnIAmBack, 0);
                MainGridLayout.Children.Add(BtnIAmBack);
                ShowBackgroundPopUp = new Frame
                {
                    BackgroundColor = Color.FromHex("#2B2B2B"),
                    BorderColor = Color.FromHex("#444444"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = App.ConvertWidthPixelsToDp(125f),
                    WidthRequest = App.ConvertHeightPixelsToDp(650f),
                    CornerRadius = 10f,
                    Opacity = 0.9
                };
                // Bound to the same flag that OnIamBackTap and OnButtonClickClicked set, so either
                // one opens this backdrop.
                ShowBackgroundPopUp.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisiblePopMassage"));
                Grid.SetRow(ShowBackgroundPopUp, 0);
                Grid.SetColumn(ShowBackgroundPopUp, 0);
                MainGridLayout.Children.Add(ShowBackgroundPopUp);
                PopUpTxt = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.White,
                    FontSize = 16.0,
                    FontAttributes = FontAttributes.Bold,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                PopUpTxt.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisiblePopMassage"));
                // The text follows PopMassage, and the newline in the message splits it over two
                // centred lines.
                PopUpTxt.SetBinding(Label.TextProperty, new Binding("PopMassage"));
                Grid.SetRow(PopUpTxt, 0);
                Grid.SetColumn(PopUpTxt, 0);
                MainGridLayout.Children.Add(PopUpTxt);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RummyGameTableView AddIAmBAckBtn : " + ex.Message);
            }
        }

        /// <summary>
        /// Relays a button's text and active flag from the card control to the button bar. An
        /// exception, for example from a null RummyButtonControl, is logged.
        /// </summary>
        private void OnUpdateButtonsAction(string BtnText, bool IsActive)
        {
            try
            {
                RummyButtonControl.UpdateButtons(BtnText, IsActive);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RummyGameTableView OnUpdateButtonsAction : " + ex.Message);
            }
        }

        /// <summary>
        /// "Yes" first sends FINISHED with the player's seat and the card value, then calls
        /// FinishGame with true. Any other answer only calls FinishGame with false. CardValue must
        /// parse as an int: "23" becomes GetRummyDeckCard(23), and a non-number throws and is
        /// swallowed. As async void, callers cannot await this method.
        /// </summary>
        public async void OnButtonYesNoClick(string ActionType, string CardValue)
        {
            try
            {
                if (ActionType == "Yes")
                {
                    ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute($"FINISHED|{ObjGameTablesViewModel.MySeatNo}|{CardValue}!");
                    await ObjGameTablesViewModel.FinishGame(ModCommon.GetRummyDeckCard(Convert.ToInt32(CardValue)), true);
                }
                else
                {
                    await ObjGameTablesViewModel.FinishGame(ModCommon.GetRummyDeckCard(Convert.ToInt32(CardValue)), false);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Dispatches on the first element of the command array; names other than FINISH, DECLARE
        /// and DROP do nothing. Exceptions thrown before the first await inside a popup handler are
        /// logged here. Handlers that run later, once the user answers a popup, are outside this
        /// catch.
        /// </summary>
        private async Task CardButtonControl_CardOprationsCommand(string[] SendCommand)
        {
            try
            {
                switch (SendCommand[0])
                {
                    case "FINISH":
                    {
                        string cardGroup = string.Empty;
                        string[] cardOprations = new string[0];
                        (cardGroup, cardOprations) = await RummyCardControl.CardOperations("FINISH");
                        // Splits on "_" and ".png" and drops empty parts. For example,
                        // "abc_12.png" gives ["abc", "12"], so Data[1] is "12". A name with fewer
                        // than two parts throws IndexOutOfRangeException, which is logged, and
                        // nothing is sent.
                        string[] Data = cardGroup.Split(new string[2] { "_", ".png" }, StringSplitOptions.RemoveEmptyEntries);
                        // PREFINISHED goes out before the groups are built, so it has already been
                        // sent even if a later step fails.
                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute($"PREFINISHED|{ObjGameTablesViewModel.MySeatNo}|{Data[1]}!");
                        string groups = string.Empty;
                        // Skips "ISActive" and "ERROR" tokens. Cards are joined with commas within
                        // a group, and "|" starts the next group without a comma. For example,
                        // ["A", "B", "|", "C", "|"] becomes "A,B|C|".
                        for (int i = 0; i <= cardOprations.Length - 1; i++)
                        {
                            if (cardOprations[i] != "ISActive" && cardOprations[i] != "ERROR" && cardOprations[i] != "|")
                            {
                                if (groups == string.Empty)
                                {
                                    groups = cardOprations[i];
                                }
                                else if (groups[groups.Length - 1] == '|')
                                {
                                    groups += cardOprations[i];
                                }
                                else
                                {
                                    groups = groups + "," + cardOprations[i];
                                }
                            }
                            else if (cardOprations[i] == "|")
                            {
                                groups += "|";
                            }
                        }
                        // Drops the last character, normally the trailing "|", so "A,B|C|" becomes
                        // "A,B|C". If no tokens were kept, Remove(-1, 1) throws and the catch logs
                        // it; GROUP and the popup are skipped, but PREFINISHED has already gone
                        // out.
                        groups = groups.Remove(groups.Length - 1, 1);
                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute($"GROUP|{ObjGameTablesViewModel.TableID}|{ObjGameTablesViewModel.MySeatNo}|{groups}!");
                        // Closes any popup already open before showing the confirmation. PopAsync
                        // is not awaited, so the new popup is pushed while the old one may still
                        // be closing.
                        PopupClose?.Invoke();
                        if (PopupNavigation.Instance.PopupStack.Any())
                        {
                            PopupNavigation.Instance.PopAsync();
                        }
                        ObjToFinishPopUp = null;
                        string finished = "Are you sure you want to finish ? ";
                        // The popup is created with the action name and question, and it shows the
                        // card from Data[1]. Its two result strings are forwarded as ActionType
                        // and CardValue.
                        ObjToFinishPopUp = new ToFinishPopUp(new string[2] { "FINISH", finished });
                        ObjToFinishPopUp.iCardsImage = Data[1];
                        ObjToFinishPopUp.OnButtonYesOrNoClickEvent += delegate (string obj1, string obj2)
                        {
                            OnButtonYesNoClick(obj1, obj2);
                        };
                        PopupNavigation.Instance.PushAsync(ObjToFinishPopUp);
                        break;
                    }
                    // Unlike FINISH, DECLARE asks for confirmation first. The cards are read and
                    // sent only after a "Yes".
                    case "DECLARE":
                    {
                        PopupClose?.Invoke();
                        if (PopupNavigation.Instance.PopupStack.Any())
                        {
                            PopupNavigation.Instance.PopAsync();
                        }
                        ObjToFinishPopUp = null;
                        string finished = "Are you sure you want to declare your cards ? ";
                        ObjToFinishPopUp = new ToFinishPopUp(new string[2] { "DECLARE", finished });
                        ObjToFinishPopUp.iCardsImage = "";
                        // This async handler runs after the surrounding method has returned, so
                        // the outer catch does not cover exceptions thrown inside it.
                        ObjToFinishPopUp.OnButtonYesOrNoClickEvent += async delegate (string obj1, string obj2)
                        {
                            if (obj1 == "Yes")
                            {
                                string cardGroup2 = string.Empty;
                                string[] cardOprations = new string[0];
                                (cardGroup2, cardOprations) = await RummyCardControl.CardOperations("DECLARE");
                                string groups = string.Empty;
                                // Builds the same comma-and-pipe group string as in the FINISH
                                // branch.
                                for (int i = 0; i <= cardOprations.Length - 1; i++)
                                {
                                    if (cardOprations[i] != "ISActive" && cardOprations[i] != "ERROR" && cardOprations[i] != "|")
                                    {
                                        if (groups == string.Empty)
                                        {
                                            groups = cardOprations[i];
                                        }
                                        else if (groups[groups.Length - 1] == '|')
                                        {
                                            groups += cardOprations[i];
                                        }
                                        else
                                        {
                                            groups = groups + "," + cardOprations[i];
                                        }
                                    }
                                    else if (cardOprations[i] == "|")
                                    {
                                        groups += "|";
                                    }
                                }
                                // Same trailing "|" trim as for FINISH. An empty group list
                                // sends nothing.
                                if (groups.Length == 0)
                                {
                                    ModCommon.TraceLog("Error Card Send Command : DECLARE has no card groups");
                                    return;
                                }
                                groups = groups.Remove(groups.Length - 1, 1);
                                // Sends the card-group name exactly as returned, without the
                                // underscore and ".png" split used for FINISH. It then ends the
                                // player's own pending action through AbortPlayerAction.
                                ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute($"DECLARE|{ObjGameTablesViewModel.MySeatNo}|{cardGroup2}|{groups}!");
                                ObjGameTablesViewModel.AbortPlayerAction(ObjGameTablesViewModel.MySeatNo);
                            }
                        };
                        PopupNavigation.Instance.PushAsync(ObjToFinishPopUp);
                        break;
                    }
                    case "DROP":
                    {
                        // Convert.ToBoolean accepts "True" or "False" in any case, and any other
                        // text throws and is logged. True asks the user first. False sends
                        // DROPONNEXTTURN with "No" straight to the card control.
                        if (Convert.ToBoolean(SendCommand[1]))
                        {
                            ObjToFinishPopUp = null;
                            string dropMsg = "Do you want to drop the game ? ";
                            ObjToFinishPopUp = new ToFinishPopUp(new string[2] { "DROP", dropMsg });
                            ObjToFinishPopUp.iCardsImage = "";
                            ObjToFinishPopUp.OnButtonYesOrNoClickEvent += async delegate (string obj1, string obj2)
                            {
                                // Passes the popup's answer unchanged as the DROPONNEXTTURN value,
                                // so either a Yes or a No reaches the card control.
                                RummyCardControl.ObjCardOperations_UpdateCardsOperations(new string[2]
                                {
                                    "DROPONNEXTTURN",
                                    obj1
                                });
                            };
                            PopupNavigation.Instance.PushAsync(ObjToFinishPopUp);
                        }
                        else
                        {
                            RummyCardControl.ObjCardOperations_UpdateCardsOperations(new string[2]
                            {
                                "DROPONNEXTTURN",
                                "No"
                            });
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Card Send Command : " + ex.Message);
            }
        }

        /// <summary>
        /// Marks seats as RESERVED by their position in the list: entry 1 is Player1 and entry 10
        /// is Player10. Null or empty entries leave that seat's state unchanged rather than
        /// resetting it. For example, ["x", "", "y"] reserves seats 1 and 3. A null list throws in
        /// ToArray, and the error is logged. maxPayer is not read here.
        /// </summary>
        public void OnReserveAction(string[] reserverList, string maxPayer)
        {
            try
            {
                int i = 0;
                string[] array = reserverList.ToArray();
                foreach (string item in array)
                {
                    // The counter is incremented before the switch, so the first entry matches
                    // case 1.
                    i++;
                    switch (i)
                    {
                        // Because the counter starts at 1, only entries past the tenth reach this
                        // case, and they are skipped.
                        default:
                            continue;
                        case 1:
                            if (string.IsNullOrEmpty(item))
                            {
                                continue;
                            }
                            Player1.PlayerControlState = PlayerState.RESERVED;
                            break;
                        case 2:
                            if (string.IsNullOrEmpty(item))
                            {
                                continue;
                            }
                            Player2.PlayerControlState = PlayerState.RESERVED;
                            break;
                        case 3:
                            if (string.IsNullOrEmpty(item))
                            {
                                continue;
                            }
                            Player3.PlayerControlState = PlayerState.RESERVED;
                            break;
                        case 4:
                            if (string.IsNullOrEmpty(item))
                            {
                                continue;
                            }
                            Player4.PlayerControlState = PlayerState.RESERVED;
                            break;
                        case 5:
                            if (string.IsNullOrEmpty(item))
                            {
                                continue;
                            }
                            Player5.PlayerControlState = PlayerState.RESERVED;
                            break;
                        case 6:
                            if (string.IsNullOrEmpty(item))
                            {
                                continue;
                            }
                            Player6.PlayerControlState = PlayerState.RESERVED;
                            break;
                        case 7:
                            if (string.IsNullOrEmpty(item))
                            {
                                continue;
                            }
                            Player7.PlayerControlState = PlayerState.RESERVED;
                            break;
                        case 8:
                            if (string.IsNullOrEmpty(item))
                            {
                                continue;
                            }
                            Player8.PlayerControlState = PlayerState.RESERVED;
                            break;
                        case 9:
                            if (string.IsNullOrEmpty(item))
                            {
                                continue;
                            }
                            Player9.PlayerControlState = PlayerState.RESERVED;
                            break;
                        case 10:
                            if (string.IsNullOrEmpty(item))
                            {
                                continue;
                            }
                            Player10.PlayerControlState = PlayerState.RESERVED;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs both the message and the stack trace, so a missing seat control can be
                // traced to this method.
                ModCommon.TraceLog("Error GameTable -  OnReserveAction " + ex.Message + ex.StackTrace);
            }
        }
    }
}
