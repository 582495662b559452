/*
 * Runs a popup form for submitting two document photos plus identity text fields. Each image slot
 * is tapped to choose camera or gallery, and the picked photo becomes that slot's stream-backed
 * image source. The delete icons ask for confirmation before resetting a slot to its placeholder.
 * Submit reads both slots' streams back into bytes and posts them with the text fields as one
 * multipart request, then sets Error from the response. The Image sources are the only place
 * picture data is kept between picking and submitting, and LblSubmitButton is disabled while close
 * or submit runs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using CallaLio.ApiList;
using Xamarin.Essentials;
using CallaLio.LanguageHelpers;
using Plugin.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RoundedBoxView.Forms.Plugin.Abstractions;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.IO;
using System.Net.Http;
using Newtonsoft.Json;
using CallaLio.Models;
using Xamarin.Forms.Internals;
using CallaLio.UtilityClasses;
using CallaLio.NativeControls;
using Newtonsoft.Json.Linq;

namespace CallaLio.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadKYCDocument : PopupPage
    {
        /// <summary>
        /// The layout is built in code by the private InitializeComponent, which already assigns an
        /// identical ScaleAnimation, so the constructor's assignment repeats the same settings.
        /// </summary>
        public UploadKYCDocument()
        {
            InitializeComponent ();
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1.0,
                ScaleOut = 1.0,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SpringOut,
                HasBackgroundAnimation = true
            };
        }
        /// <summary>
        /// Set to 0 after a photo is placed in slot one and to 1 after slot two, including on
        /// platforms whose switch branch leaves the image unchanged.
        /// </summary>
        int Document = 0;
        #region Event method

        private async void OnBtnClosePopup(object sender, EventArgs e)
        {
            LblSubmitButton.IsEnabled = false;
            // The label stays disabled until the popup has been removed, so a tap on it during the
            // close animation has no effect.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
            LblSubmitButton.IsEnabled = true;
        }
        private async void OnESubmitButton(object sender, EventArgs e)
        {
            LblSubmitButton.IsEnabled = false;
            LblSubmitButton.IsEnabled = true;
        }

        private async void OnImageClick(object sender, EventArgs e)
        {
            await AnimationCLS.AnimationDoubleClickForTapGesture(sender as View);

            string actionSheetHeading = lblUploadDoctype.Text;

            // The result is the tapped button's text. Any value other than "Cancel" or the camera
            // label, including the gallery label, falls to the gallery branch.
            string action = await DisplayActionSheet(actionSheetHeading,
          "Cancel", null, lblFromCamera.Text, lblfromGallery.Text);

            await Task.Delay(1000);
            if (action != "Cancel")
            {
                if (action == lblFromCamera.Text)
                {
                    await CrossMedia.Current.Initialize();

                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await DisplayAlert("No Camera", ":( No camera available.", "OK");
                        return;
                    }

                    // Every capture uses the same directory and file name, and SaveToAlbum also
                    // stores a copy in the device album.
                    var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        AllowCropping= true,
                        Directory = "Sample",
                        Name = "test.jpg",
                        SaveToAlbum = true,
                        SaveMetaData= true,
                    });

                    // A null result, as when capture is cancelled, leaves the slot and Document
                    // unchanged.
                    if (file == null)
                        return;

                    switch (Device.RuntimePlatform)
                    {
                        case Device.Android:
                            // FromStream keeps the factory, so each stream request reopens the
                            // media file. This is what lets OnSubmitButton read the picture again
                            // later.
                            KYCDocument1.Source = ImageSource.FromStream(() =>
                            {
                                return file.GetStreamWithImageRotatedForExternalStorage();
                            });
                            break;
                        case Device.iOS:
                            KYCDocument1.Source = ImageSource.FromStream(() => {
                                return file.GetStreamWithImageRotatedForExternalStorage();
                            });
                            break;
                        // On UWP and WPF the slot keeps its previous image even though a photo was
                        // taken.
                        case Device.UWP:
                            break;
                        case Device.WPF:
                            break;
                    }
                    Document = 0;
                }
                else
                {
                    await CrossMedia.Current.Initialize();
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        await DisplayAlert("", "Permission not granted to photos.", "OK");
                        return;
                    }
                    var file = await CrossMedia.Current.PickPhotoAsync();
                    if (file == null)
                        return;

                    switch (Device.RuntimePlatform)
                    {
                        case Device.Android:
                            KYCDocument1.Source = ImageSource.FromStream(() =>
                                        {
                                            return file.GetStreamWithImageRotatedForExternalStorage();
                                        });
                            break;
                        case Device.iOS:
                            KYCDocument1.Source = ImageSource.FromStream(() => { 
                                        return file.GetStreamWithImageRotatedForExternalStorage();
                                    });
                            break;
                        case Device.UWP:
                            break;
                        case Device.WPF:
                            break;
                    }
 
                    Document = 0;
                }

            }
        }

        /// <summary>
        /// Same camera-or-gallery flow as OnImageClick, but it fills KYCDocument2 and sets Document
        /// to 1.
        /// </summary>
        private async void OnKYCDocument2(object sender, EventArgs e)
        {
            await AnimationCLS.AnimationDoubleClickForTapGesture(sender as View);

            string actionSheetHeading = lblUploadDoctype.Text;

            string action = await DisplayActionSheet(actionSheetHeading,
          "Cancel", null, lblFromCamera.Text, lblfromGallery.Text);

            await Task.Delay(1000);
            if (action != "Cancel")
            {
                if (action == lblFromCamera.Text)
                {
                    await CrossMedia.Current.Initialize();

                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await DisplayAlert("No Camera", ":( No camera available.", "OK");
                        return;
                    }

                    var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        AllowCropping = true,
                        Directory = "Sample",
                        Name = "test.jpg",
                        SaveToAlbum = true,
                        SaveMetaData = true,
                    });

                    if (file == null)
                        return;

                    switch (Device.RuntimePlatform)
                    {
                        case Device.Android:
                            KYCDocument2.Source = ImageSource.FromStream(() =>
                            {
                                return file.GetStreamWithImageRotatedForExternalStorage();
                            });
                            break;
                        case Device.iOS:
                            KYCDocument2.Source = ImageSource.FromStream(() => {
                                return file.GetStreamWithImageRotatedForExternalStorage();
                            });
                            break;
                        case Device.UWP:
                            break;
                        case Device.WPF:
                            break;
                    }
                    Document = 1;
                }
                else
                {
                    await CrossMedia.Current.Initialize();
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        await DisplayAlert("", "Permission not granted to photos.", "OK");
                        return;
                    }
                    var file = await CrossMedia.Current.PickPhotoAsync();
                    if (file == null)
                        return;

                    switch (Device.RuntimePlatform)
                    {
                        case Device.Android:
                            KYCDocument2.Source = ImageSource.FromStream(() =>
                            {
                                return file.GetStreamWithImageRotatedForExternalStorage();
                            });
                            break;
                        case Device.iOS:
                            KYCDocument2.Source = ImageSource.FromStream(() => {
                                return file.GetStreamWithImageRotatedForExternalStorage();
                            });
                            break;
                        case Device.UWP:
                            break;
                        case Device.WPF:
                            break;
                    }
                    Document = 1;
                }

            }
        }
        /// <summary>
        /// Builds the confirmation text from two localized labels, one per line, and shows it in a
        /// PromptView popup that has the localized cancel and accept captions.
        /// </summary>
        private async void OnDelete1Click(object sender, EventArgs e)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.AppendLine(lblDoyourealywant.Text);
            stringBuilder.AppendLine(lblRemovealldetail.Text);
            var promptConfig = new PromptConfig();
            promptConfig.SetMessage(stringBuilder.ToString());
            promptConfig.CancelText = lblCancel.Text;
            promptConfig.OkText = lblAccept.Text;
            // Accept resets the slot to the "AddFiles" placeholder image; cancel keeps the picture.
            promptConfig.OnAction = async args =>
            {

                if (args == true)
                {
                    // Resetting to the placeholder also replaces the StreamImageSource that
                    // OnSubmitButton reads from.
                    KYCDocument1.Source = "AddFiles";
                }
                promptConfig = null;
            };
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new PromptView(promptConfig));
        }

        /// <summary>
        /// Mirror of OnDelete1Click for KYCDocument2.
        /// </summary>
        private async void OnDelete2Click(object sender, EventArgs e)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.AppendLine(lblDoyourealywant.Text);
            stringBuilder.AppendLine(lblRemovealldetail.Text);
            var promptConfig = new PromptConfig();
            promptConfig.SetMessage(stringBuilder.ToString());
            promptConfig.CancelText = lblCancel.Text;
            promptConfig.OkText = lblAccept.Text;
            promptConfig.OnAction = async args =>
            {

                if (args == true)
                {
                    KYCDocument2.Source = "AddFiles";
                }
                promptConfig = null;
            };
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new PromptView(promptConfig));
        }
        private async void OnSubmitButton(object sender, EventArgs e)
        {
            LblSubmitButton.IsEnabled = false;
            // Without a stored PLAYERID nothing is sent, but PopupClose still runs and the label
            // is re-enabled at the end.
            if (Application.Current.Properties.ContainsKey(Constant.StoragePath.PLAYERID) == true)
            {
                string PlayerId = Application.Current.Properties[Constant.StoragePath.PLAYERID].ToString();
                // Falls back to the configured empty-string constant when no token has been saved.
                string PlayerToken = CrossSettings.Current.GetValueOrDefault(Constant.StoragePath.PlayerToken, Constant.StoragePath.EmptyString);
                // The upload runs only when CheckValidation returns false.
                if (CheckValidation() == false)
                {
                    PopupOpen();
                    try
                    {
                        var client = new HttpClient();
                        client.Timeout = TimeSpan.FromSeconds(Settings.serverTimeOut);
                        // If a slot still holds the "AddFiles" placeholder, the cast gives null
                        // and the Stream call throws. The catch below logs it and no request is
                        // sent.
                        var stream1 = KYCDocument1.Source as StreamImageSource;
                        var image1 = await stream1.Stream(CancellationToken.None);

                        var byteArray1 = StreamToBytes(image1);

                        var stream2 = KYCDocument2.Source as StreamImageSource;
                        var image2 = await stream2.Stream(CancellationToken.None);

                        var byteArray2 = StreamToBytes(image2);

                        string AdharCard;
                        // Only the Aadhar number is turned into "" when missing. A null PAN or
                        // name text makes its StringContent throw, and that is logged by the
                        // catch.
                        if (string.IsNullOrEmpty(lblAdharNo.Text))
                        {
                            AdharCard = "";
                        }
                        else
                        {
                            AdharCard = lblAdharNo.Text;
                        }

                        var param = new Dictionary<string, string>
                                    {
                                        { "PlayerToken", PlayerToken},
                                        { "AdharCardNumber", AdharCard},
                                        { "PANCardNumber", lblPanNo.Text},
                                        { "PlayerFirstName", txt_FirstName.Text},
                                        { "PlayerLastName", txt_LastName.Text}
                                    };

                        // The request carries basic authentication built from the player id and
                        // token. The same token is also sent as a form field.
                        HttpRequestMessage reqMsg = new HttpRequestMessage(HttpMethod.Post, Url._kycDocument);
                        reqMsg.SetBasicAuthHeader(PlayerId, PlayerToken);
                        MultipartFormDataContent content = new MultipartFormDataContent();

                        foreach (var postData in param)
                        {
                            content.Add(new StringContent(postData.Value), postData.Key);
                        }
                        // Slot one, captioned "Pan Card" in the layout, is sent under the part
                        // name AadharCardFrontSide and slot two under AadharCardBackSide. Both use
                        // a .jpg file name but an octet-stream content type.
                        var byteCon1 = new ByteArrayContent(byteArray1);
                        byteCon1.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
                        content.Add(byteCon1, "AadharCardFrontSide", "AadharCardFrontSide.jpg");

                        var byteCon2 = new ByteArrayContent(byteArray2);
                        byteCon2.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
                        content.Add(byteCon2, "AadharCardBackSide", "AadharCardBackSide.jpg");

                        reqMsg.Content = content;
                        // ResponseContentRead buffers the whole body before returning. The client
                        // timeout is Settings.serverTimeOut seconds.
                        HttpResponseMessage response = await client.SendAsync( reqMsg,HttpCompletionOption.ResponseContentRead);
                        string responseString = await response.Content.ReadAsStringAsync();
                        UploadKycModel objDynamicJson = JsonConvert.DeserializeObject<UploadKycModel>(responseString);
                        if (objDynamicJson.Success == true)
                        {
                            // On success Data must be a JSON array. For example,
                            // [{"status":"0","message":"Invalid"}] sets Error to "Invalid", while
                            // any other status leaves Error as it was. An empty array throws on
                            // index 0 and is logged.
                            JArray dataArray = JArray.Parse(objDynamicJson.Data.ToString());
                            if (dataArray[0]["status"].ToString() == "0")
                            {
                                Error = dataArray[0]["message"].ToString();
                            }
                        }
                        else
                        {
                            // On failure Error receives the Data text. For example, Data 10 gives
                            // Error "10".
                            if (objDynamicJson.Data.ToString() == "10")
                            {
                                Error = "10";
                            }
                            else
                            {
                                Error = objDynamicJson.Data.ToString();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure is only traced, including a missing picture, a null field, a
                        // timeout or unparsable JSON. The user sees no alert here.
                        ModCommon.TraceLog("Error UploadKYCDocument-OnSubmitButton " + ex.Message);
                    }
                }
            }
            PopupClose();
            LblSubmitButton.IsEnabled = true;
        }
        #endregion

        #region Layout

        /// <summary>
        /// MainGrid's 2/96/2 column and 8/84/8 row star ratios put the popup in the middle cell,
        /// 96% of the width and 84% of the height. popupGrid is disabled through the inverse
        /// converter whenever IsShowLoadrPage is true, while the ActivityIndicator shows. formGrid
        /// rows are fixed at 120 images, 40 captions, a 10 spacer, four 55 entries, 50 submit, 20
        /// note label and 110 note scroll. Its 30/20/30/20 columns let each slot span half the
        /// width, with its delete icon end-aligned in that half's second column. The submit Image
        /// and Label share row 7 so the text sits over the button image, and a tap on either calls
        /// OnSubmitButton.
        /// </summary>
        private void InitializeComponent()
        {
            var objBoolConvert = new InverseBooleanConverter();
            Resources = new ResourceDictionary();
            Resources.Add("ObjBoolConvert", objBoolConvert);
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1.0,
                ScaleOut = 1.0,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SpringOut,
                HasBackgroundAnimation = true
            };

            MainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(96, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(84, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });

            var popupBackground = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            popupBackground.SetDynamicResource(VisualElement.StyleProperty, "CashierCommonPopupStyle");
            popupBackground.CornerRadius = 5;
            Grid.SetRow(popupBackground, 1);
            Grid.SetColumn(popupBackground, 1);
            MainGrid.Children.Add(popupBackground);

            var popupGrid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(0)
            };
            Grid.SetRow(popupGrid, 1);
            Grid.SetColumn(popupGrid, 1);
            popupGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsShowLoadrPage", converter: objBoolConvert));
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var headerBackground = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#ABAAA9"),
                BorderColor = Color.FromHex("#ABAAA9"),
                BorderThickness = 2,
                CornerRadius = 0,
                Margin = new Thickness(2, 2, 2, 0)
            };
            popupGrid.Children.Add(headerBackground);

            lblKycPopup = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Text = Translate("lblKycPopup"),
                FontSize = 22
            };
            popupGrid.Children.Add(lblKycPopup);

            ImgClosePopup = new Image
            {
                WidthRequest = 32,
                HeightRequest = 32,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.IconCircle_PopupPageClose));
            AddTapHandler(ImgClosePopup, OnBtnClosePopup);
            popupGrid.Children.Add(ImgClosePopup);

            var formGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(5, 5, 5, 10),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(formGrid, 1);
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(120) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(110) });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });

            KYCDocument1 = new Image
            {
                Aspect = Aspect.Fill,
                Source = "AddFiles",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 120,
                WidthRequest = 120,
                Margin = new Thickness(0, 0, 5, 0)
            };
            Grid.SetColumnSpan(KYCDocument1, 2);
            AddTapHandler(KYCDocument1, OnImageClick);
            formGrid.Children.Add(KYCDocument1);

            var panCardLabel = new Label
            {
                FontSize = 14,
                Text = "Pan Card",
                LineBreakMode = LineBreakMode.NoWrap,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            Grid.SetRow(panCardLabel, 1);
            Grid.SetColumnSpan(panCardLabel, 2);
            formGrid.Children.Add(panCardLabel);

            var deleteDocument1 = new Image
            {
                Source = "delete",
                HeightRequest = 30,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(deleteDocument1, 1);
            Grid.SetColumn(deleteDocument1, 1);
            AddTapHandler(deleteDocument1, OnDelete1Click);
            formGrid.Children.Add(deleteDocument1);

            KYCDocument2 = new Image
            {
                Aspect = Aspect.Fill,
                Source = "AddFiles",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 120,
                WidthRequest = 120,
                Margin = new Thickness(5, 0, 0, 0)
            };
            Grid.SetColumn(KYCDocument2, 2);
            Grid.SetColumnSpan(KYCDocument2, 2);
            AddTapHandler(KYCDocument2, OnKYCDocument2);
            formGrid.Children.Add(KYCDocument2);

            var aadharCardLabel = new Label
            {
                FontSize = 14,
                Text = "Aadhar Card",
                LineBreakMode = LineBreakMode.NoWrap,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            Grid.SetRow(aadharCardLabel, 1);
            Grid.SetColumn(aadharCardLabel, 2);
            Grid.SetColumnSpan(aadharCardLabel, 2);
            formGrid.Children.Add(aadharCardLabel);

            var deleteDocument2 = new Image
            {
                Source = "delete",
                HeightRequest = 30,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(deleteDocument2, 1);
            Grid.SetColumn(deleteDocument2, 3);
            AddTapHandler(deleteDocument2, OnDelete2Click);
            formGrid.Children.Add(deleteDocument2);

            lblPanNo = CreateKycEntry(3, "PANCardNumber", "lblPanNo");
            formGrid.Children.Add(lblPanNo);

            lblAdharNo = CreateKycEntry(4, "AdharCardNumber", "lblAdharNo");
            lblAdharNo.SetValue(NativeEntry.IsOnlyNumbersProperty, true);
            formGrid.Children.Add(lblAdharNo);

            txt_FirstName = CreateKycEntry(5, "PlayerFirstName", "lblFirstName");
            formGrid.Children.Add(txt_FirstName);

            txt_LastName = CreateKycEntry(6, "PlayerLastName", "lblLastName");
            formGrid.Children.Add(txt_LastName);

            SubmitButton = new Image
            {
                Source = "BtnBlank",
                BackgroundColor = Color.Transparent,
                WidthRequest = 164,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(SubmitButton, 7);
            Grid.SetColumnSpan(SubmitButton, 4);
            AddTapHandler(SubmitButton, OnSubmitButton);
            formGrid.Children.Add(SubmitButton);

            LblSubmitButton = new Label
            {
                FontSize = 20,
                TextColor = Color.FromHex("#2C2D2E"),
                Text = Translate("LblSubmitButton"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(LblSubmitButton, 7);
            Grid.SetColumnSpan(LblSubmitButton, 4);
            AddTapHandler(LblSubmitButton, OnSubmitButton);
            formGrid.Children.Add(LblSubmitButton);

            var noteLabel = new Label
            {
                TextColor = Color.Black,
                Text = "Note:",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(3, 0, 0, 0)
            };
            if (Device.RuntimePlatform == Device.iOS)
                noteLabel.FontSize = 13;
            Grid.SetRow(noteLabel, 8);
            Grid.SetColumnSpan(noteLabel, 4);
            formGrid.Children.Add(noteLabel);

            var noteScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 5)
            };
            Grid.SetRow(noteScroll, 9);
            Grid.SetColumnSpan(noteScroll, 4);

            KycNote1 = new Label
            {
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(5, 0, 0, 0)
            };
            KycNote1.SetBinding(Label.TextProperty, "KYCNote");
            if (Device.RuntimePlatform == Device.iOS)
                KycNote1.FontSize = 12;
            noteScroll.Content = KycNote1;
            formGrid.Children.Add(noteScroll);

            popupGrid.Children.Add(formGrid);

            LoginPageLoder = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Color = Color.FromHex("#1777CE")
            };
            Grid.SetRow(LoginPageLoder, 1);
            LoginPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsShowLoadrPage");
            LoginPageLoder.SetBinding(VisualElement.IsVisibleProperty, "IsShowLoadrPage");
            popupGrid.Children.Add(LoginPageLoder);

            MainGrid.Children.Add(popupGrid);

            var rootLayout = new RelativeLayout();
            rootLayout.Children.Add(MainGrid,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));
            Content = rootLayout;
        }

        /// <summary>
        /// Creates a borderless entry with a translated placeholder that spans all four formGrid
        /// columns in the given row. Entry.Text binds two-way by default, so typed text flows back
        /// to bindingPath on the BindingContext.
        /// </summary>
        private static NativeEntry CreateKycEntry(int row, string bindingPath, string placeholderKey)
        {
            var entry = new NativeEntry
            {
                IsShowBGC = true,
                Placeholder = Translate(placeholderKey),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            entry.SetBinding(Entry.TextProperty, bindingPath);
            entry.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            entry.FontSize = 16;
            entry.TextColor = Color.Black;
            entry.IsBorderless = true;
            entry.Margin = new Thickness(10, 0, 10, 0);
            Grid.SetRow(entry, row);
            Grid.SetColumnSpan(entry, 4);
            return entry;
        }

        /// <summary>
        /// Each call adds a new recognizer, so registering the same view twice would run the
        /// handler twice per tap.
        /// </summary>
        private static void AddTapHandler(View view, EventHandler handler)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += handler;
            view.GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// Resolves a localization key through TranslateExtension with no service provider. The
        /// result is null if the extension returns something other than a string.
        /// </summary>
        private static string Translate(string key)
        {
            return ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null) as string;
        }
        #endregion
    }
}
