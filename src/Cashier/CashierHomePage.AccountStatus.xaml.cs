/*
 * Builds the cashier home page and, when its view model raises a list notification, shows a popup
 * of account status entries that pages in more rows as the user scrolls. The constructor creates a
 * CashierViewModel, makes it the page's binding context and subscribes three handlers to it. The
 * popup stacks a header bar (back image, title, spacer) above a RefreshListView whose rows come
 * from LoadDataTemplate. Reaching the last row of a full page asks the passed object's OnLoadMore
 * command for the next page, keyed by the current count.
 */
using CallaLio.Controls;
using CallaLio.LanguageHelpers;
using CallaLio.Models.CommanModels;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Cashier;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CallaLio.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashierHomePage : ContentPage
    {
        public CashierHomePage()
        {
            var cachier = new CashierViewModel();
            // The binding context is set before InitializeComponent, so bindings created while the
            // markup loads already have the view model as their source.
            BindingContext = cachier;
            InitializeComponent();
            // Handlers are attached after the view is built, so any event they receive can use the
            // page's controls.
            cachier.NotifyListView += Accountstatus_NotifyList;
            cachier.UpdateWalletCallback += UpdateWallet;
            cachier.GetBankList += GetBanksList;
        }

        /// <summary>
        /// Because this is async void, nothing can await it or catch its errors, so both the build
        /// and the push are wrapped in a local try/catch that only logs the stack trace.
        /// </summary>
        async void Accountstatus_NotifyList(object sender, CommanPopUps obj)
        {
            try
            {
                var stack = new StackLayout
                {
                    BackgroundColor = Color.White
                };
                // Header row: the empty 30-wide label at the end gives the row a right-hand
                // element to pair with the back image on the left.
                stack.Children.Add(new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Spacing = 0,
                    BackgroundColor = UtilityMethods.ColorThemeOrange,
                    HeightRequest = 50,
                    Children ={
                            new Image
                            {
                                Style = (Style)BiDi.Instance.Resources["back"],
                                VerticalOptions=LayoutOptions.CenterAndExpand,
                                HorizontalOptions=LayoutOptions.EndAndExpand,
                                GestureRecognizers =
                                {
                                    new TapGestureRecognizer
                                {
                                    // Tapping the back image pops the topmost popup, which is the
                                    // one pushed at the end of this handler as long as nothing
                                    // else is opened on top of it.
                                    Command = new Command(async()=>{
                                        await Navigation.PopPopupAsync();
                                    })
                                }
                                }
                            },
                            new Label
                            {
                                Text = AppResources.TransactionHistory,
                                Style = (Style)BiDi.Instance.Resources["warxHelp"],
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                VerticalOptions = LayoutOptions.CenterAndExpand
                            },
                            new Label
                            {
                                WidthRequest = 30,
                                HorizontalOptions = LayoutOptions.End
                            }
                    }
                });

                var listview = new RefreshListView
                {
                    ItemTemplate = LoadDataTemplate(),
                    HasUnevenRows = true,
                    BackgroundColor = Color.White,
                    BindingContext = obj.AccountStatusDataList,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ItemsSource = obj.AccountStatusDataList
                };
                listview.ItemAppearing += async (_, e) =>
                {
                    try
                    {
                        // Load more only when the list view reports as many items as the source,
                        // the appearing item is the last one, and the count is an exact multiple
                        // of the page size. With a page size of 20, a count of 40 triggers a load
                        // from 40, while 35 does not, because a short page means no more rows came
                        // back.
                        if ((obj.AccountStatusDataList.Count == listview.TotalItemCount()) &&
                            e.Item != null && obj.AccountStatusDataList != null &&
                            e.Item == obj.AccountStatusDataList[obj.AccountStatusDataList.Count - 1] &&
                            obj.AccountStatusDataList.Count % CashierViewModel.MessagePageSize == 0)
                        {
                            // The current count is passed as the offset for the next page.
                            await obj.OnLoadMore.Execute(obj.AccountStatusDataList.Count);
                        }
                    }
                    catch (Exception ex) { Console.WriteLine(ex.StackTrace); }
                };
                stack.Children.Add(listview);
                // The finished layout is wrapped in an xPopup and shown through the popup plugin's
                // navigation extension.
                await Navigation.PushPopupAsync(new xPopup(stack));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// The factory lambda runs once per created cell, so each row gets its own grid and labels.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                // Three star columns of about a third each split the width evenly, and the single
                // row has a fixed height of 130.
                var rowGrid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = new GridLength(33.33,GridUnitType.Star) },
                                         new ColumnDefinition { Width = new GridLength(33.34,GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(33.33,GridUnitType.Star) }
                                    },
                    RowDefinitions =
                                    {
                                        new RowDefinition { Height = new GridLength(130,GridUnitType.Absolute) }
                                    }
                };
                var subjectLabel = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 10,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // Binding paths are plain strings matched against each item's properties, so a
                // misspelled name leaves the label empty without an error.
                subjectLabel.SetBinding(Label.TextProperty, "Subject");
                rowGrid.Children.Add(subjectLabel, 0, 0);
                var messageLabel = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 10,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                messageLabel.SetBinding(Label.TextProperty, "Message");
                rowGrid.Children.Add(messageLabel, 1, 0);
                var dateLabel = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 10,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                dateLabel.SetBinding(Label.TextProperty, "MessageDate");
                rowGrid.Children.Add(dateLabel, 2, 0);
                // Each row is returned as a ViewCell wrapping the grid.
                return new ViewCell { View = rowGrid };
            });
        }
    }
}
